// Stand-in for the Futile 2D scene graph: a named shader for sprites; nothing is drawn, so it keeps nothing.
// Rendering and sound are not rebuilt.
using UnityEngine;

public class FShader
{
	public static FShader defaultShader;

	public static FShader CreateShader(string name, Shader shader)
	{
		return new FShader();
	}
}
