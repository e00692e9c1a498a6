/*
 * Drives a homing missile. Start launches it along its facing at mySpeed and, on easy or medium
 * difficulty, lets it pass through towers and map elements. Each physics step FixedUpdate turns it
 * toward myTarget, or toward the nearest enemy found by obtainNewTarget, and pins its height. A
 * collision or the end of myLifeSpan spawns myExplosion and starts waitForParticles, which strips
 * physics and hides the body until the exhaust dies out. Only an enemy collision applies damage.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MissileLogic : MonoBehaviour
{

	public Transform myTarget;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myLifeSpan = 3;
	float myLife = 0;
	public float myRadius = 0;
	public LayerMask myLayerMask;
	
	public TowerLogic myOwner;

	public Transform myExplosion;

	private Vector3 targetVector;
	private float targetX;
	private float targetZ;
	
	public ParticleEmitter myExhaust;

	public void Start () 
	{	
		// Exhaust is turned off only when the visual effects option is set and the frame rate is
		// below the threshold.
		if(GameManager.opt_visualfx && GameManager.instance.fps < GameManager.fps_threshold)
			myExhaust.emit = false;
		else 
			myExhaust.emit = true;
		
		rigidbody.velocity = transform.forward * mySpeed;
		if(GameManager.gameDifficulty < 2) //Easy / Medium
		{
			GameObject[] obstacles = GameObject.FindGameObjectsWithTag("tower").Concat(GameObject.FindGameObjectsWithTag("map_element")).ToArray();
			
			for(int i=0; i < obstacles.Length; i++)
			{
				if(obstacles[i].collider)
				Physics.IgnoreCollision(obstacles[i].collider, collider);
			}	
		}
	}
	
	public void FixedUpdate ()
	{	
		// waitForParticles destroys the rigidbody, so this check halts steering once the missile
		// has exploded.
		if(rigidbody)
		{
			
			if(myLife < myLifeSpan)
			{	
				if(myTarget)
				{
					Quaternion lookdir = Quaternion.LookRotation(myTarget.position-transform.position);
					
					// Blend factor is deltaTime × mySpeed × 0.25; at a 0.02 s step and speed 10
					// that is 0.05, so the missile covers 5% of the remaining turn per step.
					transform.rotation = Quaternion.Lerp( transform.rotation, lookdir,  Time.deltaTime * mySpeed * 0.25f );
				}
				else if(!obtainNewTarget())
				{
					//trata de chocar con algo si no consigue blanco
					Quaternion lookdir = Quaternion.LookRotation(transform.forward);
					// Looking along its own forward keeps the current heading, so the missile
					// flies straight until it hits something.
					transform.rotation = Quaternion.Lerp( transform.rotation, lookdir,  Time.deltaTime * mySpeed * 0.25f );
				}
				
				rigidbody.velocity = transform.forward * mySpeed;
				
				Vector3 position = rigidbody.position;
				position.y = 0.8f;
				rigidbody.position = position;
				
				myLife+= Time.deltaTime;
			}
			else
			{
				// Under the low-fps effects condition the explosion and particle wait are skipped
				// entirely.
				if(GameManager.opt_visualfx && GameManager.instance.fps < GameManager.fps_threshold)
				{
					Destroy( gameObject );
					return;
				}
				
				Instantiate( myExplosion, transform.position, Quaternion.identity );
				myExhaust.emit = false;
				StartCoroutine( waitForParticles() ); //Espera a las particulas
				enabled = false;
			}
		}
	}
	
	
	public void OnCollisionEnter(Collision collision)
	{	
		if(collision.gameObject.tag == "enemy")
		{
			Instantiate( myExplosion, collision.transform.position, Quaternion.identity );
			EnemyLogic Enemy = ((EnemyLogic)collision.gameObject.GetComponent("EnemyLogic"));
			if(Enemy && myOwner)
				Enemy.StartCoroutine( Enemy.ApplyDamage( (int) myDamage , myOwner) );
			else if (Enemy)
				Enemy.StartCoroutine( Enemy.ApplyDamage((int) myDamage , null) );
			
			myExhaust.emit = false;
			StartCoroutine( waitForParticles() ); //Espera a las particulas	
		}
		else
		{
			Instantiate( myExplosion, transform.position, Quaternion.identity );
			myExhaust.emit = false;
			StartCoroutine( waitForParticles() ); //Espera a las particulas
		}
	}
	
	//Elige nuevo objetivo, necesario si sigue teniendo vida, no ha chocado y no tiene target
	public bool obtainNewTarget(){ 
		
		// Starts high so any enemy inside myRadius beats it; the strict comparison keeps the first
		// of several equally distant enemies.
		float dst_min = 9999;
		Transform target_tmp = null;
	
		Collider[] hit = Physics.OverlapSphere(transform.position, myRadius, myLayerMask.value);
		
		foreach (Collider hitOne in hit) { //Para cada objeto en hit
			if(hitOne.transform.tag == "enemy"){ //Si el objeto es un enemigo
				float dst = Vector3.Distance(hitOne.transform.position, transform.position);
				if(dst < dst_min){ //Si el objeto es mas cercano que el enemigo actual
					dst_min = dst; //Guarda las dos referencias nuevas
					target_tmp = hitOne.transform;
				}
			}
		}
		if(target_tmp){
			myTarget = target_tmp; //Sets the new target, the closer
			return true;
		}
		else
			return false;
	}
	
	public IEnumerator waitForParticles()
	{
		Destroy( collider );
		
		Destroy(rigidbody);
		
		renderer.enabled = false;
		
		// Yields one frame at a time until the exhaust has no live particles; a missing emitter
		// ends the wait at once.
		while (myExhaust && myExhaust.particleCount > 0)
			yield return 0;
		
		Destroy ( gameObject );
		
		
		yield return 1;
	}
}
