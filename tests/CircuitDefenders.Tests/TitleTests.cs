using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{
	static int Count(Game game, string name) { return game.Run("objects " + name).Split('\n').Count(l => l.StartsWith(name)); }

	[Fact]
	public void TheArrowsChooseACircuitAndOnlyTheFirstPlaysInTheDemo()
	{
		var game = new Game().ToTitle();
		game.Run("click D_SEL_R");
		Assert.Contains("\"S3: Data Bus\"", game.Show());
		Assert.Contains("\"CIRCUIT NOT AVAILABLE IN DEMO\"", game.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("levelToPlay"));
		game.Run("click boxEmpty", "wait 1");
		Assert.Equal("_Title", Engine.LoadedLevel);

		game.Run("click D_SEL_L");
		Assert.Contains("\"S3: Boot Sector\"", game.Show());
		Assert.Contains("scene _Sandbox", game.Run("click boxEmpty", "wait 1"));
	}

	[Fact]
	public void TheBoardShowsTheChosenCircuitAndDropsTheOldOne()
	{
		var game = new Game().ToTitle();
		Assert.Equal(5, Count(game, "Gravel_Road_Straight(Clone)"));
		Assert.Equal(3, Count(game, "Capacitor(Clone)") + Count(game, "Resistor(Clone)") + Count(game, "Chip(Clone)"));
		game.Run("click D_SEL_R");
		Assert.Equal(4, Count(game, "Gravel_Road_Straight(Clone)"));
		Assert.Equal(0, Count(game, "Resistor(Clone)"));
		var menu = (MenuLogic)GameObject.Find("_MenuLogic").GetComponent("MenuLogic");
		Vector3 last = (Vector3)menu.wayPoints[menu.wayPoints.Count - 1], first = (Vector3)menu.wayPoints[0];
		Vector3 shift = menu.mapElementParent.position;
		Assert.Equal(new Vector3(last.x + shift.x, 1, last.z + shift.z), GameObject.Find("CPU(Clone)").transform.position);
		Assert.Equal(new Vector3(first.x + shift.x, 1, first.z + shift.z), GameObject.Find("BlueTooth(Clone)").transform.position);
		Assert.Equal(GameManager.camBounds, GameObject.FindWithTag("boardCamera").camera.orthographicSize);
	}

	[Fact]
	public void WithNoLevelsTheMenuSaysSo()
	{
		var game = new Game().ToTitle();
		GameManager.s3Levels.Clear();
		string menu = game.Run("wait 0.1", "show");
		Assert.DoesNotContain("Exception", string.Join("\n", game.Lines));
		Assert.Contains("\"There are no levels!\"", menu);
		Assert.True(game.Control("Edit This Level").Disabled);
	}

	[Fact]
	public void HardAndCrazyAreNotInTheDemo()
	{
		var game = new Game().ToTitle();
		int hard = GUI.Controls.First(c => c.Style == "D_BOX_DIFF_BUTTON").Index;
		game.Run("click " + hard);
		Assert.Equal(1, GameManager.gameDifficulty);
		Assert.Contains("\"Not In Demo\"", game.Show());
	}

	[Fact]
	public void TheInstructionsWalkSixPagesAndReturn()
	{
		var game = new Game().ToTitle();
		game.Run("click Instructions", "wait 1");
		Assert.Contains("\"Your Objective\"", game.Show());
		foreach (var title in new[] { "Buying Towers", "Placing Towers", "Upgrading Towers", "Controlling The Game", "About The Level Editor" })
			Assert.Contains("\"" + title + "\"", game.Run("click Next", "show"));
		Assert.True(game.Control("Next").Disabled);
		Assert.Contains("\"Game Keyboard Controls\"", game.Run("click Previous", "show"));
		game.Run("click Main Menu", "wait 1");
		Assert.Contains("\"Instructions\"", game.Show());
	}

	[Fact]
	public void TheOptionsAreSavedAndReadBackOnANewStart()
	{
		var game = new Game().ToTitle();
		AudioSource music = GameManager.instance.audioclip.audio;
		Assert.True(music.isPlaying);
		game.Run("click Game Options", "wait 1", "click D_ARROW_R", "click D_ARROW_R");
		Assert.Contains("\"Just SFX\"", game.Show());
		Assert.False(music.isPlaying);
		game.Run("click D_ARROW_L", "click D_ARROW_L");
		Assert.Contains("\"Music & SFX\"", game.Show());
		Assert.True(music.isPlaying);
		game.Run("click D_ARROW_L", "set " + game.Control("Slider").Index + " 0.4", "click Play Voice Over", "click Save and Close", "quit");
		Assert.Equal(0.4f, music.volume);

		new Game(game.Prefs).ToTitle().Run("click Game Options", "wait 1");
		Assert.Contains("\"Just Music\"", GUI.Controls.Select(c => c.ToString()).Aggregate((a, b) => a + b));
		Assert.False(GameManager.opt_voiceover);
		Assert.Equal(0.4f, GameManager.opt_volume);
	}

	[Fact]
	public void QuitEndsThePlayerAndTheAddressIsOpened()
	{
		var game = new Game().ToTitle();
		Assert.Contains("open http://www.quamelin.example", game.Run("click www.quamelin.example"));
		Assert.False(game.Player.Execute("click Quit"));
	}
}
