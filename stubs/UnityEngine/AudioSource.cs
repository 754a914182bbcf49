// Stand-in for the Unity engine (UnityEngine): a sound player; playing is logged, nothing is heard. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;

		/// <summary>Logs the clip it would play (nothing while disabled, as in Unity).</summary>
		public void Play()
		{
			if (!enabled)
				return;
			Debug.Log("[audio] play " + (clip is null ? "nothing" : clip.name) + " at volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		}
	}
}
