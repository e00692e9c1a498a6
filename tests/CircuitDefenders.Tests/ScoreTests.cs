// Game over and saving the score: behind the demo check, refusals, and the demo's box.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScoreTests
{
	/// <summary>A game with a kill on the score, then ESC: the box with the name field.</summary>
	static Game ScoredAndQuit(bool demo)
	{
		var game = new Game().ToTitle();
		GameManager.Demo = demo;
		PlayTests.Started(game);
		TowerTests.Place(game, 0, -30, -10);
		game.Run("click NEXT_WAVE");
		for (int i = 0; i < 400 && PlayTests.Logic.score == 0; i++) game.Run("wait 0.1");
		game.Run("key Escape");
		Assert.Contains("\"SCORE: \"", game.Show());
		Assert.Contains("Label \"10\" (TOP_TEXT_W)", game.Show());
		return game;
	}
	static string Name(string name) { return "set " + GUI.Controls.First(c => c.Kind == "TextField").Index + " " + name; }

	[Fact]
	public void TheScoreIsSavedToTheHighScoreTable()
	{
		using (var server = new Server())
		{
			var game = ScoredAndQuit(demo: false);
			Assert.Contains("scene _Scores", game.Run(Name("Ada"), "click Save Score & EXIT", "wait 1"));
			string row = GUI.Controls.First(c => c.Style == "scoresfont").Text.Split('\n')[0];
			foreach (var cell in new[] { "Ada", "Boot Sector", "Strike Ensign", " 1 ", " 10" })
				Assert.Contains(cell, row);
			Assert.Equal("Ada", PlayerPrefs.GetString("uname"));
		}
	}

	[Fact]
	public void ABadNameIsRefusedAndAnUnreachableServerSaidSo()
	{
		Game game;
		string url;
		using (var server = new Server())
		{
			url = server.Url;
			game = ScoredAndQuit(demo: false);
			game.Run(Name("shithead"), "click Save Score & EXIT");
			Assert.Contains("\"You need to change your High Score name.\"", game.Show());
			Assert.EndsWith("@0@0", Web.Get(server, "get_score_15.asp?num=0"));
		}
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
		try
		{
			game.Run(Name("Ada"), "click Save Score & EXIT");
			Assert.Contains("The Quamelin games server could not be reached.", game.Show());
			Assert.Contains("scene _Title", game.Run("click Continue", "wait 0.1"));
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); }
	}

	[Fact]
	public void TheDemoDoesNotSaveScores()
	{
		var game = ScoredAndQuit(demo: true);
		Assert.Contains("\"Score Saving Disabled in demo\"", game.Show());
		Assert.Null(game.Control("Save Score & EXIT"));
		Assert.Contains("scene _Title", game.Run("click Main Menu", "wait 0.1"));
	}
}
