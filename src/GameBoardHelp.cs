/*
 * Recolours this object's renderer by choosing one of three inspector-assigned materials from an
 * integer colour index.
 */
using System;
using UnityEngine;

[Serializable]
public class GameBoardHelp : MonoBehaviour
{
	public Material matBlue;
	public Material matRed;
	public Material matGreen;

	public GameBoardHelp()
	{
	}

	public void swapMaterial(int col)
	{
		switch (col)
		{
			case 0:
				renderer.material = matBlue;
				break;
			case 1:
				renderer.material = matRed;
				break;
			case 2:
				renderer.material = matGreen;
				break;
			// Any other index, such as a negative value or one above 2, falls back to blue.
			default:
				renderer.material = matBlue;
				break;
		}
	}

	public void Main()
	{
	}
}
