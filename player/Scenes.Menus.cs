// Scenes _Scores, _LevelGallery, _LevelGalleryAll and _Register.
using UnityEngine;

public static partial class Scenes
{
	static void Scores()
	{
	}

	static void LevelGallery()
	{
	}

	static void LevelGalleryAll()
	{
	}

	static void RegisterGame()
	{
	}
}
