// Stand-in for the NGUI UI toolkit (2.x): the tweener that fades a widget or panel.
using UnityEngine;

/// <summary>
/// Fades the alpha of the widget on its object (else its panel) from "from" to "to" over duration seconds, linearly,
/// then disables itself.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;

	float mFactor;

	/// <summary>The faded alpha.</summary>
	public float alpha
	{
		get
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
				return w.alpha;
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p.alpha : 1f;
		}
		set
		{
			UIWidget w = GetComponent<UIWidget>();
			if (w != null)
				w.alpha = value;
			else
			{
				UIPanel p = GetComponent<UIPanel>();
				if (p != null)
					p.alpha = value;
			}
		}
	}

	void Update()
	{
		mFactor = duration > 0f ? Mathf.Clamp01(mFactor + Time.deltaTime / duration) : 1f;
		alpha = Mathf.Lerp(from, to, mFactor);
		if (mFactor >= 1f)
			enabled = false;
	}

	/// <summary>Starts fading go from its present alpha to alpha over duration seconds.</summary>
	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = go.GetComponent<TweenAlpha>();
		if (comp == null)
			comp = go.AddComponent<TweenAlpha>();
		comp.from = comp.alpha;
		comp.to = alpha;
		comp.duration = duration;
		comp.mFactor = 0f;
		comp.enabled = true;
		if (duration <= 0f)
		{
			comp.alpha = alpha;
			comp.enabled = false;
		}
		return comp;
	}
}
