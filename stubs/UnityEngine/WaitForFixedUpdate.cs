// Stand-in for the Unity engine (UnityEngine): yielded to resume after the next FixedUpdate step. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}
}
