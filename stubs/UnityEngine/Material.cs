// Stand-in for the Unity engine (UnityEngine): a material (a shader and a texture; nothing is drawn). Rendering and sound are not rebuilt.
namespace UnityEngine
{
	public class Material : Object
	{
		public Material(Shader shader)
		{
			this.shader = shader;
		}

		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
	}
}
