using UnityEngine;

/// <summary>
/// Shows the running colour wave on the HUD: the effect pops in with the wave's ice colour and goes when the wave
/// ends.
/// </summary>
public class WaveEffectHolder : MonoBehaviour
{
	public GameObject effect;
	public UISprite iceSprite;

	private void Awake()
	{
		effect.SetActive(false);
	}

	public void Show(Ice.Type iceType)
	{
		iceSprite.spriteName = "ice_head_" + iceType.colorString();
		effect.transform.localScale = Vector3.one * 0.01f;
		effect.SetActive(true);
		Go.to(effect.transform, 0.5f, new TweenConfig().scale(1f).setEaseType(EaseType.ElasticOut));
	}

	public void Hide()
	{
		effect.SetActive(false);
	}
}
