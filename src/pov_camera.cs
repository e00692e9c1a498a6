/*
 * Moves the shared camera tagged pov_camera onto this object when this object's root is the
 * selected item. The camera is placed 5 local units above this object.
 */
using UnityEngine;

[System.Serializable]
public class pov_camera : MonoBehaviour 
{//turret pov camera mode
	public Transform povCamera;
	public GameLogic GameLogic;
	
	public void Start ()
	{
		// Without _GameLogic the camera stays unset and Update does nothing.
		if(GameObject.Find("_GameLogic"))
		{
		GameLogic=(GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		povCamera=GameObject.FindWithTag("pov_camera").transform;			
		}
	}
	
	public void Update () 
	{
		if(povCamera)
		{
			// The parent check makes the reattach happen once per selection, not every frame.
			if(GameLogic.mySelectedItem==transform.root && povCamera.parent!=transform)
			{
				povCamera.parent=transform; // snap in back
				povCamera.localPosition=Vector3.zero;
				Vector3 camPos=povCamera.localPosition;
				camPos.y=povCamera.localPosition.y+5;
				povCamera.localPosition=camPos;
			}
			

		}
	}
}
