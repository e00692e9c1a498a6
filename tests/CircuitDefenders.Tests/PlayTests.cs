// Playing a level: the demo's level 0 on easy, from the start through the title into _Sandbox.
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests
{
	/// <summary>From the start to the game, the circuit clicked; with the first-play screen off when asked.</summary>
	internal static Game Play(bool firstPlay = true)
	{
		var game = new Game().ToTitle();
		if (!firstPlay) game.Run("click Game Options", "wait 1", "click Show First Play Instructions Each Launch", "click Save and Close", "wait 1");
		return Enter(game);
	}
	/// <summary>Clicks the title's circuit and waits for the game.</summary>
	internal static Game Enter(Game game)
	{
		game.Run("click boxEmpty");
		for (int i = 0; i < 100 && Engine.LoadedLevel != "_Sandbox"; i++) game.Run("wait 0.02");
		Assert.Equal("_Sandbox", Engine.LoadedLevel);
		game.Run("wait 0.1");
		return game;
	}
	/// <summary>Into the game, the camera settled on the level, and past the first-play screen.</summary>
	internal static Game Started(Game game = null) { game = game == null ? Play() : Enter(game); game.Run("wait 3", "click firstStart", "wait 0.1"); return game; }

	internal static GameLogic Logic { get { return (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic"); } }
	internal static AudioSource Voice { get { return GameObject.Find("_VoiceOver").audio; } }
	internal static GameObject[] Enemies { get { return Engine.LiveObjects().Where(g => g.tag == "enemy" && g.activeInHierarchy).ToArray(); } }

	[Fact]
	public void AFirstPlayWaitsForItsStartButtonThenTheGameRuns()
	{
		var game = Play();
		string board = game.Run("objects (Clone)");
		Assert.Equal(5, board.Split('\n').Count(l => l.StartsWith("Gravel_Road_Straight(Clone) tag road")));
		Assert.Contains("CPU(Clone) tag cpu", board);
		Assert.Contains("BlueTooth(Clone)", board);
		game.Run("wait 5");
		Assert.NotNull(game.Control("firstStart"));
		Assert.False(Logic.gameStarted);
		game.Run("click firstStart", "wait 0.1");
		Assert.True(Logic.gameStarted);
		Assert.True(Voice.isPlaying);
		Assert.Equal("commencing", Voice.clip.name);
	}

	[Fact]
	public void WithoutTheFirstPlayScreenACountdownStartsTheGame()
	{
		var game = Play(firstPlay: false);
		Assert.Null(game.Control("firstStart"));
		Assert.Contains("\"get ready...\"", game.Show());
		Assert.Contains("\"start in 3\"", game.Run("wait 1", "show"));
		Assert.Contains("\"start in 1\"", game.Run("wait 2", "show"));
		Assert.False(Logic.gameStarted);
		game.Run("wait 1.1");
		Assert.True(Logic.gameStarted);
		Assert.Equal("commencing", Voice.clip.name);
	}

	[Fact]
	public void WavesComeWhenTheCountdownRunsOutAndEnemiesFollowTheRoad()
	{
		var game = Started();
		game.Run("wait 9.5");
		Assert.Null(GameObject.Find("Spawn_1"));
		game.Run("wait 0.6");
		Assert.NotNull(GameObject.Find("Spawn_1"));
		Assert.Contains("Label \"1\" (TOWER_CENTER_W)", game.Show());

		game.Run("wait 3.3");
		var enemy = Enemies.Single();
		Assert.StartsWith("Enemy ", enemy.name);
		Vector3 blueTooth = GameObject.Find("BlueTooth(Clone)").transform.position;
		Assert.True(Vector3.Distance(enemy.transform.position, blueTooth) < 4);

		var road = Logic.wayPoints.Cast<Vector3>().ToArray();
		int last = 0;
		for (int i = 0; i < 12; i++)
		{
			game.Run("wait 1");
			Vector3 p = enemy.transform.position;
			int segment = Enumerable.Range(0, road.Length - 1).First(s => OnSegment(p, road[s], road[s + 1]));
			Assert.True(segment >= last, "the enemy went back along the road");
			last = segment;
		}
		Assert.True(last >= 2, "the enemy passed the second waypoint");
	}

	static bool OnSegment(Vector3 p, Vector3 a, Vector3 b)
	{
		p.y = a.y = b.y = 0;
		float t = Mathf.Clamp01(Vector3.Dot(p - a, b - a) / (b - a).sqrMagnitude);
		return Vector3.Distance(p, a + (b - a) * t) < 3;
	}

	[Fact]
	public void TheNextWaveButtonSendsAtMostTwoWavesFromAlternateSpawnPoints()
	{
		var game = Started();
		game.Run("click NEXT_WAVE", "click NEXT_WAVE");
		Assert.Equal(2, Logic.numEnemySpawners);
		Assert.Equal(GameObject.Find("spawn_2").transform.position, GameObject.Find("Spawn_1").transform.position);
		Assert.Equal(GameObject.Find("spawn_1").transform.position, GameObject.Find("Spawn_2").transform.position);
		Assert.Null(game.Control("NEXT_WAVE"));
		Assert.Contains("Label \"2\" (TOWER_CENTER_W)", game.Show());
	}

	[Fact]
	public void TenEnemiesThroughToTheCpuEndTheGame()
	{
		var game = Started();
		game.Run("key RightBracket", "click NEXT_WAVE");
		for (int i = 0; i < 60 && Logic.enemiesSucceded == 0; i++) game.Run("wait 1");
		Assert.Equal("danger", Voice.clip.name);
		Assert.Equal(1, Logic.enemiesSucceded);
		Assert.Equal(2, Time.timeScale);
		for (int i = 0; i < 60 && !Logic.gameOver; i++) game.Run("wait 1");
		Assert.Equal(10, Logic.enemiesSucceded);
		Assert.Equal("gameover", Voice.clip.name);
		game.Run("wait 0.1");
		Assert.Empty(Enemies);
		string box = game.Show();
		foreach (var text in new[] { "G A M E  O V E R !", "SCORE: ", "Rank: ", "Strike Ensign", "Wave: ", "Bank: ", "$25", "Main Menu" })
			Assert.Contains("\"" + text + "\"", box);
		Assert.Null(game.Control("Continue Game"));
		Assert.Contains("scene _Title", game.Run("click Main Menu", "wait 0.1"));
	}

	[Fact]
	public void PauseSpeedZoomAndQuitKeys()
	{
		var game = Started();
		game.Run("click NEXT_WAVE", "wait 3.5");
		game.Run("key P");
		Vector3 before = Enemies.Single().transform.position;
		Assert.Contains("\"G A M E  P A U S E D\"", game.Run("wait 1", "show"));
		Assert.Equal(before, Enemies.Single().transform.position);
		game.Run("click Continue Game", "wait 0.5");
		Assert.NotEqual(before, Enemies.Single().transform.position);

		Assert.Contains("Label \"2.0\" (TOP_TEXT_SM)", game.Run("key RightBracket", "key RightBracket", "key RightBracket", "show"));
		Assert.Contains("Label \"1.0\" (TOP_TEXT_SM)", game.Run("key LeftBracket", "show"));
		Assert.Equal(GameManager.camBounds, Camera.main.orthographicSize, 1);
		game.Run("key LeftControl", "wait 3");
		Assert.True(Logic.amZooming);
		Assert.Equal(GameManager.camBounds / 2, Camera.main.orthographicSize, 1);
		game.Run("key LeftControl", "wait 3");
		Assert.False(Logic.amZooming);
		Assert.Equal(GameManager.camBounds, Camera.main.orthographicSize, 1);

		string quit = game.Run("key Escape", "show");
		Assert.Contains("\"W A N T  T O  Q U I T ?\"", quit);
		Assert.Contains("\"Continue Game\"", quit);
		game.Run("click Continue Game", "wait 0.5");
		Assert.False(Logic.gameOver);
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("scene _Title", game.Run("key Escape", "click Main Menu", "wait 0.1"));
	}
}
