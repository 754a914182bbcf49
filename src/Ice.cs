using UnityEngine;

public static class Ice
{
	/// <summary>
	/// Two colours are in play. Ice1 and Ice2 are other names for Green and Blue, and Pink for Green,
	/// so every name a script uses is one of the two colours that depots, wishes and waves use.
	/// </summary>
	public enum Type
	{
		Green,
		Blue,
		Ice1 = Green,
		Ice2 = Blue,
		Pink = Green
	}

	public static Type randomType()
	{
		return Random.value < 0.5f ? Type.Green : Type.Blue;
	}
}
