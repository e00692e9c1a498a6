/*
 * Sets the level-builder logic's help text while the mouse is over this object's collider, so the
 * logic object must be found in Start first.
 */
using System;
using UnityEngine;

[Serializable]
public class WaypointHelp : MonoBehaviour
{
	public LevelBuilderLogic GameLogic;
	
	public WaypointHelp()
	{
	}

	public void Start()
	{
		GameObject gameLogicObj = GameObject.Find("_LevelBuilderLogic");
		this.GameLogic = (LevelBuilderLogic)gameLogicObj.GetComponent("LevelBuilderLogic");
	}

	public void OnMouseOver()
	{
			
		// When a new item is being held, the hover counts as an invalid placement.
		if(this.GameLogic.myNewItem == null)
			this.GameLogic.helpTextMessage = "CLICK to move this circuit join";
		else
			this.GameLogic.helpTextMessage = "You can't place this component here";
	}
	
	public void Main()
	{
	}
}
