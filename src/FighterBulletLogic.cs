/*
 * Moves a projectile straight along its facing at a fixed speed until its lifetime runs out or it
 * hits something. On a hit it spawns the optional explosion, starts a damage coroutine on any
 * EnemyLogic it struck, and then removes itself.
 */
using System;
using UnityEngine;
using UnityScript;
using UnityScript.Lang;

[Serializable]
public class FighterBulletLogic : MonoBehaviour
{
	public Vector3 myTarget;

	public float mySpeed = 10f;

	public int myDamage = 100;

	public float myLifeSpan = 3f;

	private float myLife = 0f;

	public Transform myExplosion;

	public void FixedUpdate()
	{
		// Velocity is reset every physics step, so the bullet keeps flying along
		// transform.forward. myLife adds up seconds, so with myLifeSpan 3 the bullet is destroyed
		// on the first step after about 3 seconds.
		if (myLife < myLifeSpan)
		{
			rigidbody.velocity = transform.forward * mySpeed;
			myLife += Time.deltaTime;
		}
		else
		{
			UnityEngine.Object.Destroy(gameObject);
		}
	}

	public void OnCollisionEnter(Collision collision)
	{
		if (myExplosion)
		{
			UnityEngine.Object.Instantiate(myExplosion, transform.position, Quaternion.identity);
		}
		EnemyLogic enemyLogic = (EnemyLogic)collision.gameObject.GetComponent("EnemyLogic");
		if (enemyLogic)
		{
			// The coroutine is started on the enemy's own component, so it keeps running after
			// this bullet is destroyed on the next line.
			enemyLogic.StartCoroutine_Auto(enemyLogic.ApplyDamageFromFighter(myDamage));
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	public void Main()
	{
	}
}
