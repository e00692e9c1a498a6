// The full version's start, registration, the customer check and the web player start, on a licence server that refuses.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class RegisterTests
{
	/// <summary>A start of the full version: the test itself sets Demo off before _Setup loads.</summary>
	static Game FullStart()
	{
		var game = new Game();
		GameManager.Demo = false;
		game.Player.Start();
		game.Run("wait 0.1");
		return game;
	}

	static string Serial(Game game, string serial)
	{
		game.Run("set " + GUI.Controls.First(c => c.Kind == "TextField").Index + " " + serial, "click Validate Serial Number");
		return GUI.Controls.First(c => c.Style == "messagelbl").Text;
	}

	[Fact]
	public void AFirstStartOfTheFullVersionAsksForRegistration()
	{
		var game = FullStart();
		Assert.Equal("_Register", Engine.LoadedLevel);
		Assert.NotNull(game.Control("Register Your Game"));
	}

	[Fact]
	public void ASerialIsCheckedThenRefusedByTheLicenceServer()
	{
		using var server = new Server();
		Web.Down();
		var game = FullStart();
		Assert.Equal("Please enter your Serial Number!", Serial(game, ""));
		Assert.StartsWith("Your Serial Number is an invalid length!", Serial(game, "ABC"));
		string serial = new string('7', 32);
		Serial(game, serial);
		Assert.NotNull(game.Control("Connecting to Quamelin Server..."));
		Assert.Contains("Connection refused", game.Run("wait 1.1"));
		Assert.False(game.Control("Validate Serial Number").Disabled);

		Environment.SetEnvironmentVariable("GAME_SERVER", server.Url);
		Serial(game, serial);
		Assert.Contains(Enumerable.Range(0, 60), _ => game.Run("wait 0.02") != null && game.Control("Validating your Serial Number...") != null);
		game.Run("wait 0.1");
		Assert.NotNull(game.Control("Authentication Problem!"));
		game.Run("click Quit");
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void FiveTriesRunOut()
	{
		var game = FullStart();
		for (int i = 0; i < 5; i++) game.Run("click Validate Serial Number");
		game.Run("wait 0.02");
		Assert.NotNull(game.Control("Sorry, you have run out of attempts!"));
		Assert.Null(game.Control("TextField"));
		Assert.NotNull(game.Control("Quit"));
	}

	[Fact]
	public void TheCustomerCheckClearsTheRegistration()
	{
		using var server = new Server();
		string prefs = Web.Prefs("iWoz\tSERIAL-1\n");
		var game = new Game(prefs).ToTitle();
		GameManager.iWoz = PlayerPrefs.GetString("iWoz");
		GameManager.instance.StartCoroutine(GameManager.instance.getCustomerOk());
		game.Run("wait 0.1");
		Assert.DoesNotContain("SERIAL-1", File.ReadAllText(prefs));
		Assert.False((bool)typeof(GameManager).GetField("customerok", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameManager.instance));
	}

	[Fact]
	public void TheWebPlayerIsQuamelinAsksItsAddressAndKeepsBuildingAndSharingClosed()
	{
		using var server = new Server();
		var game = new Game(null, "--platform", "WindowsWebPlayer");
		Assert.Contains("127.0.0.1", game.Lines);
		game.ToTitle();
		Assert.Equal("Quamelin", GameManager.uname);
		GameManager.Demo = false;
		game.Run("wait 0.1");
		Assert.Null(game.Control("Quit"));
		Assert.True(game.Control("Create New Level").Disabled);
		Assert.True(game.Control("Share This Level").Disabled);
	}

	[Fact]
	public void ARegistrationIssuedForAnotherMachineIsRefused()
	{
		new Game();
		string mine = SetupHS.SetUpTheHS();
		Assert.Matches("^[0-9A-F]{2}(-[0-9A-F]{2}){5}$", mine);
		string other = mine.StartsWith("FF") ? "00-00-00-00-00-01" : "FF-FF-FF-FF-FF-FE";
		Assert.NotEqual(0, DHS.GetMac("R" + mine.Replace("-", "") + "9", mine, ""));
		Assert.Equal(0, DHS.GetMac("R" + other.Replace("-", "") + "9", mine, ""));

		PlayerPrefs.SetString("userid", "R" + other.Replace("-", "") + "9");
		GameManager.iWoz = "SERIAL-1";
		CheckHS.DoCheckHS();
		Assert.Equal("", GameManager.iWoz);
		PlayerPrefs.SetString("userid", "R" + mine.Replace("-", "") + "9");
		GameManager.iWoz = "SERIAL-1";
		CheckHS.DoCheckHS();
		Assert.Equal("SERIAL-1", GameManager.iWoz);
	}
}
