// The server stand-in, WWW through GAME_SERVER, the version check and the high score table.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>Plain HTTP to the server stand-in, as curl would call it; and a server that is down.</summary>
static class Web
{
	static readonly HttpClient http = new HttpClient();
	public static string Post(Server s, string path, params string[] fields)
	{
		var pairs = new List<KeyValuePair<string, string>>();
		for (int i = 0; i < fields.Length; i += 2) pairs.Add(new KeyValuePair<string, string>(fields[i], fields[i + 1]));
		return http.PostAsync(s.Url + "/" + path, new FormUrlEncodedContent(pairs)).Result.Content.ReadAsStringAsync().Result;
	}
	public static string Get(Server s, string path) { return Uri.UnescapeDataString(http.GetStringAsync(s.Url + "/" + path).Result); }
	public static void Score(Server s, string name, int score, int diff, string userid = "them")
	{
		Post(s, "postscore_15.asp", "userid", userid, "levelid", "0", "levelname", "Boot Sector", "levelowner", "Quamelin", "gametime", "60",
			"wavenum", "3", "name", name, "rank", "Private", "towers", "2", "enemies", "9", "bank", "5", "spent", "20", "score", "" + score, "diff", "" + diff);
	}
	public static string Prefs(string text)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "cd-prefs-" + Guid.NewGuid());
		File.WriteAllText(prefs, text);
		return prefs;
	}
	public static void Down() { Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9"); }
}

public class ServerTests
{
	[Theory]
	[InlineData("9.9", "demo 9.9")]
	[InlineData(null, "demo v1.5.2")]
	[InlineData("1.5.2", "demo v1.5.2")]
	public void TheTitleShowsTheServersVersion(string version, string shown)
	{
		using var server = new Server(version);
		var game = new Game().ToTitle();
		Assert.Equal(shown, GUI.Controls[version == "9.9" ? 1 : 0].Text);
		Assert.Equal(version == "9.9", game.Control("New version") != null && game.Control("Click to get") != null);
	}

	[Fact]
	public void WithTheServerDownTheTitleAndScoresSaySo()
	{
		Web.Down();
		try
		{
			var game = new Game();
			Assert.Contains("Version checking error : ", game.Run("wait 5.5", "click Play Demo", "wait 1"));
			Assert.Equal("demo v1.5.2", GUI.Controls[0].Text);
			game.Run("click High Scores", "wait 1.5");
			Assert.Equal("Unable to connect to the scores server", GUI.Controls[3].Text);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); }
	}

	[Fact]
	public void HighScoresShowInOrderCycleDifficultyAndPage()
	{
		using var server = new Server();
		for (int i = 1; i <= 30; i++) Web.Score(server, "P" + i, i * 37 % 101, i % 3);
		var game = new Game().ToTitle();
		Assert.Contains("scene _Scores", game.Run("click High Scores", "wait 1"));
		Assert.DoesNotContain("Diff", GUI.Controls[2].Text);
		string[] easy = GUI.Controls[3].Text.Split('\n');
		Assert.Equal(10, easy.Length);
		Assert.StartsWith("    1 P30 ", easy[0]);
		Assert.StartsWith("   10 P3 ", easy[9]);
		Assert.True(game.Control("Next").Disabled);

		game.Run("click Easy", "wait 0.1", "click Hard", "wait 0.1", "click Crazy", "wait 0.1");
		Assert.Contains(" Diff ", GUI.Controls[2].Text);
		Assert.Equal(26, GUI.Controls[3].Text.Split('\n').Length);
		Assert.Contains("P19  ", GUI.Controls[3].Text.Split('\n')[1]);
		game.Run("click Next", "wait 0.1");
		Assert.StartsWith("   27 ", GUI.Controls[3].Text);
		Assert.True(game.Control("Next").Disabled);
		game.Run("click Previous", "wait 0.1");
		Assert.StartsWith("    1 P30 ", GUI.Controls[3].Text);
		Assert.Contains("scene _Title", game.Run("click MAIN MENU", "wait 1"));
	}

	[Fact]
	public void MyScoresFilterShowsOnlyThisPlayersScores()
	{
		using var server = new Server();
		Web.Score(server, "Them", 90, 0);
		Web.Score(server, "Me", 10, 0, "me");
		var game = new Game(Web.Prefs("userid\tme\n")).ToTitle();
		GameManager.Demo = false;
		game.Run("click High Scores", "wait 1", "click All Scores", "wait 0.1");
		Assert.NotNull(game.Control("My Scores"));
		Assert.StartsWith("    1 Me ", GUI.Controls[3].Text);
		Assert.DoesNotContain("Them", GUI.Controls[3].Text);
	}

	[Fact]
	public void ScorePagesAreOrderedFilteredAndCounted()
	{
		using var server = new Server();
		for (int i = 1; i <= 30; i++) Web.Score(server, "P" + i, i, i % 3, "u" + i % 2);
		string[] page = Web.Get(server, "get_score_15.asp?num=26").Split('@');
		Assert.Equal(new[] { "30", "30" }, page.Skip(1));
		Assert.StartsWith("   27 P4 ", page[0]);
		Assert.Equal(4, page[0].Split('\n').Length);
		page = Web.Get(server, "get_score_15.asp?num=0&userid=u1&diff=2").Split('@');
		Assert.Equal(new[] { "5", "5" }, page.Skip(1));
		Assert.Equal(new[] { "P29", "P23", "P17", "P11", "P5" }, page[0].Split('\n').Select(r => r.Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]));
	}

	[Fact]
	public void TheLicencePathsAlwaysRefuse()
	{
		using var server = new Server();
		Assert.Equal("99", Web.Post(server, "checkcustomerok.asp", "who", "ABC"));
		Assert.Equal("1", Web.Post(server, "register/validateserial.ashx", "txtSerial", new string('A', 32)));
		Assert.Equal("1", Web.Post(server, "register/register.ashx", "txtSerial", new string('A', 32)));
	}
}
