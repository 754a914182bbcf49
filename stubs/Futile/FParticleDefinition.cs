// Stand-in for the Futile 2D scene graph: the settings of one particle, copied when it is added. Rendering and sound
// are not rebuilt.
using UnityEngine;

public class FParticleDefinition
{
	public FAtlasElement element;
	/// <summary>Seconds the particle lives.</summary>
	public float lifetime = 1f;
	public float x;
	public float y;
	/// <summary>Points per second.</summary>
	public float speedX;
	public float speedY;
	public float startScale = 1f;
	public float endScale = 1f;
	public float startRotation;
	public float endRotation;
	public Color startColor = Futile.white;
	public Color endColor = Futile.white;

	public FParticleDefinition(string elementName)
	{
		element = Futile.atlasManager.GetElementWithName(elementName);
	}

	internal FParticleDefinition Copy()
	{
		return (FParticleDefinition)MemberwiseClone();
	}
}
