/*
 * Turns mouse input into tower selection, tower placement and retargeting, all through flags and
 * references kept on GameLogic. Update picks one mode each frame. With retargeting set, clicks aim
 * the selected tower. When paused or on first play, nothing happens. Otherwise clicks select
 * objects, or place the pending new tower once it is affordable. CanSpawn and CanTarget test an
 * overlap sphere around a marker and show the good or bad marker, then SpawnNewTower or GetTarget
 * acts on the click.
 */
using UnityEngine;

[System.Serializable]
public class ObjectSelector : MonoBehaviour
{
	public GameLogic GameLogic;
	public GameGUI GameGUI;
	public voiceOvers gameVO;
	public Transform selectionGood;
	public Transform selectionBad;
	public Transform newradius;
	
	public Transform target_bad;
	public Transform target_good;
	
	TowerLogic newItemLogic;
	TowerLogic itemLogic;
	
	bool canClick=true;
	/// <summary>
	/// Pixel offsets added to the mouse position when this object follows the cursor. Update eases
	/// them between (5,26) and (10,64) depending on camera zoom.
	/// </summary>
	float mOffX=5f;
	float mOffY=26f;
	
	public void Start ()
	{
		GameLogic=(GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
		GameGUI=(GameGUI)GameObject.Find("_GameGUI").GetComponent("GameGUI");
	}
	
	public void Update ()
	{

		//TARGETING			
		if(GameLogic.retargeting)
		{
			Screen.showCursor=false;
			// Puts this object at the cursor point on the camera's near clip plane, shifted by the
			// offsets.
			transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x+mOffX,  Input.mousePosition.y+mOffY, Camera.main.nearClipPlane));
			
			// CanTarget runs before the click test, so the markers update every frame even without
			// a click.
			if(	CanTarget(Input.mousePosition.x, Input.mousePosition.y) 
			   && Input.GetMouseButtonDown(0))
			{
				TowerLogic itemLogic=(TowerLogic)GameLogic.mySelectedItem.gameObject.GetComponent("TowerLogic");
				itemLogic._myTarget=GetTarget(Input.mousePosition.x,  Input.mousePosition.y) as Transform;
				// Retargeting ends only when a target was found. A click with no target leaves the
				// mode on.
				if(itemLogic._myTarget)
				{
					GameLogic.retargeting=false;
					target_good.gameObject.active=false;
					target_bad.gameObject.active=false;
					gameVO.playVO("retarget");
				}
			}
			
			// Only the flag is cleared here; the normal branch hides the markers on the next
			// frame.
			if(Input.GetButtonDown("Clear Selection"))GameLogic.retargeting=false;
			
		}
		
		else
		if(GameLogic.gamePause || GameManager.firstPlay)
		{
			return;
		}
		
		else
		{
			if(target_good.gameObject.active ||target_bad.gameObject.active)
			{
				target_good.gameObject.active=false;
				target_bad.gameObject.active=false;
			}
		
			// canClick goes false while the pointer is over the GUI and is set back to true at the
			// end of Update once guiHover is empty.
			if(GameLogic.guiHover!=string.Empty)	canClick=false;
				
			// The TowerLogic is fetched again only when the pending item changes, not every frame.
			if(GameLogic.myNewItem && (!newItemLogic || newItemLogic.transform!=GameLogic.myNewItem))
			{
				newItemLogic=(TowerLogic)GameLogic.myNewItem.GetComponent("TowerLogic");
				// The preview radius is _startradius/5.9, so a radius of 11.8 gives a scale of 2.
				// Radar items keep the previous scale.
				if(newItemLogic._name!="Radar")newradius.localScale=new Vector3(newItemLogic._startradius/5.9f, newItemLogic._startradius/5.9f, newItemLogic._startradius/5.9f);
			}
			
			
			//clear selection
			if(Input.GetButtonDown("Clear Selection"))
			{
			if(GameLogic.myNewItem || GameLogic.mySelectedItem)
			{
				GameLogic.myNewItem=null;
				GameLogic.mySelectedItem=null;
				canClick=true;	
			}
			}
			
			//camera zoom lerp
			
			if(GameLogic.amZooming)
			{
				// Each frame moves the offset part of the way toward its target. Approximately
				// stops the easing once it is close.
				if(!Mathf.Approximately(mOffX,10f))mOffX=Mathf.Lerp(mOffX,10f,Time.deltaTime*10);
				if(!Mathf.Approximately(mOffY,64f))mOffY=Mathf.Lerp(mOffY,64f,Time.deltaTime*3);
			}
			else
			{
				if(!Mathf.Approximately(mOffX,5))mOffX=Mathf.Lerp(mOffX,5f,Time.deltaTime*10);
				if(!Mathf.Approximately(mOffY,26))mOffY=Mathf.Lerp(mOffY,26f,Time.deltaTime*7);
			}
			
			
			
			if(!GameLogic.myNewItem)
			{
				// Guarded by showCursor, so the markers are hidden once when placement ends rather
				// than every frame.
				if(!Screen.showCursor)
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;
					newradius.gameObject.active=false;
				}
			
				if(Input.GetMouseButtonDown(0) && canClick && GameLogic.guiHover==string.Empty)
				{
					GameLogic.mySelectedItem=GetSelection(Input.mousePosition.x, Input.mousePosition.y);
				}		
			}
				
