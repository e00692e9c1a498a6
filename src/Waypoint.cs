/*
 * Draws this waypoint's number as an on-screen label at its world position. Start finds the
 * level-builder GUI and logic objects by name, so both must already exist in the scene. The label
 * is hidden while the save dialog is open, while help is active, or once the save status is 1 or
 * more.
 */
using System;
using UnityEngine;

[Serializable]
public class Waypoint : MonoBehaviour
{
	public int myNum;
	public Transform mySelection;
	
	private Vector3 myScreenPos;
	public LevelBuilderGUI levelbuilderGUI;
	public LevelBuilderLogic GameLogic;
	
	public Waypoint()
	{
		// The label reads "-1" until another number is assigned.
		this.myNum = -1;
	}

	public void Start()
	{
		this.myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		mySelection.gameObject.active = false;
		GameObject guiobj = GameObject.Find("_LevelBuilderGUI");
		levelbuilderGUI = (LevelBuilderGUI)guiobj.GetComponent("LevelBuilderGUI");
		
		GameObject gameLogicObj = GameObject.Find("_LevelBuilderLogic");
		this.GameLogic = (LevelBuilderLogic)gameLogicObj.GetComponent("LevelBuilderLogic");
	}
	
	public void FixedUpdate()
	{
		// The cached screen position is frozen while a dialog or help is showing.
		if (!this.levelbuilderGUI.showSaveDialog && !this.GameLogic.help)
		{
			this.myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
		}
	}

	public void OnGUI()
	{
		if (!this.levelbuilderGUI.showSaveDialog && !this.GameLogic.help && this.GameLogic.numSaveStatus < 1)
		{
			// The y value is flipped because GUI coordinates start at the top of the screen.
			GUI.Label(new Rect(this.myScreenPos.x - 6, Screen.height - this.myScreenPos.y + 8, 20f, 20f), this.myNum.ToString());
		}
	}

	public void Main()
	{
	}
}
