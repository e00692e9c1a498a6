/*
 * An enemy projectile that flies straight forward at mySpeed, destroys itself after myLifeSpan
 * seconds, and on hitting a tower turns on impactLight, deals damage and destroys itself.
 */
using UnityEngine;

[System.Serializable]
public class ProjectileLogicEnemy : MonoBehaviour
{
	public Vector3 myTarget;
	public float mySpeed = 10.0f;
	public float myDamage = 0.0f;
	public float myLifeSpan = 3.0f;
	
	private float myLife = 0.0f;
	
	public GameObject impactLight;
	
	
	public void Update() //where the moving magic happens
	{
		if(myLife < myLifeSpan)
		{
		transform.Translate(Vector3.forward * Time.deltaTime * mySpeed);
		myLife += Time.deltaTime;
		}
		else
		Destroy(gameObject);
	}
	
	public void OnCollisionEnter(Collision collision) //when the projectile hits a tower
	{
		if(collision.gameObject.tag == "tower")
		{
			if(impactLight)
				impactLight.active = true;
				
			TowerLogic tg = (TowerLogic)collision.gameObject.GetComponent("TowerLogic");
			// The cast truncates, so a myDamage of 2.9 deals 2.
			if(tg) tg.ApplyDamage((int)myDamage);
			
			Destroy(gameObject);
		}
	}
}
