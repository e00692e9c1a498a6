using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelBuilderTests
{
	/// <summary>From the start to the level builder's "Create New Level", past the demo check, help closed.</summary>
	static Game Builder()
	{
		var game = new Game().ToTitle();
		GameManager.Demo = false;
		game.Run("wait 0.1", "click Create New Level", "wait 1", "click Close Help");
		Assert.Equal("_LevelBuilder", Engine.LoadedLevel);
		return game;
	}
	static LevelBuilderLogic Logic() { return (LevelBuilderLogic)GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic"); }
	static Vector3 ScreenAt(float x, float z) { return Camera.main.WorldToScreenPoint(new Vector3(x, 0, z)); }
	/// <summary>The cursor on what lies at (x, z).</summary>
	static string On(float x, float z) { Vector3 s = ScreenAt(x, z); return "mouse " + s.x + " " + s.y; }
	/// <summary>The cursor where the selector (5, 26 pixels off the cursor) is over (x, z).</summary>
	static string Aim(float x, float z) { return TowerTests.At(x, z); }
	static void Lay(Game game, params float[] xz)
	{
		game.Run("hold Space");
		for (int i = 0; i < xz.Length; i += 2) Assert.DoesNotContain("Exception", game.Run(Aim(xz[i], xz[i + 1]), "down", "up"));
		game.Run("release Space", "wait 0.02");
	}
	static Vector3[] Joins() { return Logic().wayPoints.Cast<Vector3>().ToArray(); }

	[Fact]
	public void SpaceAndClicksLayNumberedJoinsAClickOnTheRoadInsertsOneDragMovesDeleteRemoves()
	{
		var game = Builder();
		Lay(game, -20, 0, 0, 20, 20, 0);
		Assert.Equal(new[] { new Vector3(-20, 1, 0), new Vector3(0, 1, 20), new Vector3(20, 1, 0) }, Joins());
		Assert.Contains("Label \"3\"", game.Show());
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("lb_road").Length);

		game.Run(Aim(10, 10), "down", "up");
		Assert.Equal(4, Joins().Length);
		Assert.True(Vector3.Distance(new Vector3(10, 1, 10), Joins()[2]) < 0.5f);
		Assert.Contains("Label \"4\"", game.Show());
		Assert.Equal(3, GameObject.FindGameObjectsWithTag("lb_road").Length);

		game.Run(On(-20, 0), "down", Aim(-25, -5), "wait 0.1", "up");
		Assert.Equal(new Vector3(-25, 1, -5), Joins()[0]);
		game.Run(On(0, 20), "down", "key Delete", "up");
		Assert.Equal(3, Joins().Length);
		Assert.DoesNotContain(new Vector3(0, 1, 20), Joins());
		Assert.DoesNotContain("Label \"4\"", game.Show());
	}

	[Fact]
	public void ThePickerPlacesComponentsThatMoveOnTheGridTurnAndDeleteRenumbersTheRest()
	{
		var game = Builder();
		var lb = Logic();
		game.Run("click Next Component", "click MAP_BUTTON");
		Assert.Equal("Resistor", lb.myNewItem.name);
		Assert.Contains("\"Click on circuit board to place this component\"", game.Show());
		game.Run(Aim(-20, -20), "down", "up", Aim(20, -20), "down", "up", "click MAP_BUTTON");
		Assert.True(lb.myNewItem == null);
		Assert.Equal(2, lb.mapElements.Count);

		game.Run(On(-20, -20), "down", Aim(-11, -14), "wait 0.1", "up");
		Assert.Equal(new Vector3(-10, 0, -15), ((mapItem)lb.mapElements[0]).mPosition);
		game.Run(On(-10, -15), "down", "key Delete", "up");
		var left = (mapItem)Assert.Single(lb.mapElements);
		Assert.Equal(new Vector3(20, 0, -20), left.mPosition);
		var rest = GameObject.FindGameObjectsWithTag("map_element").Single();
		Assert.Equal(1, ((mapElement)rest.GetComponent("mapElement")).myNum);

		game.Run(On(20, -20), "down", "key R", "up");
		Assert.Equal(45, left.mRotation);
		Assert.Equal(45, rest.transform.eulerAngles.y, 3);
	}

	[Fact]
	public void ErrorsAreListedAndSaveWaitsForThreeJoinsAndNoErrors()
	{
		var game = Builder();
		game.Run("click MAP_BUTTON", Aim(0, 0), "down", "up", "click MAP_BUTTON");
		Lay(game, -20, 0, 0, 20);
		Assert.True(game.Control("Save").Disabled);
		Assert.DoesNotContain("Error", game.Show());

		Lay(game, 20, 0, -35, 0);
		string gui = game.Show();
		Assert.Contains("Error: Component intersecting circuit path.", gui);
		Assert.Contains("Error: Circuit join intersecting circuit path.", gui);
		Assert.True(game.Control("Save").Disabled);

		game.Run(On(-35, 0), "down", "key Delete", "up");
		Assert.DoesNotContain("Error", game.Show());
		Assert.False(game.Control("Save").Disabled);
	}

	[Fact]
	public void SaveAsksANameThenUploadsTheLevelAndItsThumbnail()
	{
		using var server = new Server();
		var game = Builder();
		Lay(game, -20, 0, 0, 20, 20, 0);
		game.Run("click Save", "click Save");
		Assert.Contains("\"Save New Level\"", game.Show());
		Assert.Equal(2, GameManager.s3Levels.Count);
		int name = game.Control("TextField").Index;
		game.Run("set " + name + " crap circuit", "click Save");
		Assert.Contains("\"You cant use that level name\"", game.Show());

		game.Run("set " + name + " Loop", "click Save", "wait 0.02");
		Assert.Contains("\"Saving & Uploading Level\"", game.Show());
		game.Run("wait 0.3");
		Assert.Contains("\"Editing Level: Loop\"", game.Show());
		Lay(game, 0, -20);
		Assert.Equal(4, Joins().Length);
		var level = (LevelDetails)GameManager.s3Levels[2];
		Assert.Equal(1, level.lID);
		Assert.Equal("-20,0|0,20|20,0|", level.lWaypoints);
		string served = new WWW("http://game-server.example/levels/getuserlevel_copy.asp?levelid=1").data;
		Assert.Contains("levelname=Loop", served);
		Assert.Contains("ldata=-20%400%0A0%4020%0A20%400%0AENDWP", served);
		var png = new Texture2D();
		new WWW("http://game-server.example/levels/thumbnails/level_1.png").LoadImageIntoTexture(png);
		Assert.Equal((160, 120), (png.width, png.height));
	}

	[Fact]
	public void WithTheServerDownTheUploadFailsAndContinueReturns()
	{
		var server = new Server();
		string url = server.Url;
		server.Dispose();
		Environment.SetEnvironmentVariable("GAME_SERVER", url);
		try
		{
			var game = Builder();
			Lay(game, -20, 0, 0, 20, 20, 0);
			game.Run("click Save");
			game.Run("set " + game.Control("TextField").Index + " Loop", "click Save", "wait 0.1");
			Assert.Contains("\"Problem Uploading Level Data\"", game.Show());
			game.Run("click Continue");
			Assert.Contains("\"Exit\"", game.Show());
			Assert.Equal(-1, ((LevelDetails)GameManager.s3Levels[2]).lID);

			using var blank = Server.Blank();
			Assert.Contains("\"Problem Uploading Level Data\"", game.Run("click Save", "wait 0.1", "show"));
			Assert.Equal(-1, ((LevelDetails)GameManager.s3Levels[2]).lID);
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", null); }
	}

	[Fact]
	public void EditThisLevelOpensOnesOwnLevelAndSavesItUnderItsId()
	{
		using var server = new Server();
		var game = Builder();
		game.Run("click MAP_BUTTON", Aim(-30, -20), "down", "up", "click MAP_BUTTON");
		Lay(game, -20, 0, 0, 20, 20, 0);
		game.Run("click Blue", "set " + game.Control("Slider").Index + " 4", "click Save");
		game.Run("set " + game.Control("TextField").Index + " Loop", "click Save", "wait 0.5");
		game.Run("click Exit", "wait 1", "click D_SEL_R", "click D_SEL_R", "click Edit This Level", "wait 1");

		Assert.Equal("_LevelBuilder", Engine.LoadedLevel);
		Assert.Equal(new[] { new Vector3(-20, 1, 0), new Vector3(0, 1, 20), new Vector3(20, 1, 0) }, Joins());
		Assert.Equal(new Vector3(-30, 0, -20), GameObject.Find("Capacitor(Clone)").transform.position);
		var board = GameObject.Find("Board").renderer;
		Assert.Equal("Red", board.material.name);
		Assert.Equal(39, Camera.main.orthographicSize);
		foreach (var page in new[] { "Setting up your circuit track", "Placing circuitry components on your circuit", "Fixing Circuit Errors", "Saving your circuit" })
			Assert.Contains("\"IN DEPTH - " + page + "\"", game.Run("click Next", "show"));
		Assert.True(game.Control("Next").Disabled);
		game.Run("click Close Help", "click Red");
		Assert.Equal("Green", board.material.name);
		game.Run("click Green");
		Assert.Equal("Blue", board.material.name);

		game.Run("click Save", "wait 0.5");
		Assert.Equal(1, ((LevelDetails)GameManager.s3Levels[2]).lID);
		Assert.Contains("levelcolour=0", new WWW("http://game-server.example/levels/getuserlevel_copy.asp?levelid=1").data);
		Assert.Contains("scene _Title", game.Run("click Exit", "wait 1"));
	}

	[Theory]
	[InlineData("0,0|8,0", "", "Start and End points of the circuit are too close together.|Circuit join too close to path starting position|Circuit join too close to path ending position")]
	[InlineData("-20,0|0,20|20,0", "-20,-4,0,Chip|20,-4,0,Chip", "Component too close to path starting position|Component too close to path ending position")]
	[InlineData("-20,0|0,20|20,0", "-10,10,0,Chip", "Component intersecting circuit path.")]
	[InlineData("-20,0|0,20|20,0|-35,0", "", "Circuit join intersecting circuit path.")]
	[InlineData("-20,0|0,20|20,0", "-30,-20,0,Chip", "")]
	[InlineData("", "", "")]
	public void TheErrorRules(string joins, string components, string errors)
	{
		var game = new Game().ToTitle();
		GameManager.s3Levels.Add(new LevelDetails { lName = "Test", lWaypoints = joins, lMapElements = components });
		GameManager.levelToEdit = 2;
		Application.LoadLevel("_LevelBuilder");
		Assert.DoesNotContain("Exception", game.Run("wait 0.1"));
		var lb = Logic();
		string[] expected = errors.Split('|', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(expected.Length, lb.num_issues);
		foreach (var e in expected) Assert.Contains("\nError: " + e, lb.issues);
	}

	[Fact]
	public void TextureResizeBlendsNeighboursAndKeepsTheChannels()
	{
		var tex = new Texture2D(2, 2);
		tex.SetPixels(new[] { new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(1, 1, 1, 0) });
		Texture2D small = LevelBuilderLogic.TextureResize(tex, 4, 4, true);
		Assert.Equal((4, 4), (small.width, small.height));
		Color[] pixels = small.GetPixels();
		Assert.Equal(new Color(1, 0, 0, 1), pixels[0]);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 0.75f), pixels[5]);
		Assert.Equal(new Color(0.5f, 0.5f, 0, 1), pixels[1]);
	}
}
