// Scene _LevelBuilder: the level builder.
using UnityEngine;

public static partial class Scenes
{
	static void LevelBuilder()
	{
	}
}
