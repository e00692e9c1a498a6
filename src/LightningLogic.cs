using System;
using UnityEngine;

[System.Serializable]
public class LightningLogic : MonoBehaviour
{

	public Transform myTarget;
	public Vector3 myShootFrom;
	public float mySpeed = 10;
	public float myDamage = 0;
	public float myRadius = 0;
	public float myLifeSpan = 3;
	float myLife = 0;
	

	public TowerLogic myOwner;

	public LineRenderer lr;
	public float myDistance = 0;
	public Transform lightEnd;
	EnemyLogic enemy;
	
	public AudioClip myAudio;
	
	public float arcLength = 2f;
	public float arcVariation = 2f;
	
	public float inaccuracy = 1f;
	
	private bool oktoshoot = true;
	private RaycastHit hit;


	public void Awake(){
		myShootFrom = transform.position;
	}
	
	public void Start () 
	{
		if(myTarget && myOwner)
		{
			//Check if we have a clear shot to the target
			if (GameManager.gameDifficulty == 2) {
				Vector3 targetHeight = myTarget.position; 
				//Height for hit detection
				targetHeight.y += 2f;
				
				if( Physics.Linecast( this.myShootFrom, targetHeight ,out hit ) && hit.transform.root != myTarget.transform){
				//We hit an obstacle other than the enemy. Don't shoot.
				oktoshoot = false;
				myTarget = null;
			}
		}
		
			lr.SetVertexCount(2); //Specify which amount of lights we will need
			lightEnd.position = myShootFrom;
			
			if(myTarget)
				enemy = (EnemyLogic) myTarget.gameObject.GetComponent("EnemyLogic"); //Referencia de Script
	
		}
	}
	
	public void FixedUpdate(){
		
		
		if(myTarget && myOwner)
		{	//Check if we have a clear shot to the target
			//continuous check. If true, it will never allow to change target if once seen an obstacle...
			if (GameManager.gameDifficulty == 2) {
				Vector3 targetHeight = myTarget.position; 
				targetHeight.y += 2f;
			
			if(Physics.Linecast( this.myShootFrom, targetHeight ,out hit ) && hit.transform.root != myTarget.transform){
				//We hit an obstacle other than the enemy. Don't shoot.
				oktoshoot = false;
			}
			}
			
			myDistance = Vector3.Distance(myShootFrom, myTarget.position);
			
			if(myLife < myLifeSpan && myDistance < myRadius && enemy && myOwner && oktoshoot) {
				if(myAudio && !myOwner.gameObject.audio.isPlaying && GameManager.instance.can_sfx()){
					myOwner.gameObject.audio.clip = myAudio;
					myOwner.gameObject.audio.Play();
				}
				
				Vector3 lastPoint = myShootFrom;
				int pos = 1;
				
				//Define the first point - It's allways the beam source
				lr.SetPosition(0, myShootFrom);
				
				//Definition of all intermediate points of the light beam
				while( Vector3.Distance(myTarget.transform.position, lastPoint) > 2f)
				{
					lr.SetVertexCount( pos + 1);
					
					Vector3 nextPoint = myTarget.transform.position - lastPoint;
					nextPoint.Normalize();
					nextPoint = Randomize(nextPoint, inaccuracy );
					nextPoint *= UnityEngine.Random.Range(arcLength*arcVariation, arcLength);
					nextPoint += lastPoint;
					
					lr.SetPosition(pos, nextPoint);
					pos += 1;
					lastPoint = nextPoint;
				}
				
				lightEnd.position = lastPoint;
				
				enemy.StartCoroutine( enemy.ApplyDamage ( (int) Mathf.Clamp(myDamage/20, 1, 1000) , myOwner ) );
				myLife += Time.deltaTime;
			}
			else 
			{
				if(myOwner)
					myOwner.gameObject.audio.Stop();
					Destroy ( gameObject );
			}
		}
		else 
		{	//Delete lightning if the target doesn't exist anymore or if the owner died and some reason
			if(myOwner)
				myOwner.gameObject.audio.Stop();
			Destroy ( gameObject );	
		}
	}
	
	
	public Vector3 Randomize(Vector3 v3, float spread)
	{
		v3 += (new Vector3(UnityEngine.Random.Range(-.5f, .5f), UnityEngine.Random.Range(-.5f, .5f), UnityEngine.Random.Range(-.5f, .5f)) * spread);
		v3.Normalize();
		return v3;
	}
}
