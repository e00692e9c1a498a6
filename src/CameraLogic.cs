using UnityEngine;

// Main Camera in _Sandbox: frames the level's bounds over the board's centre; the Zoom key zooms to half of them
// on the board point that was under the mouse.
[System.Serializable]
public class CameraLogic : MonoBehaviour
{
	public GameLogic GameLogic;
	
	Vector3 zoomPoint;
	bool wasZooming=false;
	
	public void Start ()
	{
		GameLogic=(GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
	}
	
	public void Update ()
	{
		Vector3 target=GameLogic.board.transform.position;
		float size=GameManager.camBounds;
		
		if(GameLogic.amZooming)
		{
			if(!wasZooming)zoomPoint=camera.ScreenToWorldPoint(Input.mousePosition);
			target=zoomPoint;
			size=GameManager.camBounds/2;
		}
		wasZooming=GameLogic.amZooming;
		
		//camera zoom lerp
		camera.orthographicSize=Mathf.Lerp(camera.orthographicSize,size,Time.deltaTime*3);
		transform.position=Vector3.Lerp(transform.position,new Vector3(target.x,transform.position.y,target.z),Time.deltaTime*3);
	}
}
