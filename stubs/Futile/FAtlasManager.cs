// Stand-in for the Futile 2D scene graph: loads and finds atlases, images and their elements. No art ships: atlases
// and images are blank, and every element name gives a blank tile-sized element. Rendering and sound are not rebuilt.
using System.Collections.Generic;

public class FAtlasManager
{
	private Dictionary<string, FAtlas> mAtlases = new Dictionary<string, FAtlas>();
	private Dictionary<string, FAtlasElement> mElements = new Dictionary<string, FAtlasElement>();

	public void LoadAtlas(string atlasPath)
	{
		mAtlases[atlasPath] = new FAtlas();
	}

	public void LoadImage(string imagePath)
	{
		mAtlases[imagePath] = new FAtlas();
	}

	public void UnloadAtlas(string atlasPath)
	{
		mAtlases.Remove(atlasPath);
	}

	public void UnloadImage(string imagePath)
	{
		mAtlases.Remove(imagePath);
	}

	/// <summary>Null when no atlas of that name is loaded.</summary>
	public FAtlas GetAtlasWithName(string name)
	{
		FAtlas atlas;
		mAtlases.TryGetValue(name, out atlas);
		return atlas;
	}

	public FAtlasElement GetElementWithName(string name)
	{
		FAtlasElement element;
		if (!mElements.TryGetValue(name, out element))
			mElements[name] = element = new FAtlasElement(name);
		return element;
	}
}
