// Stand-in for the Unity engine (UnityEngine): a text file loaded through Resources. Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly string mText;

		internal TextAsset(string name, string text)
		{
			mName = name;
			mText = text;
		}

		public string text { get { return mText; } }
	}
}
