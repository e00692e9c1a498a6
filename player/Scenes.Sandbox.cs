// Scene _Sandbox: the game.
using UnityEngine;

public static partial class Scenes
{
	static void Sandbox()
	{
	}
}
