// Stand-in for the NGUI UI toolkit (2.x): the tweener that fades a widget or panel.
using UnityEngine;

/// <summary>
/// Fades the alpha of the widget on its object from "from" to "to" over duration seconds, linearly, then disables
/// itself.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;

	float mFactor;

	void Update()
	{
		mFactor = Mathf.Clamp01(mFactor + Time.deltaTime / duration);
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, mFactor);
		if (mFactor >= 1f)
			enabled = false;
	}

	/// <summary>Starts fading go's widget from its present alpha to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		if (comp == null)
			comp = go.AddComponent<TweenAlpha>();
		comp.from = go.GetComponent<UIWidget>().alpha;
		comp.to = alpha;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		return comp;
	}
}
