// The scenes, built in code as the scene files would hold them (the scene files are not written).
// Art is a blank placeholder; numbers the scripts leave open are plain choices kept here.
using System;
using UnityEngine;

public static partial class Scenes
{
	public const int EnemyLayer = 8, TowerLayer = 9, MapLayer = 14, WaypointLayer = 15, MarkerLayer = 16;

	/// <summary>The built-in levels: name, waypoints (x,z|...) and map elements (x,z,rotation,ElementName|...).</summary>
	public static readonly string[][] BuiltInLevels =
	{
		new[] { "Boot Sector", "-40,-20|-20,-20|-20,10|10,10|10,-15|40,-15", "-30,0,0,Capacitor|0,-5,45,Resistor|25,10,90,Chip" },
		new[] { "Data Bus", "-40,20|0,20|0,-20|40,-20|40,10", "-20,0,0,Chip|20,0,0,Capacitor" },
	};

	public static readonly string[] MapElementNames = { "Capacitor", "Resistor", "Chip" };

	public static void Register()
	{
		Input.Buttons["Clear Selection"] = KeyCode.Space;
		Input.Buttons["Zoom"] = KeyCode.LeftControl;
		Input.Buttons["Game Speed Down"] = KeyCode.LeftBracket;
		Input.Buttons["Game Speed Up"] = KeyCode.RightBracket;
		Input.Buttons["Tower ReTarget"] = KeyCode.T;
		Engine.RegisterScene("_Setup", Setup);
		Engine.RegisterScene("_Title", Title);
		Engine.RegisterScene("_Sandbox", Sandbox);
		Engine.RegisterScene("_LevelBuilder", LevelBuilder);
		Engine.RegisterScene("_Scores", Scores);
		Engine.RegisterScene("_LevelGallery", LevelGallery);
		Engine.RegisterScene("_LevelGalleryAll", LevelGalleryAll);
		Engine.RegisterScene("_Register", RegisterGame);
	}

	// ---- building blocks ----

