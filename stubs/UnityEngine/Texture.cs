// Stand-in for the Unity engine (UnityEngine): the base of textures (nothing is drawn). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class Texture : Object
	{
		internal int mWidth;
		internal int mHeight;

		public int width { get { return mWidth; } }
		public int height { get { return mHeight; } }
	}
}
