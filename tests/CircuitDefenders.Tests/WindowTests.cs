// Tower and enemy windows: selecting, inspecting, upgrading, healing, destroying and retargeting.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class WindowTests
{
	/// <summary>Clicks the board where world point p shows.</summary>
	static string[] ClickAt(Vector3 p) { Vector3 s = Camera.main.WorldToScreenPoint(p); return new[] { "mouse " + s.x + " " + s.y, "down", "up" }; }
	static Game WithGun(out TowerLogic gun, Game game = null)
	{
		game = PlayTests.Started(game);
		PlayTests.Logic.money = 1000;
		gun = TowerTests.Place(game, 0, -30, -10);
		game.Run(ClickAt(gun.transform.position));
		return game;
	}

	[Fact]
	public void SelectedTowersAndEnemiesShowTheirWindows()
	{
		var game = WithGun(out var gun);
		string window = game.Show();
		foreach (var text in new[] { "Window \"Gun\"", "\"Value $20\"", "\"100 hp \"", "\"5 hp \"", "\"75.0 p/m \"", "\"10 units \"", "\"0 shots fired\"", "\"0 kills\"" })
			Assert.Contains(text, window);
		Assert.True(TowerTests.Shown("Gun Tower(Clone)/selection") && TowerTests.Shown("Gun Tower(Clone)/radius"));
		Assert.True(Vector3.Distance(gun._myShootFrom.position + new Vector3(0, 5, 0), GameObject.FindWithTag("pov_camera").transform.position) < 0.01f);
		game.Run("click icon_minus");
		Assert.Contains("tower_property_min\t1", File.ReadAllText(game.Prefs));
		game.Run("click icon_plus");
		Assert.Contains("tower_property_min\t0", File.ReadAllText(game.Prefs));
		game.Run("key Space", "wait 0.1");
		Assert.Null(game.Control("Window"));
		Assert.False(TowerTests.Shown("Gun Tower(Clone)/selection"));

		game.Run("click NEXT_WAVE", "wait 3.3");
		var enemy = (EnemyLogic)PlayTests.Enemies.Single().GetComponent("EnemyLogic");
		game.Run(ClickAt(enemy.transform.position));
		window = game.Show();
		Assert.Contains("Window \"" + enemy._name + "\"", window);
		Assert.Contains("\"" + enemy._desc + "\"", window);
		Assert.Contains("\"" + enemy.myHealth + " hp \"", window);
	}

	[Fact]
	public void UpgradesCostMoneyAndRaiseTheTowerToTheMax()
	{
		var game = WithGun(out var gun);
		game.Run("click $10");
		Assert.Equal(8, gun._damage);
		Assert.Equal(30, gun._value);
		Assert.Contains("\"Value $30\"", game.Show());
		Assert.Contains("\"8 hp \"", game.Show());
		Assert.Contains("\"$970\"", game.Show());
		game.Run("key Alpha3", "key Alpha4");
		Assert.Contains("\"85.7 p/m \"", game.Show());
		Assert.Contains("\"12 units \"", game.Show());
		game.Run("key Alpha2", "key Alpha2", "key Alpha2");
		Assert.Equal(4, gun.damagePointer);
		Assert.Equal(17, gun._damage);
		Assert.Contains("Label \"MAX\"", game.Show());
		PlayTests.Logic.money = 20;
		game.Run("wait 0.02");
		Assert.True(game.Control("$30").Disabled);
	}

	[Fact]
	public void OnHardUpgradesWaitTheirCountdown()
	{
		var title = new Game().ToTitle();
		GameManager.Demo = false;
		title.Run("click D_BOX_DIFF_BUTTON");
		Assert.Equal(1, GameManager.gameDifficulty);
		var game = WithGun(out var gun, title);
		game.Run("click $10");
		Assert.Contains("\"1 sec\"", game.Show());
		Assert.Equal("1", gun.myDamageIndicator.countdownText.text);
		Assert.True(gun.myDamageIndicator.renderer.enabled);
		Assert.Equal(5, gun._damage);
		game.Run("wait 1.1");
		Assert.Equal(8, gun._damage);
		Assert.Equal("", gun.myDamageIndicator.countdownText.text);
		Assert.DoesNotContain("\"1 sec\"", game.Show());
	}

	[Fact]
	public void ADamagedTowerIsHealedAndATowerDestroyedForAFifthOfItsValue()
	{
		var game = WithGun(out var gun);
		game.Run("click NEXT_WAVE", "click NEXT_WAVE");
		gun.ApplyDamage(30);
		game.Run("wait 0.1", "click $6");
		Assert.Equal(100, gun._health);
		Assert.Equal(26, gun._value);
		Assert.Contains("\"$974\"", game.Show());

		game.Run("click $5");
		Assert.Contains("Button \"Sure?\"", game.Show());
		game.Run("click Sure?", "wait 0.1");
		Assert.False(gun);
		Assert.Equal(969, PlayTests.Logic.money);
		Assert.Equal(0, PlayTests.Logic.numTowers);
		Assert.Equal(1, GameObject.Find("_ScorchElements").transform.childCount);
	}

	[Fact]
	public void GunTowersAreRetargetedOnTheEnemyClicked()
	{
		var game = WithGun(out var gun);
		PlayTests.Logic.enemyArmourMultiplier = 20;
		game.Run("click NEXT_WAVE");
		GameObject[] inRange = { };
		for (int i = 0; i < 200 && inRange.Length < 2; i++)
		{
			game.Run("wait 0.05");
			inRange = PlayTests.Enemies.Where(e => Vector3.Distance(e.transform.position, gun.transform.position) < 10).ToArray();
		}
		var far = inRange.OrderBy(e => Vector3.Distance(e.transform.position, gun.transform.position)).Last().transform;
		game.Run("key T");
		Assert.True(PlayTests.Logic.retargeting);
		game.Run(TowerTests.At(far.position.x, far.position.z), "down", "up");
		Assert.False(PlayTests.Logic.retargeting);
		Assert.Equal(far, gun._myTarget);
		Assert.Equal("retarget", PlayTests.Voice.clip.name);
		game.Run("wait 0.2");
		Assert.Equal(far, gun._myTarget);
		game.Run("click target");
		Assert.True(PlayTests.Logic.retargeting);
		game.Run("key Space");

		var lightning = TowerTests.Place(game, 5, -30, 10);
		game.Run(ClickAt(lightning.transform.position));
		Assert.Contains("Window \"Lightning\"", game.Show());
		Assert.Null(game.Control("target"));
		game.Run("key T");
		Assert.False(PlayTests.Logic.retargeting);
	}
}
