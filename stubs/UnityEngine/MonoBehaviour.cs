// Stand-in for the Unity engine (UnityEngine): the base of scripts; the engine calls their messages (Awake, OnEnable,
// Start, FixedUpdate, Update, LateUpdate, OnDisable, ...) by name. Rendering and sound are not rebuilt.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mAwoken;
		internal bool mStarted;
		internal bool mOnEnabled;

		/// <summary>Runs the routine to its first yield now; it then resumes in the frame loop and dies with this script.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		/// <summary>Stops coroutines started by name; none are, so it does nothing (as in Unity for routines started from an IEnumerator).</summary>
		public void StopCoroutine(string methodName) { }

		/// <summary>Calls the method by name (private included) after the delay in scaled seconds.</summary>
		public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time); }

		public static void print(object message) { Debug.Log(message); }
	}
}
