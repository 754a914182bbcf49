// Stand-in for the Unity engine (UnityEngine): the base of what a coroutine may yield. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
