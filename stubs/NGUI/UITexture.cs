// Stand-in for the NGUI UI toolkit (2.x): a widget showing a whole texture. Nothing is drawn; the texture and material
// are kept.
using UnityEngine;

/// <summary>
/// A texture widget. The texture is the one set, else the material's.
/// </summary>
public class UITexture : UIWidget
{
	Texture mTexture;
	Material mMaterial;

	public Texture mainTexture
	{
		get { return mTexture != null ? mTexture : (mMaterial != null ? mMaterial.mainTexture : null); }
		set { mTexture = value; }
	}

	public Material material { get { return mMaterial; } set { mMaterial = value; } }

	/// <summary>Takes the texture's pixel size; without a texture the size is kept.</summary>
	public override void MakePixelPerfect()
	{
		Texture tex = mainTexture;
		if (tex != null)
			cachedTransform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}