	static GameObject Obj(string name, Transform parent = null, Vector3 position = default(Vector3), string tag = "Untagged", int layer = 0)
	{
		var go = new GameObject(name) { tag = tag, layer = layer };
		if (parent != null) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}
	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }
	static T Add<T>(GameObject go, Action<T> init) where T : Component { var c = go.AddComponent<T>(); init(c); return c; }
	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false) { return Add<BoxCollider>(go, b => { b.size = size; b.isTrigger = trigger; }); }
	static Renderer Show(GameObject go) { return Add<MeshRenderer>(go); }

	/// <summary>An inactive holder for a scene's prefabs: they never run and are never found.</summary>
	static Transform Prefabs() { var h = new GameObject("_prefabs"); h.SetActive(false); return h.transform; }

	static Texture2D Tex() { return new Texture2D(); }
	static Texture2D[] Texs(int n) { var t = new Texture2D[n]; for (int i = 0; i < n; i++) t[i] = Tex(); return t; }
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }
	static Material Mat(string name) { return new Material { name = name }; }
	static GUISkin Skin() { return new GUISkin(); }

	static Camera Cam(string name, string tag, Vector3 position, float size)
	{
		var go = Obj(name, null, position, tag);
		go.transform.rotation = Quaternion.Euler(90, 0, 0);
		return Add<Camera>(go, c => c.orthographicSize = size);
	}

	static GameBoardHelp Board(Transform parent = null)
	{
		var go = Obj("Board", parent);
		go.transform.localScale = new Vector3(100, 0.1f, 75);
		Show(go);
		return Add<GameBoardHelp>(go, b => { b.matBlue = Mat("Blue"); b.matRed = Mat("Red"); b.matGreen = Mat("Green"); });
	}

	/// <summary>Road pieces and map elements as the level scripts instantiate them.</summary>
	static Transform RoadPiece(Transform holder, string name)
	{
		var go = Obj(name, holder, Vector3.zero, "road");
		go.transform.localScale = new Vector3(3, 0.01f, 3);
		Show(go);
		Box(go, Vector3.one);
		return go.transform;
	}
	static Transform[] MapElements(Transform holder)
	{
		var result = new Transform[MapElementNames.Length];
		for (int i = 0; i < result.Length; i++)
		{
			var go = Obj(MapElementNames[i], holder, Vector3.zero, "map_element", MapLayer);
			go.transform.localScale = new Vector3(4, 2, 4);
			Show(go);
			Box(go, Vector3.one);
			var good = Obj("placementGood", go.transform);
			var bad = Obj("placementBad", go.transform);
			Show(good); Show(bad);
			Add<mapElement>(go, m => { m.mySelectionGood = good.transform; m.mySelectionBad = bad.transform; });
			result[i] = go.transform;
		}
		return result;
	}
	static Transform Cpu(Transform holder, bool trigger)
	{
		var go = Obj("CPU", holder, Vector3.zero, "cpu");
		go.transform.localScale = new Vector3(6, 2, 6);
		Show(go);
		Box(go, Vector3.one, trigger);
		return go.transform;
	}
	static Transform BlueTooth(Transform holder)
	{
		var go = Obj("BlueTooth", holder);
		go.transform.localScale = new Vector3(4, 2, 4);
		Show(go);
		Obj("spawn_1", go.transform, new Vector3(-2, 1, 0));
		Obj("spawn_2", go.transform, new Vector3(2, 1, 0));
		return go.transform;
	}

	// ---- _Setup ----

	static void Setup()
	{
		var music = Obj("_Music");
		var menuTrack = Clip("track_menu");
		Add<AudioSource>(music, a => a.clip = menuTrack);
		var gm = Obj("_GameManager");
		Add<GameManager>(gm, g =>
		{
			g.mySkin = Skin(); g.demo_startup = Tex(); g.whiteloaderbar = Tex(); g.menuMAPrt = new RenderTexture();
			g.audioclip = music.transform;
			g.track_menu = menuTrack; g.track_game_slow = Clip("track_game_slow"); g.track_game_fast = Clip("track_game_fast");
		});
		for (int i = 0; i < BuiltInLevels.Length; i++)
		{
			var level = BuiltInLevels[i];
			Add<LevelShell>(Obj("Level" + i), l =>
			{
				l.lVersion = GameManager.levelversion; l.lOwner = "Quamelin"; l.lID = "" + i; l.lName = level[0];
				l.lZoom = 0; l.lColor = i % 3; l.lWP = level[1]; l.lMAP = level[2];
			});
		}
		Cam("Main Camera", "MainCamera", new Vector3(0, 50, 0), 40);
	}

	// ---- _Title ----

	static void Title()
	{
		Add<MenuGUI>(Obj("_MenuGUI"), m =>
		{
			m.mySkin = Skin(); m.menu_background = Tex(); m.menu_background_glow = Tex(); m.main_logo = Tex();
			m.towerImages = Texs(8);
			m.helpImageUpgrade = Tex(); m.helpImagePurchase = Tex(); m.helpImagePlacementG = Tex(); m.helpImagePlacementB = Tex();
		});
		Transform prefabs = Prefabs();
		var roadE = Obj("roadE", prefabs);
		Add<boundsMaker>(roadE);
		var mapE = Obj("mapE", prefabs);
		var board = Board();
		Cam("Board Camera", "boardCamera", new Vector3(0, 50, 0), 30);
		Cam("Main Camera", "MainCamera", new Vector3(0, 100, 0), 40);
		Add<MenuLogic>(Obj("_MenuLogic"), m =>
		{
			m.Gravel_Road_Straight = RoadPiece(prefabs, "Gravel_Road_Straight");
			m.Gravel_Road_Circle = RoadPiece(prefabs, "Gravel_Road_Circle");
			m.style1_objects = MapElements(prefabs);
			m.cpu = Cpu(prefabs, false);
			m.bluetooth = BlueTooth(prefabs);
			m.roadE = roadE.transform;
			m.mapE = mapE.transform;
			m.board = board;
		});
	}
}
