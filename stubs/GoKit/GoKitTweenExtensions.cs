// Stand-in for the GoKit tween library: the Transform shortcuts to and from a position.
using UnityEngine;

public static class GoKitTweenExtensions
{
	public static Tween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative)
	{
		return Go.to(self, duration, new TweenConfig().vector3Prop("position", endValue, isRelative));
	}

	/// <summary>Moves from the given position to where the Transform is when the tween starts.</summary>
	public static Tween positionFrom(this Transform self, float duration, Vector3 startValue)
	{
		TweenConfig config = new TweenConfig().vector3Prop("position", startValue);
		config.mProperties[0].mIsFrom = true;
		return Go.to(self, duration, config);
	}
}
