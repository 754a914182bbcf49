using Xunit;

public class SmokeTests
{
	[Fact]
	public void MenuStarts()
	{
		GameSession game = new GameSession();
		game.Run("wait 1", "show");
		Assert.Contains("button urban1", game.log.ToString());
	}
}
