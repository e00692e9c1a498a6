using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheDemoSplashWaitsThenPlayDemoReachesTheTitle()
	{
		var game = new Game();
		Assert.Contains("unknown key space", game.Run("key space"));
		string splash = game.Show();
		Assert.Contains("[0] Button \"Play Demo\" disabled", splash);
		Assert.Contains("Button \"Buy Full Version\"", splash);
		Assert.Contains("open http://games.example/circuitdefenders.aspx", game.Run("click Buy Full Version"));
		game.Run("wait 2", "click Play Demo", "wait 1");
		Assert.Equal("_Setup", Engine.LoadedLevel);

		Assert.Contains("scene _Title", game.Run("wait 3", "click Play Demo", "wait 1"));
		string title = game.Show();
		foreach (var text in new[] { "demo v1.5.2", "S3: Boot Sector", "CLICK CIRCUIT TO PLAY", "Instructions", "High Scores", "Game Options", "Quit", "User Level Gallery" })
			Assert.Contains("\"" + text + "\"", title);
		Assert.True(game.Control("Create New Level").Disabled);
		Assert.True(game.Control("Edit This Level").Disabled);
		Assert.Equal(2, GameManager.s3Levels.Count);
	}
}
