/*
 * Guides an enemy missile toward towers until its lifespan ends. Start launches it along its
 * facing at mySpeed and turns off collisions with map_element objects. Each FixedUpdate turns it
 * toward myTarget, or asks obtainNewTarget for the nearest tower, then pins its height. A tower
 * hit deals damage, and a ground or road hit or lifespan expiry spawns myExplosion (on expiry only
 * with visual effects on). Each of these endings runs waitForParticles.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissileLogicEnemy : MonoBehaviour
{
	public Transform myTarget;
	public float mySpeed = 10.0f;
	public float myDamage = 0.0f;
	public float myLifeSpan = 3.0f;
	private float myLife = 0.0f; 
	public float myRadius = 0.0f;
	public LayerMask myLayerMask;
	public Transform myExplosion;
	private Vector3 targetVector;
	private float targetX;
	private float targetZ;
	public ParticleEmitter myExhaust;
	
	public void Start()
	{
		if(GameManager.opt_visualfx)
			myExhaust.emit = true;
		else
			myExhaust.emit = false;
		rigidbody.velocity = transform.forward * mySpeed;
		// Map elements without a collider are skipped; the others can never collide with this
		// missile.
		GameObject[] objects = GameObject.FindGameObjectsWithTag("map_element");
		foreach(GameObject obj in objects)
		{
			if(obj.collider)
			Physics.IgnoreCollision(obj.collider, collider);
		}
	}
	
	public void FixedUpdate()
	{
		if(rigidbody)
			if(myLife < myLifeSpan)
			{	
				Vector3 _direction;
				Quaternion _rotation = default(Quaternion);
				
				if(myTarget)
				{
					_direction = myTarget.position - transform.position;
				_rotation = Quaternion.LookRotation(_direction);
				}
				
				else
				if(!obtainNewTarget())
				_rotation = Quaternion.LookRotation(transform.forward);
				
					// The turn factor is a quarter of mySpeed per second, so with speed 10 and a
					// 0.02 s step it is 0.05.
					transform.rotation = Quaternion.Lerp(transform.rotation,  _rotation, Time.deltaTime * mySpeed * 0.25f);
				
				rigidbody.velocity = transform.forward * mySpeed;
				Vector3 position = rigidbody.position;
				position.y = 0.8f;
				rigidbody.position = position;
				myLife += Time.deltaTime;
			}
			
			else
			{
				if(GameManager.opt_visualfx)
					Instantiate(myExplosion, transform.position, Quaternion.identity);
				myExhaust.emit = false;
				StartCoroutine(waitForParticles());
				// Disabling stops later steps from re-entering this branch and starting more
				// coroutines.
				enabled = false;
			}
	}
	
	public void OnCollisionEnter(Collision collision)
	{
		if(collision.gameObject.tag == "tower")
		{
			TowerLogic tg = (TowerLogic)collision.gameObject.GetComponent("TowerLogic");
			if(tg) tg.ApplyDamage((int)myDamage);
				myExhaust.emit = false;
		StartCoroutine(waitForParticles());
		}
		else
		if(collision.gameObject.tag == "ground" || collision.gameObject.tag == "road")
		{
			Instantiate(myExplosion, transform.position, Quaternion.identity);
				myExhaust.emit = false;
				StartCoroutine(waitForParticles());
		}
	}
	
	/// <summary>
	/// Scans colliders within myRadius and stores the nearest tower-tagged one in myTarget; it
	/// returns false, leaving myTarget as it was, if none is found.
	/// </summary>
	public bool obtainNewTarget()
	{
		float nearestDist = 9999f;
		Transform closestTarget = null;
		
		Collider[] cols = Physics.OverlapSphere (transform.position, myRadius);
        
        foreach(Collider col in cols)
        {
        	if(col.transform.tag == "tower")
        {
        		float currDist = Vector3.Distance(col.transform.position, transform.position);
        		
        		if(currDist < nearestDist)
        		{
        			nearestDist = currDist;
        			closestTarget = col.transform;
        		}
        }
        }
        
        if(closestTarget)
        {
        	myTarget = closestTarget; return true;
        }
        
        return false;
		
	}
	
	/// <summary>
	/// Collider and rigidbody are removed first, so no more collisions arrive and FixedUpdate's
	/// rigidbody check fails; it then waits frame by frame for the exhaust to empty.
	/// </summary>
	public IEnumerator waitForParticles()
			{
				Destroy(collider);
				Destroy(rigidbody);
				renderer.enabled = false;
				
				if(myExhaust)
				{
				while(myExhaust.particleCount > 0)
				{
				yield return null;
				}
				}
				Destroy(gameObject);
			}
}