			else if(GameLogic.myNewItem && newItemLogic._cost<=GameLogic.money) //all good go behind GUI
			{	
				// Each of these rectangles, in pixels from the bottom-left corner, hides the
				// markers and shows the cursor. With sel set, a pointer at (50,100) falls in this
				// first one.
				if(GameLogic.sel && Input.mousePosition.y<128 && Input.mousePosition.x<138 && Input.mousePosition.x>10)
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;
					newradius.gameObject.active=false;					
				}
				else if(GameLogic.sel && Input.mousePosition.y<105 && Input.mousePosition.x<405)
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;
					newradius.gameObject.active=false;					
				}
				else if(!GameLogic.sel && Input.mousePosition.y<25 && Input.mousePosition.x<25)
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;
					newradius.gameObject.active=false;					
				}
				
				else if(GameGUI.sel_fader>0 && !GameLogic.sel) 
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;
					newradius.gameObject.active=false;
				}
				
				else if(GameLogic.mini_options && Input.mousePosition.y<100 && Input.mousePosition.x>Screen.width-150)
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;	
					newradius.gameObject.active=false;
				}
				
				else if(!GameLogic.mini_options && Input.mousePosition.y<20 && Input.mousePosition.x>Screen.width-20)
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;	
					newradius.gameObject.active=false;
				}
				
				else 
				if(GameLogic.guiHover.Length>0) //all bad hide it and get behind a GUI
				{
					Screen.showCursor=true;
					selectionGood.gameObject.active=false;
					selectionBad.gameObject.active=false;	
					newradius.gameObject.active=false;
				}
				else
				{	transform.position=Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x+mOffX,  Input.mousePosition.y+mOffY, Camera.main.nearClipPlane));
					Screen.showCursor=false;
						if(	CanSpawn(Input.mousePosition.x, Input.mousePosition.y) 
							&& Input.GetMouseButtonUp(0)) 
						{
							SpawnNewTower(Input.mousePosition.x,Input.mousePosition.y);
						}
				}
			}
			else if(GameLogic.myNewItem && newItemLogic._cost>GameLogic.money)GameLogic.myNewItem=null;

			
			if(GameLogic.guiHover==string.Empty)canClick=true;			
		}
		
	}
	
	
	
	public bool CanSpawn (float x, float y) 
	{
		bool Good = true;
		bool ground = false;
		
		float groundOff=0.1f;
		
		// Drops the marker to a height of 0.1 and moves the bad marker and radius preview onto it.
		Vector3 groundPos=selectionGood.position;
		groundPos.y=groundOff;
		selectionGood.position=groundPos;
		selectionBad.position=newradius.position=selectionGood.position;
		// Placement is valid only if the 1.7-unit sphere touches at least one ground collider and
		// touches nothing else. Ground plus an enemy fails, and so does an empty result.
		Collider[]	hitColliders = Physics.OverlapSphere(selectionGood.position, 1.7f);
		if(hitColliders.Length>0)
		{
			for(int i=0;i<hitColliders.Length;i++)
			{
				if(hitColliders[i].transform.gameObject.tag=="ground")ground=true; 
				if(hitColliders[i].transform.gameObject.tag != "ground") Good = false;
			}
		}
		
		if(Good && ground != false)
		{
			selectionGood.gameObject.active=true;
			selectionBad.gameObject.active=false;
			newradius.gameObject.active=true;
			return true;
		}
		else 
		{
			selectionGood.gameObject.active=false;
			selectionBad.gameObject.active=true;
			newradius.gameObject.active=false;
			return false;
		}
	}
	    
	public bool CanTarget (float x, float y) 
	{
		bool Good = false;
		bool ground = false;
		
		float groundOff=0.1f;
		
		Vector3 groundPos=target_good.position;
		groundPos.y=groundOff;
		target_good.position=groundPos;
		target_bad.position=target_good.position;
		
		Collider[]	hitColliders = Physics.OverlapSphere(target_good.position, 1.7f);
		if(hitColliders.Length>0)
		{
			for(int i=0;i<hitColliders.Length;i++)
			{
				// A target counts only if an enemy or powerup lies within the selected tower's
				// _radius+1 of that tower. With _radius 10, distance 10.5 passes and 11.2 fails.
				if(hitColliders[i].transform.gameObject.tag=="ground")ground=true; // must have ground and one good target
				if((hitColliders[i].transform.gameObject.tag =="enemy" || hitColliders[i].transform.gameObject.tag=="powerup") )
				{
					// mySelectedItem must be set whenever an enemy or powerup lies in the sphere.
					TowerLogic itemLogic=(TowerLogic)GameLogic.mySelectedItem.gameObject.GetComponent("TowerLogic");
					if(Vector3.Distance(hitColliders[i].transform.position,GameLogic.mySelectedItem.position)<=itemLogic._radius+1)Good=true;
				}
			}
		}
		
		if(Good && ground != false)
		{
			target_good.gameObject.active=true;
			target_bad.gameObject.active=false;
			return true;
		}
		else 
		{
			target_good.gameObject.active=false;
			target_bad.gameObject.active=true;
			return false;
		}
	}
	
	public void SpawnNewTower (float x, float y) 
	{
		
		if(GameLogic.guiHover==string.Empty)
		{//make sure we can receive raycasts don't block with layout graphics
			RaycastHit hit;
		 	// Casts straight down from this object. The hit object's name must contain Ground for
		 	// a tower to be placed.
		 	if (Physics.Raycast (transform.position, Vector3.down, out hit))
		    {	
			    var groundHit=hit.transform.name.IndexOf("Ground");
			    if(groundHit>-1)
			    {
				    Transform newItem=(Transform)Instantiate(GameLogic.myNewItem, hit.point, Quaternion.identity);
				   	itemLogic=(TowerLogic)newItem.GetComponent("TowerLogic");
					// The price is charged, added to the stats and stored as the tower's _value.
					GameLogic.money=GameLogic.money-itemLogic._cost;
					GameLogic.spent=GameLogic.spent+itemLogic._cost;
					GameLogic.numTowers=GameLogic.numTowers+1;
					
					GameLogic.numTowersAll=GameLogic.numTowersAll+1;
					GameLogic.numTowersD=GameLogic.numTowersD+itemLogic._cost;
					
					itemLogic._value=itemLogic._cost;
					
					// Money 100 with cost 40 leaves 60, so placement continues. The next tower
					// leaves 20, which is less than 40, so placement stops.
					if(GameLogic.money<itemLogic._cost)GameLogic.myNewItem=null;
					itemLogic=null;
				}
			}
		}
	}
	
	public Transform GetSelection (float x, float y) 
	{
		Vector3 pos=new Vector3(x,y,0);
		Ray ray=Camera.main.ScreenPointToRay(pos);
		RaycastHit hit;
		
		Transform myTransform=null;
		
		if(Physics.Raycast(ray.origin, ray.direction, out hit))
		{
			// Hitting the current selection or a Ground object returns null, which clears the
			// selection.
			if(hit.transform!=GameLogic.mySelectedItem && hit.transform.name.IndexOf("Ground")==-1)myTransform=hit.transform;
		}
		else if(GameLogic.guiHover==string.Empty) myTransform=null;
		
		else myTransform=GameLogic.mySelectedItem;
		
		return myTransform;
	}
	
	public object GetTarget (float x, float y) 
	{
		// Starts at 999, so any enemy or powerup in the sphere is closer. The loop keeps the
		// nearest one.
		float obDist=999;
		Transform cTransform=null;
		
		Collider[]	hitObjects = Physics.OverlapSphere(target_good.position, 1.7f);
		if(hitObjects.Length>0)
		{
			for(int i=0;i<hitObjects.Length;i++)
			{
				if(hitObjects[i].transform.gameObject.tag =="enemy" || hitObjects[i].transform.gameObject.tag =="powerup")
				{
					float dist=Vector3.Distance(hitObjects[i].transform.position,target_good.position);
						if(dist<obDist)
						{
							cTransform=hitObjects[i].transform;
							obDist=dist;
						}
				}
			}
			
			if(cTransform)return cTransform;
		}
		// Returns a boxed false when nothing is found. The caller's as Transform cast turns this
		// into null.
		return false;
	}
	
}
