/*
 * Grows an object's x and y scale until x passes 3, then destroys the object. A particle trail is
 * switched on at start and off just before the object is destroyed.
 */
using UnityEngine;

[System.Serializable]
public class Counter : MonoBehaviour 
{
	public ParticleEmitter myTrail;
	private Transform board;
	public void Start ()  
	{
		// Needs a scene object named lookat, which the object faces before its rotation is
		// replaced below.
		board=GameObject.Find("lookat").transform;
  		
  		Vector3 pos=transform.position;
  		pos.z=1;
  		transform.position=pos;
  		transform.LookAt(board, Vector3.up);
  		Quaternion rot=Quaternion.Euler(90f,0f,0f);
  		transform.localRotation=rot;
  		rot=transform.localRotation;
  		rot.y=0f;
  		transform.localRotation=rot;
  		rot=transform.localRotation;
  		rot.z=0f;
  		transform.localRotation=rot;
  		myTrail.emit=true;
	}
	
	
	public void FixedUpdate () 
	{
		Vector3 scale=transform.localScale;
		// Adds 2 units per second on each axis, so a scale of 1 reaches the limit of 3 after about
		// one second.
		scale.x=transform.localScale.x+Time.deltaTime*2;
		transform.localScale=scale;
		scale=transform.localScale;
		scale.y=transform.localScale.y+Time.deltaTime*2;
		transform.localScale=scale;
		
		if(transform.localScale.x>3)
		{
			// Detaching first means Destroy does not remove the children with this object.
			transform.DetachChildren();
			myTrail.emit=false;
			Destroy(gameObject);
		}
		
	}
}
