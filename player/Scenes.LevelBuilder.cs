// Scene _LevelBuilder: the level builder.
using UnityEngine;

public static partial class Scenes
{
	static void LevelBuilder()
	{
		Transform prefabs = Prefabs();
		var wpoint = Obj("WayPoint", prefabs, Vector3.zero, "waypoint", WaypointLayer);
		wpoint.transform.localScale = new Vector3(2, 2, 2);
		Show(wpoint);
		Box(wpoint, Vector3.one);
		var wpSelection = Obj("selection", wpoint.transform);
		Add<Waypoint>(wpoint, w => w.mySelection = wpSelection.transform);
		Add<WaypointHelp>(wpoint);
		var road = Obj("roadRenderer", prefabs, Vector3.zero, "lb_road");
		Add<LineRenderer>(road);
		Transform[] elements = MapElements(prefabs);

		var board = Board();
		var ground = Obj("Ground", null, new Vector3(0, -0.5f, 0), "ground");
		ground.transform.localScale = new Vector3(100, 1, 75);
		Box(ground, Vector3.one);
		Cam("Main Camera", "MainCamera", new Vector3(0, 50, 0), 35);

		Add<LevelBuilderLogic>(Obj("_LevelBuilderLogic"), l =>
		{
			l.pngImage = Tex();
			l.wpoint = wpoint.transform;
			l.baseRoadMaterial = Mat("Road");
			l.roadRenderer = road;
			l.style1_objects = elements;
			l.style1_images = Texs(elements.Length);
			l.style1_images_o = Texs(elements.Length);
			l.cpu = Cpu(prefabs, false);
			l.bluetooth = BlueTooth(prefabs);
			l.intersectMark = 1 << MapLayer;
			l.intersectMarkWP = 1 << WaypointLayer;
			l.board = board;
		});
		Add<LevelBuilderGUI>(Obj("_LevelBuilderGUI"), g =>
		{
			g.mySkin = Skin(); g.menu_background = Tex(); g.whiteloaderbar = Tex(); g.Tower_Bottom = Tex(); g.Tower_Top = Tex();
			g.board = board;
		});

		var selector = Obj("_ObjectSelector");
		Transform Marker(string name, int layer = 0) { var m = Obj(name, selector.transform, Vector3.zero, "Untagged", layer); Show(m); return m.transform; }
		var tempWP = Marker("tempWP", MarkerLayer);
		Box(tempWP.gameObject, Vector3.one);
		Add<LB_ObjectSelector>(selector, s =>
		{
			s.selectionGood = Marker("selectionGood"); s.selectionBad = Marker("selectionBad"); s.newradius = Marker("newradius");
			s.tempWP = tempWP;
			s.intersectMark = 1 << MarkerLayer;
		});
	}
}
