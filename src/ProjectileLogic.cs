/*
 * Moves a straight-flying shot. Each physics step resets its velocity to its facing at mySpeed and
 * pins its height at 0.6, and it is destroyed once myLifeSpan seconds have passed. Any collision
 * destroys it, and the struck object takes damage only if it carries EnemyLogic.
 */
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class ProjectileLogic : MonoBehaviour
{

	
	public Vector3 myTarget;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myLifeSpan = 3;
	float myLife = 0;
	

	public TowerLogic myOwner;
	


	public Transform myExplosion;

	public void Start () 
	{
		if(GameManager.gameDifficulty < 2) //Easy / Medium
		{   //Join towers and map elements into a single GameObject[]
			GameObject[] obstacles = GameObject.FindGameObjectsWithTag("tower").Concat(GameObject.FindGameObjectsWithTag("map_element")).ToArray();
			
			for(int i=0; i < obstacles.Length; i++)
			{
				if(obstacles[i].collider)
				Physics.IgnoreCollision(obstacles[i].collider, collider);
			}	
		}
	}
	
	public void FixedUpdate ()
	{	if(myLife < myLifeSpan)
		{
			rigidbody.velocity = transform.forward * mySpeed;
			Vector3 position = rigidbody.position;
			position.y = 0.6f;
			rigidbody.position = position;
			
			myLife+= Time.deltaTime;
		}
		else
			Destroy( gameObject );
	}
	
	
	public void OnCollisionEnter(Collision collision)
	{	
		// The explosion spawns only when the visual effects option is off.
		if(myExplosion && !GameManager.opt_visualfx)
			Instantiate( myExplosion, transform.position, Quaternion.identity );
		EnemyLogic Enemy = ((EnemyLogic)collision.gameObject.GetComponent("EnemyLogic"));
		// Damage is credited to the owning tower only while it still exists; otherwise a null
		// owner is passed.
		if(Enemy && myOwner)
			Enemy.StartCoroutine( Enemy.ApplyDamage( (int) myDamage , myOwner) );
		else if (Enemy)
			Enemy.StartCoroutine( Enemy.ApplyDamage((int) myDamage , null) );
		
		Destroy ( gameObject );
	}

}
