// Scene _Sandbox: the game, with its enemy, tower, projectile and effect prefabs.
// Numbers the scripts leave open (costs, health, ranges, rates, speeds, wave timers) are plain choices.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void Sandbox()
	{
		Transform prefabs = Prefabs();
		var vo = Obj("_VoiceOver");
		Add<AudioSource>(vo);
		var voice = Add<voiceOvers>(vo, v =>
		{
			v.vo_commencing = Clip("commencing"); v.vo_danger = Clip("danger"); v.vo_gameover = Clip("gameover");
			v.vo_promoted = Clip("promoted"); v.vo_retarget = Clip("retarget");
		});

		// the straight piece is scaled along z to 0.0314 x its segment's length: its collider and mesh cover the segment
		Transform straight = RoadPiece(prefabs, "Gravel_Road_Straight");
		var box = straight.GetComponent<BoxCollider>();
		box.size = new Vector3(1, 1, 31.85f); box.center = new Vector3(0, 0, 15.92f);
		var mesh = Obj("mesh", straight).transform;
		mesh.localPosition = box.center; mesh.localScale = box.size;
		Show(mesh.gameObject);
		Transform[] elements = MapElements(prefabs);
		var roads = Obj("_RoadElements");
		Add<boundsMaker>(roads);
		var spawner = Obj("EnemySpawner", prefabs);
		Add<AudioSource>(spawner, a => a.clip = Clip("zap"));
		var zap = Obj("spawnZap", spawner.transform);
		Show(zap);
		var follow = Obj("enemyFollow", prefabs);
		Add<EnemyMoveLogic>(follow);
		Add<EnemySpawnLogic>(spawner, s => { s.enemyFollow = follow; s.spawnZap = zap; });

		var game = Add<GameLogic>(Obj("_GameLogic"), g =>
		{
			g.gameVO = voice;
			g.Gravel_Road_Straight = straight;
			g.Gravel_Road_Circle = RoadPiece(prefabs, "Gravel_Road_Circle");
			g.enemyObjectsHigh = g.enemyObjectsLow = Enemies(prefabs);
			g.enemySpawner = spawner.transform;
			g.style1_objects = elements;
			g.cpu = Cpu(prefabs, true);
			g.bluetooth = BlueTooth(prefabs);
			g.mapElementParent = Obj("_MapElements").transform;
			g.roadElementParent = roads.transform;
			g.board = Board();
			g.nextWaveTime = 10; g.nextEnemyTime = 2; g.enemyCounter = 9;
		});

		TowerLogic[] towers = Towers(prefabs);
		Add<GameGUI>(Obj("_GameGUI"), g =>
		{
			foreach (var f in typeof(GameGUI).GetFields().Where(f => f.FieldType == typeof(Texture2D))) f.SetValue(g, Tex());
			g.GameLogic = game; g.mySkin = Skin(); g.povTexture = new RenderTexture();
			g.towerObjects = g.towerObjectsLow = towers.Select(t => t.transform).ToArray();
			g.towerPrices = towers.Select(t => t._cost).ToArray();
			g.towerImages = Texs(towers.Length); g.towerImages128 = Texs(towers.Length);
			g.towerImages128o = Texs(towers.Length); g.towerImages128r = Texs(towers.Length);
			g.enemyImages = Texs(5); g.healthImages = Texs(10); g.powerImages = Texs(5);
			g.wave_graphic = Texs(11); g.enemy_win = Texs(11);
		});

		var selector = Obj("_ObjectSelector");
		Transform Marker(string name) { var m = Obj(name, selector.transform); Show(m); m.SetActive(false); return m.transform; }
		Add<ObjectSelector>(selector, o =>
		{
			o.gameVO = voice;
			o.selectionGood = Marker("selectionGood"); o.selectionBad = Marker("selectionBad"); o.newradius = Marker("newradius");
			o.target_good = Marker("target_good"); o.target_bad = Marker("target_bad");
		});

		Obj("lookat", null, new Vector3(0, 50, 0));
		Obj("_ScorchElements");
		foreach (var corner in new[] { new Vector3(-45, 10, 33), new Vector3(45, 10, 33), new Vector3(45, 10, -33), new Vector3(-45, 10, -33) })
			Obj("fighterLaunch", null, corner, "fighterLaunch");
		Box(Obj("Ground", null, new Vector3(0, -0.5f, 0), "ground"), new Vector3(100, 1, 75));
		Cam("POV Camera", "pov_camera", Vector3.zero, 5);
		Add<CameraLogic>(Cam("Main Camera", "MainCamera", new Vector3(0, 50, 0), 40).gameObject);
	}

	/// <summary>A one-shot effect (explosion, muzzle blast): Counter grows it and lets it go.</summary>
	static Transform Effect(Transform holder, string name)
	{
		var go = Obj(name, holder);
		Show(go);
		var trail = Add<ParticleEmitter>(go, e => { e.emit = false; e.maxEmission = 5; e.maxEnergy = 0.2f; });
		Add<Counter>(go, c => c.myTrail = trail);
		return go.transform;
	}

	/// <summary>A flying shot: renderer, sphere collider, rigidbody.</summary>
	static GameObject Shot(Transform holder, string name, float radius = 0.2f)
	{
		var go = Obj(name, holder);
		Show(go);
		Add<SphereCollider>(go, s => s.radius = radius);
		Add<Rigidbody>(go);
		return go;
	}
	static ParticleEmitter Exhaust(GameObject go) { return Add<ParticleEmitter>(go, e => { e.emit = false; e.maxEmission = 5; e.maxEnergy = 0.2f; }); }

	/// <summary>A beam (laser, lightning, healing): line renderer, start and end lights.</summary>
	static GameObject Beam(Transform holder, string name, out LineRenderer line, out Transform start, out Transform end)
	{
		var go = Obj(name, holder);
		line = Add<LineRenderer>(go);
		start = Obj("lightStart", go.transform).transform;
		end = Obj("lightEnd", go.transform).transform;
		Add<Light>(start.gameObject); Add<Light>(end.gameObject);
		return go;
	}

	static readonly string[][] EnemyKinds =
	{
		new[] { "Enemy Scout", "Fast and lightly armoured", "15" }, new[] { "Enemy Truck", "Carries a virus payload", "30" },
		new[] { "Enemy APC", "Armoured carrier", "50" }, new[] { "Enemy Tank", "Shells towers in range", "80" },
		new[] { "Enemy Mech", "Fires missiles at towers", "100" },
	};

	static GameObject[] Enemies(Transform prefabs)
	{
		var explosion = Effect(prefabs, "explosion");
		var money = Obj("money", prefabs);
		Add<TextMesh>(money);
		var trail = Exhaust(money);
		Add<Money>(money, m => m.myTrail = trail);
		var healthImages = Texs(10);
		var result = new GameObject[EnemyKinds.Length];
		for (int i = 0; i < result.Length; i++)
		{
			var go = Obj(EnemyKinds[i][0], prefabs, Vector3.zero, "enemy", EnemyLayer);
			Show(go);
			Add<SphereCollider>(go, s => s.radius = 1.5f);
			Add<Rigidbody>(go);
			var selection = Obj("selection", go.transform);
			Show(selection);
			var enemy = Add<EnemyLogic>(go, e =>
			{
				e._name = go.name; e._desc = EnemyKinds[i][1]; e.enemyNum = i; e.myStartHealth = e.myHealth = int.Parse(EnemyKinds[i][2]);
				e.myExplosion = explosion; e.myMoney = money.transform; e.mySelection = selection; e.myHealthImages = healthImages;
				e.targetMask = 1 << TowerLayer;
			});
			if (i >= 3)
			{
				var turret = i == 3 ? Obj("turret", go.transform, new Vector3(0, 1, 0)) : null;
				enemy.myTurret = turret?.transform;
				enemy.myShootFrom = Obj("shootFrom", turret ? turret.transform : go.transform, new Vector3(0, 1, 1.6f)).transform;
				enemy.mzBlast = Effect(prefabs, "mzBlast");
				enemy._radius = 10; enemy._rate = 1;
				var shot = Shot(prefabs, i == 3 ? "shell" : "missileEnemy");
				if (i == 3) Add<ProjectileLogicEnemy>(shot, p => { p.mySpeed = 20; p.myDamage = 10; });
				else Add<MissileLogicEnemy>(shot, p => { p.mySpeed = 10; p.myDamage = 15; p.myRadius = 8; p.myExplosion = explosion; p.myExhaust = Exhaust(shot); });
				enemy.myProjectile = shot.transform;
			}
			result[i] = go;
		}
		return result;
	}

	static TowerLogic[] Towers(Transform prefabs)
	{
		var blast = Effect(prefabs, "mzBlast");
		var bigExplosion = Effect(prefabs, "bigExplosion");
		var scorch = Obj("scorch", prefabs);
		Show(scorch);
		var healthImages = Texs(10);

		var bullet = Shot(prefabs, "bullet");
		Add<ProjectileLogic>(bullet, p => { p.mySpeed = 40; p.myExplosion = blast; });
		var shell = Shot(prefabs, "shell", 0.3f);
		Add<ProjectileLogic>(shell, p => { p.mySpeed = 30; p.myExplosion = blast; });
		var missile = Shot(prefabs, "missile");
		Add<MissileLogic>(missile, p => { p.mySpeed = 15; p.myExplosion = bigExplosion; p.myExhaust = Exhaust(missile); });
		var laser = Beam(prefabs, "laser", out var lr, out var start, out var end);
		Add<LaserLogic>(laser, l => { l.lr = lr; l.lightStart = start; l.lightEnd = end; l.myLifeSpan = 0.5f; l.myAudio = Clip("laser"); });
		var flame = Obj("flame", prefabs);
		Add<ParticleEmitter>(flame, e => { e.maxEmission = 50; e.maxEnergy = 0.6f; e.localVelocity = new Vector3(0, 0, 15); });
		var flameStart = Obj("lightStart", flame.transform);
		Add<FlameLogic>(flame, f => { f.lightStart = flameStart.transform; f.myParticles = Add<ParticleAnimator>(flame); f.myAudio = Clip("flame"); });
		var lightning = Beam(prefabs, "lightning", out lr, out start, out end);
		Add<LightningLogic>(lightning, l => { l.lr = lr; l.lightEnd = end; l.myLifeSpan = 1; l.myAudio = Clip("lightning"); });
		var heal = Beam(prefabs, "health", out lr, out start, out end);
		Add<HealthLogic>(heal, h => { h.lr = lr; h.lightStart = start; h.lightEnd = end; h.myLifeSpan = 1; });

		var fighterBullet = Shot(prefabs, "fighterBullet", 0.1f);
		Add<FighterBulletLogic>(fighterBullet, b => { b.mySpeed = 60; b.myExplosion = blast; });
		var fighter = Shot(prefabs, "Fighter", 0.4f);
		Add<AudioSource>(fighter);
		Add<FighterLogic>(fighter, f =>
		{
			f.shootFrom = new[] { -0.5f, 0, 0.5f }.Select(x => Obj("shootFrom", fighter.transform, new Vector3(x, -0.3f, 0.5f)).transform).ToArray();
			f.targetMask = 1 << EnemyLayer; f.myProjectile = fighterBullet.transform; f.myMBlast = blast; f.myExplosion = bigExplosion;
			f.myShootAudio = Clip("fighter");
		});

		// name, kind, shot, cost, radius, damage, rate, description
		var kinds = new (string, string, GameObject, int, float, float, float, string)[]
		{
			("Gun Tower", "Gun", bullet, 20, 10, 5, 0.8f, "Fast firing gun"),
			("Cannon Tower", "Cannon", shell, 35, 12, 15, 2, "Heavy shells"),
			("Missile Tower", "Missile", missile, 50, 15, 25, 2.5f, "Homing missiles"),
			("Laser Tower", "Laser", laser, 45, 10, 30, 2, "Burns through armour"),
			("Flame Tower", "Flame", flame, 40, 8, 9, 3, "Short range flames"),
			("Lightning Tower", "Lightning", lightning, 60, 10, 20, 2, "Strikes up to five enemies"),
			("Health Tower", "Health", heal, 30, 8, 0, 1, "Repairs towers in reach"),
			("Radar Tower", "Radar", null, 80, 10, 0, 8, "Launches fighters"),
		};
		var result = new TowerLogic[kinds.Length];
		for (int i = 0; i < kinds.Length; i++)
		{
			var (name, kind, projectile, cost, radius, damage, rate, desc) = kinds[i];
			var go = Obj(name, prefabs, Vector3.zero, "tower", TowerLayer);
			Show(go);
			Box(go, new Vector3(2, 3, 2));
			Add<AudioSource>(go);
			var turret = Obj("turret", go.transform, new Vector3(0, 0.8f, 0));
			Show(turret);
			var shootFrom = Obj("shootFrom", turret.transform, new Vector3(0, 0.8f, 1));
			Add<pov_camera>(shootFrom);
			var selection = Obj("selection", go.transform);
			var range = Obj("radius", go.transform);
			Show(selection); Show(range);
			var upgrades = new Tower_Upgrade[3];
			for (int u = 0; u < 3; u++)
			{
				var indicator = Obj("upgrade" + u, go.transform, new Vector3(u - 1, 2, 0));
				Show(indicator).enabled = false;
				var text = Add<TextMesh>(indicator);
				upgrades[u] = Add<Tower_Upgrade>(indicator, t => t.countdownText = text);
			}
			var smoke = Exhaust(Obj("smoke", go.transform, new Vector3(0, 2, 0)));
			result[i] = Add<TowerLogic>(go, t =>
			{
				t._name = kind; t._desc = desc; t._value = t._cost = cost; t._startradius = radius; t._startdamage = damage; t._startrate = rate;
				t._myTurret = turret; t._myShootFrom = shootFrom.transform; t._myProjectile = projectile?.transform;
				t.radiusCosts = new[] { 10, 20, 40 }; t.damageCosts = new[] { 10, 20, 40, 80 }; t.rateCosts = new[] { 15, 30, 60 };
				t.myRadiusIndicator = upgrades[0]; t.myDamageIndicator = upgrades[1]; t.myRateIndicator = upgrades[2];
				t.targetMask = 1 << (kind == "Health" ? TowerLayer : EnemyLayer);
				t.radius_object = range.transform; t.mzBlast = blast; t.mzLight = Add<Light>(shootFrom);
				t.myScorch = scorch.transform; t.towerNum = i; t.myShootAudio = Clip("shoot"); t.myHealthImages = healthImages;
				t.myBigExplosion = bigExplosion; t.mySmoke = smoke; t.mySelection = selection;
				if (kind == "Radar") t.myFighter = fighter.transform;
			});
		}
		return result;
	}
}
