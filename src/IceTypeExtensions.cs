public static class IceTypeExtensions {

	/// <summary>
	/// Lower-case colour names, as used in atlas element names and the depot skeleton's skins.
	/// </summary>
	public static string colorString(this Ice.Type self)
	{
		return self == Ice.Type.Blue ? "blue" : "green";
	}
}
