// Stand-in for the Unity engine (UnityEngine): a sound clip that keeps only its name and length. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		float mLength;

		/// <summary>Seconds the clip lasts.</summary>
		public float length { get { return mLength; } }

		/// <summary>A silent clip of lengthSamples / frequency seconds.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return new AudioClip { mName = name, mLength = (float)lengthSamples / frequency };
		}
	}
}
