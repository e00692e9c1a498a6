// Scenes _Scores, _LevelGallery, _LevelGalleryAll and _Register.
using UnityEngine;

public static partial class Scenes
{
	static void Scores()
	{
		Add<GameScoreManager>(Obj("_GameScoreManager"), g =>
		{
			g.mySkin = Skin(); g.menu_background = Tex(); g.menu_background_glow = Tex(); g.main_logo = Tex();
		});
	}

	static void LevelGallery()
	{
		Add<GalleryGUI>(Obj("_GalleryGUI"), g =>
		{
			g.mySkin = Skin(); g.menu_background = Tex(); g.menu_background_glow = Tex(); g.main_logo = Tex(); g.thumbnailLoading = Tex();
		});
	}

	static void LevelGalleryAll()
	{
		Add<GalleryAllGUI>(Obj("_GalleryAllGUI"), g =>
		{
			g.mySkin = Skin(); g.menu_background = Tex(); g.menu_background_glow = Tex(); g.main_logo = Tex(); g.thumbnailLoading = Tex();
		});
	}

	static void RegisterGame()
	{
		Add<register>(Obj("_Register"), r => r.mySkin = Skin());
	}
}
