// Stand-in for the Unity engine (UnityEngine): a running coroutine (its iterator and what it waits on); Engine resumes
// it in the frame loop. Rendering and sound are not rebuilt.
using System.Collections;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour mOwner;
		internal readonly IEnumerator mRoutine;
		/// <summary>What the last yield returned.</summary>
		internal object mWait;
		/// <summary>The frame of the last yield.</summary>
		internal int mFrame;
		internal bool mDone;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			mOwner = owner;
			mRoutine = routine;
		}
	}
}
