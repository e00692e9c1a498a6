// Towers: buying and placing them, every kind fighting, support towers, enemies firing back.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TowerTests
{
	/// <summary>The mouse where the selector's marker (5, 26 pixels off the cursor) lands on board point x, z.</summary>
	internal static string At(float x, float z) { Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z)); return "mouse " + (s.x - 5) + " " + (s.y - 26); }

	/// <summary>Picks tower kind N with the arrows, places it at x, z and clears the pick, as a player does.</summary>
	internal static TowerLogic Place(Game game, int kind, float x, float z)
	{
		for (int i = 0; i < kind; i++) game.Run("click TOWER_BUTTON_RIGHT");
		game.Run("click TOWER_BUTTON", At(x, z), "down", "up");
		for (int i = 0; i < kind; i++) game.Run("click TOWER_BUTTON_LEFT");
		game.Run("key Space");
		return Towers.Single(t => Vector3.Distance(t.transform.position, new Vector3(x, 0, z)) < 0.1f);
	}
	internal static TowerLogic[] Towers { get { return Engine.LiveObjects().Where(g => g.tag == "tower" && g.activeInHierarchy).Select(g => (TowerLogic)g.GetComponent("TowerLogic")).ToArray(); } }
	internal static bool Shown(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void TowersAreBoughtAndPlacedOnFreeGroundOnly()
	{
		var game = PlayTests.Started();
		Assert.Contains("Label \"$20\" (TOWER_PRICE)", game.Show());
		game.Run("click TOWER_BUTTON_RIGHT");
		Assert.Contains("Label \"$35\" (TOWER_PRICE)", game.Show());
		Assert.Null(game.Control("TOWER_BUTTON"));
		game.Run("click TOWER_BUTTON_LEFT");
		PlayTests.Logic.money = 45;
		game.Run("click TOWER_BUTTON");

		foreach (var spot in new[] { At(-30, -15), At(-29.2f, 5) })
		{
			game.Run(spot, "down");
			Assert.True(Shown("selectionBad") && !Shown("selectionGood"));
			game.Run("up");
			Assert.Empty(Towers);
		}
		game.Run(At(-30, -10), "down");
		Assert.True(Shown("selectionGood") && Shown("newradius") && !Shown("selectionBad"));
		game.Run("up");
		Assert.Equal(new Vector3(-30, 0, -10), Towers.Single().transform.position);
		Assert.Contains("Label \"$25\" (TOP_TEXT)", game.Show());
		Assert.Contains("Label \"1/1\" (TOP_TEXT_SM)", game.Show());

		game.Run(At(-29, -10), "down", "up");
		Assert.Single(Towers);
		game.Run(At(-25, -10), "down", "up");
		Assert.Equal(2, Towers.Length);
		Assert.Contains("Label \"$5\" (TOP_TEXT)", game.Show());
		Assert.Contains("Label \"2/2\" (TOP_TEXT_SM)", game.Show());
		Assert.Null(PlayTests.Logic.myNewItem);

		PlayTests.Logic.money = 35;
		game.Run("click TOWER_BUTTON_RIGHT", "click TOWER_BUTTON", "wait 0.02");
		var selector = (ObjectSelector)GameObject.Find("_ObjectSelector").GetComponent("ObjectSelector");
		Assert.Equal(12 / 5.9f, selector.newradius.localScale.x, 3);
	}

	[Fact]
	public void EveryGunKindFiresAtEnemiesAndKillsPay()
	{
		var game = PlayTests.Started();
		var logic = PlayTests.Logic;
		logic.money = 1000;
		var spots = new[] { (-36, -10), (-31, -10), (-26, -10), (-36, -20), (-31, -20), (-26, -20) };
		var towers = spots.Select((s, kind) => Place(game, kind, s.Item1, s.Item2)).ToArray();
		logic.money = 0;
		logic.enemiesDestroyed = 99;
		logic.enemyArmourMultiplier = 10;
		towers[5].mzLight = null;
		game.Run("click NEXT_WAVE");
		float start = logic.gameTime;
		var seen = new HashSet<string>();
		string run = "";
		for (int i = 0; i < 300 && logic.enemiesDestroyed < 102; i++)
		{
			run += game.Run("wait 0.1");
			foreach (var go in Engine.LiveObjects()) seen.Add(go.name);
		}
		foreach (var shot in new[] { "Gun's bullet", "Cannon's shell", "Missile's missile", "Laser's laser", "Flame's flame", "Lightning's lightning", "money(Clone)" })
			Assert.Contains(shot, seen);
		Assert.All(towers, t => Assert.True(t._shots > 0, t._name));
		Assert.DoesNotContain("TowerLogic.FixedUpdate", run);
		Assert.True(towers[0]._shots <= (logic.gameTime - start) / towers[0]._rate + 1);
		int kills = logic.enemiesDestroyed - 99;
		Assert.True(kills >= 1);
		Assert.Equal(kills, towers.Sum(t => t._kills));
		Assert.Equal(kills * 10, logic.score);
		Assert.Equal(kills, logic.money);
		Assert.Equal(1, logic.myRank);
		Assert.Contains("\"Strike Trooper\"", game.Show());

		GameManager.fps_threshold = 100;
		var missile = (Transform)Object.Instantiate(towers[2]._myProjectile, new Vector3(-30, 0.8f, 25), Quaternion.Euler(0, 90, 0));
		game.Run("wait 4");
		Assert.False(missile);
	}

	[Fact]
	public void TheFlameHurtsThroughItsParticlesAndLightningStrikesFiveAtOnce()
	{
		var game = PlayTests.Started();
		PlayTests.Logic.money = 1000;
		var flame = Place(game, 4, -30, -10);
		game.Run("click NEXT_WAVE");
		for (int i = 0; i < 300 && flame._kills == 0; i++) game.Run("wait 0.1");
		Assert.Equal(1, flame._kills);

		var lightning = Place(game, 5, -30, 10);
		foreach (int i in Enumerable.Range(0, 7))
			Object.Instantiate(PlayTests.Logic.enemyObjects[0], new Vector3(-33 + i, 0.1f, 12), Quaternion.identity);
		Assert.True(lightning.activeTargets());
		Assert.Equal(5, lightning.lightningTargets.Count);
	}

	[Fact]
	public void TheHealthTowerRepairsAndTheRadarsFightersHunt()
	{
		var game = PlayTests.Started();
		PlayTests.Logic.money = 1000;
		var gun = Place(game, 0, -5, -25);
		Place(game, 6, 0, -25);
		gun.ApplyDamage(30);
		game.Run("wait 1.1");
		Assert.NotNull(GameObject.Find("Health's health"));
		Assert.True(gun._health > 70);
		game.Run("wait 8");
		Assert.Equal(100, gun._health);

		var radar = Place(game, 7, 5, -25);
		game.Run("click NEXT_WAVE");
		GameObject[] fighters = { };
		for (int i = 0; i < 100 && fighters.Length < 3; i++)
		{
			game.Run("wait 0.1");
			fighters = Engine.LiveObjects().Where(g => g.name == "Fighter(Clone)").ToArray();
		}
		Assert.Equal(3, fighters.Length);
		Assert.All(fighters, f => Assert.True(f.transform.position.y > 8));
		foreach (var f in fighters) ((FighterLogic)f.GetComponent("FighterLogic")).myFighterNum = 99;
		string run = "";
		for (int i = 0; i < 150 && PlayTests.Logic.enemiesDestroyed == 0; i++) run += game.Run("wait 0.1");
		Assert.True(PlayTests.Logic.enemiesDestroyed > 0);
		Assert.Equal(0, gun._kills + radar._kills);
		run += game.Run("wait 13");
		Assert.All(fighters, f => Assert.False(f));
		Assert.DoesNotContain("FighterLogic", run);
	}

	[Fact]
	public void TanksAndMechsShootTowersDown()
	{
		var game = PlayTests.Started();
		var tower = Place(game, 0, -30, -10);
		PlayTests.Logic.waveNum = 101;
		game.Run("click NEXT_WAVE");
		for (int i = 0; i < 300 && tower._health >= 55; i++) { Assert.False(tower.mySmoke.emit); game.Run("wait 0.1"); }
		Assert.True(tower.mySmoke.emit);
		for (int i = 0; i < 1200 && tower; i++) game.Run("wait 0.1");
		Assert.False(tower);
		Assert.Equal(1, GameObject.Find("_ScorchElements").transform.childCount);
		Assert.Contains("Label \"0/1\" (TOP_TEXT_SM)", game.Run("wait 0.1", "show"));
	}

	[Fact]
	public void TowersAimAtTheNearestEnemyInRangeAndKillsScoreByDifficulty()
	{
		var game = PlayTests.Started();
		var gun = Place(game, 0, -30, -10);
		EnemyLogic Enemy(int kind, float x)
		{
			var e = (EnemyLogic)((GameObject)Object.Instantiate(PlayTests.Logic.enemyObjects[kind], new Vector3(x, 0.1f, -10), Quaternion.identity)).GetComponent("EnemyLogic");
			e.GameLogic = PlayTests.Logic;
			return e;
		}
		EnemyLogic far = Enemy(0, -37), near = Enemy(4, -25);
		Assert.True(gun.activeTarget());
		Assert.Equal(near.transform, gun._myTarget);
		near.transform.position = new Vector3(-30, 0.1f, 10);
		Assert.True(gun.activeTarget());
		Assert.Equal(far.transform, gun._myTarget);

		GameManager.gameDifficulty = 2;
		near.StartCoroutine(near.ApplyDamage(99, gun));
		Assert.Equal(1, near.myHealth);
		near.StartCoroutine(near.ApplyDamage(5, gun));
		Assert.Equal(160, PlayTests.Logic.score);
		GameManager.gameDifficulty = 1;
		far.StartCoroutine(far.ApplyDamage(15, gun));
		Assert.Equal(180, PlayTests.Logic.score);
		Assert.Equal(2, gun._kills);
		Assert.Equal(2, PlayTests.Logic.enemiesDestroyed);
	}
}
