// Stand-in for the Unity engine (UnityEngine): yielded to resume at the end of the frame. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}
}
