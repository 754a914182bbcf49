// Stand-in for the Unity engine (UnityEngine): a material (nothing is drawn, so only its texture is kept). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class Material : Object
	{
		public Material(Shader shader) { }

		public Texture mainTexture { get; set; }
	}
}
