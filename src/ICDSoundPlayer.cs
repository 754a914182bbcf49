/// <summary>
/// Plays the game's sound effects through FSoundManager at the sound-effects volume (0 when the
/// player has turned them off).
/// </summary>
public static class ICDSoundPlayer
{
	public static float volume = 1;

	public static void PlaySound(string name)
	{
		FSoundManager.PlaySound(name, volume);
	}
}
