// User levels online: the gallery, downloading, removing, sharing, one's levels at launch, the all-levels gallery.
using System;
using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GalleryTests
{
	/// <summary>A level as the level builder uploads it, with its thumbnail; returns its id.</summary>
	static int Upload(Server s, string name, string owner, string userid = "them", string shared = "1")
	{
		int id = int.Parse(Web.Post(s, "uploadlevel_15.asp", "levelid", "-1", "userid", userid, "username", owner, "levelname", name, "levelshow", shared,
			"levelcolour", "1", "levelversion", "1", "levelzoom", "0", "ldata", "-40@-20\n0@-20\n0@20\n40@20\nENDWP", "mdata", "-20@0@90@Chip\nENDMAP"));
		var png = new MultipartFormDataContent();
		png.Add(new ByteArrayContent(new Texture2D(4, 4).EncodeToPNG()), "fileUpload", "level_" + id + ".png");
		new HttpClient().PostAsync(s.Url + "/uploadlevelimage_15.php", png).Wait();
		return id;
	}

	static Game Full(string args = null)
	{
		var game = new Game(Web.Prefs("userid\tme\n"), args == null ? new string[0] : new[] { args }).ToTitle();
		GameManager.Demo = false;
		game.Run("wait 0.1");
		return game;
	}

	static LevelDetails Last { get { return (LevelDetails)GameManager.s3Levels[GameManager.s3Levels.Count - 1]; } }

	[Fact]
	public void TheGalleryPagesAndSortsTheSharedLevels()
	{
		using var server = new Server();
		for (int i = 1; i <= 7; i++) Upload(server, "Level " + i, "Maker" + i);
		Upload(server, "Hidden", "Maker8", shared: "0");
		Web.Post(server, "getuserlevel_15.asp", "userid", "x", "levelid", "3");
		var game = new Game().ToTitle();
		game.Run("click User Level Gallery", "wait 1");
		Assert.Equal("User Level Gallery :: (1 - 6) of 7 Levels", GUI.Controls[0].Text);
		Assert.Equal("Level 3\nBy Maker3\nDownloads: 1", GUI.Controls[2].Text);
		Assert.Equal("Level 1\nBy Maker1\nDownloads: 0", GUI.Controls[4].Text);
		Assert.NotNull(game.Control("user levels are not playable in the demo"));
		var gallery = GameObject.Find("_GalleryGUI").GetComponent<GalleryGUI>();
		var shown = (ArrayList)typeof(GalleryGUI).GetField("userLevels", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(gallery);
		Assert.All(shown.Cast<userLevelDetails>(), l => Assert.Equal(4, l.lThumbnail.width));

		game.Run("click Next", "wait 0.1");
		Assert.Equal("User Level Gallery :: (7 - 7) of 7 Levels", GUI.Controls[0].Text);
		Assert.Equal("Level 7\nBy Maker7\nDownloads: 0", GUI.Controls[2].Text);
		game.Run("click Previous", "wait 0.1", "click Most Downloaded", "wait 0.1");
		Assert.Equal("Level 1\nBy Maker1\nDownloads: 0", GUI.Controls[2].Text);
		Assert.NotNull(game.Control("Least Downloaded"));
		game.Run("click Least Downloaded", "wait 0.1", "click Level Name Ascending", "wait 0.1");
		Assert.NotNull(game.Control("Level Name Descending"));
		Assert.Equal("Level 7\nBy Maker7\nDownloads: 0", GUI.Controls[2].Text);
		Assert.Contains("scene _Title", game.Run("click MAIN MENU", "wait 1"));
	}

	[Fact]
	public void TheGallerySaysWhenItIsEmptyOrTheServerIsDown()
	{
		using (var server = new Server())
		{
			var game = new Game().ToTitle();
			game.Run("click User Level Gallery", "wait 2");
			Assert.NotNull(game.Control("NO NEW USER LEVELS FOUND"));
		}
		Web.Down();
		try
		{
			var game = new Game().ToTitle();
			game.Run("click User Level Gallery", "wait 2");
			Assert.NotNull(game.Control("ERROR ACCESSING QUAMELIN GAME SERVER"));
			Assert.False(game.Control("Most Downloaded").Disabled);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); }
	}

	[Fact]
	public void ADownloadedLevelCanBeChosenShownAndPlayed()
	{
		using var server = new Server();
		Upload(server, "Far Road", "Ann");
		var game = Full();
		game.Run("click User Level Gallery", "wait 1", "click levelthumbnail", "wait 0.1");
		Assert.Equal("Far Road\nBy Ann\nDownloads: 1", GUI.Controls[2].Text);
		Assert.Equal(3, GameManager.s3Levels.Count);
		game.Run("click MAIN MENU", "wait 1", "click D_SEL_R", "click D_SEL_R");
		Assert.NotNull(game.Control("Ann: Far Road"));
		Assert.Equal(3, Regex.Matches(game.Run("objects Gravel_Road_Straight"), "\n").Count + 1);
		Assert.Contains("scene _Sandbox", game.Run("click boxEmpty", "wait 1"));
		Assert.Equal(2, GameManager.levelToPlay);
	}

	[Fact]
	public void RemovingADownloadedLevelDropsIt()
	{
		using var server = new Server();
		int id = Upload(server, "Far Road", "Ann");
		var game = Full();
		fileIO.wwwload(Web.Post(server, "getuserlevel_15.asp", "userid", "me", "levelid", "" + id), "yes");
		game.Run("click D_SEL_R", "click D_SEL_R", "click Remove User Level", "wait 0.1");
		Assert.Equal(2, GameManager.s3Levels.Count);
		Assert.Equal("0", Web.Post(server, "getlevelcount_15.asp", "userid", "me", "mine", "yes"));
	}

	[Fact]
	public void SharingOnesOwnLevelShowsItInTheGalleryAndUnsharingHidesIt()
	{
		using var server = new Server();
		Upload(server, "Mine", "Me", "me", "0");
		var game = Full();
		fileIO.wwwload(Web.Post(server, "getlevels_15.asp", "userid", "me", "mine", "yes", "level_num", "1"), "yes");
		game.Run("click D_SEL_R", "click D_SEL_R", "click Share This Level", "wait 0.1");
		Assert.Equal(1, Last.lUploaded);
		Assert.Equal("1", Web.Post(server, "getlevelcount_15.asp", "mine", "no"));
		game.Run("click UnShare This Level", "wait 0.1");
		Assert.Equal(0, Last.lUploaded);
		Assert.NotNull(game.Control("Share This Level"));
		Assert.Equal("0", Web.Post(server, "getlevelcount_15.asp", "mine", "no"));
	}

	[Fact]
	public void OnesOwnAndFavouriteLevelsLoadAtLaunch()
	{
		using var server = new Server();
		Upload(server, "Mine", "Me", "me", "0");
		int fav = Upload(server, "Liked", "Ann");
		Upload(server, "Other", "Bob");
		Web.Post(server, "getuserlevel_15.asp", "userid", "me", "levelid", "" + fav);
		var game = Full();
		GameManager.instance.StartCoroutine(GameManager.instance.loadUserLevels("yes"));
		game.Run("wait 1.1");
		Assert.Equal(new[] { "Mine", "Liked" }, GameManager.s3Levels.Cast<LevelDetails>().Skip(2).Select(l => l.lName));
		Assert.Equal("LOADING USER LEVEL 2 of 2", typeof(GameManager).GetField("loadinglevelsstatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameManager.instance));
		game.Run("click D_SEL_R", "click D_SEL_R", "click D_SEL_R");
		Assert.NotNull(game.Control("Ann: Liked"));
	}

	[Fact]
	public void ALevelCountThatIsNoNumberLoadsNoLevels()
	{
		var game = Full();
		var blank = Server.Blank();
		try
		{
			GameManager.instance.StartCoroutine(GameManager.instance.loadUserLevels("yes"));
			Assert.DoesNotContain("Exception", game.Run("wait 2.1"));
			Assert.Equal("NO LEVELS FOUND", typeof(GameManager).GetField("loadinglevelsstatus", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameManager.instance));
			Assert.False(GameManager.loadinglevels);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); blank.Stop(); }
	}

	[Fact]
	public void TheAllLevelsGalleryOpensACopyInTheLevelBuilder()
	{
		using var server = new Server();
		Upload(server, "Shared", "Ann");
		int id = Upload(server, "Unshared", "Bob", "bob", "0");
		for (int i = 0; i < 3; i++) Web.Post(server, "getuserlevel_15.asp", "userid", "x", "levelid", "" + id);
		var game = Full("--editor");
		game.Run("click All Level Gallery", "wait 1");
		Assert.NotNull(game.Control("(1 - 2) of 2 Levels"));
		Assert.Equal("Unshared\nBy Bob", GUI.Controls[5].Text);
		Assert.Contains("scene _LevelBuilder", game.Run("click 4", "wait 0.1"));
		Assert.Equal((id, "Unshared", "bob", GameManager.levelversion), (Last.lID, Last.lName, Last.lSerial, Last.lVersion));
		Assert.Equal(2, GameManager.levelToEdit);
		Assert.Equal("3", GameManager.temp_downloads);
		Assert.NotEqual("", GameManager.temp_date);
	}

	[Fact]
	public void TheServersLevelTextIsReadIntoWaypointsAndComponents()
	{
		fileIO.wwwload("levelid=5&username=Ann&levelname=A%20B&levelshow=1&fav=1&ban=0&ldata=" + WWW.EscapeURL("1.5@-2\n3@4@5\n6@7\nENDWP")
			+ "&mdata=" + WWW.EscapeURL("1@2@90@Chip\n5@6\n7@8@0@Resistor\nENDMAP"), "yes");
		Assert.Equal(("A B", "Ann", 1, 1), (Last.lName, Last.lOwner, Last.lUploaded, Last.lFav));
		Assert.Equal("1.5,-2|6,7", Last.lWaypoints);
		Assert.Equal("1,2,90,Chip|7,8,0,Resistor", Last.lMapElements);
	}
}
