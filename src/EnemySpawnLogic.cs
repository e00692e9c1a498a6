using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemySpawnLogic : MonoBehaviour {
	public GameLogic GameLogic;
	public GameObject enemyFollow;
	public GameObject spawnZap;
	private GameObject itemToSpawn;
	private int enemyWave = 0;
	private Quaternion lookdir;
	private int enemyCounter =10;
	private int waveNum =0;
	private float armourMultiply =0;
	private float nextEnemyCounter =0;
	private float nextEnemyTime =0;
	private int mySpawnNumber =0;
	
	public void Start () {
		GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			spawnZap.active = false;
		enemyCounter = GameLogic.enemyCounter+1;
		waveNum = GameLogic.waveNum;
		armourMultiply =GameLogic.enemyArmourMultiplier;
		nextEnemyCounter =GameLogic.nextEnemyCounter;
		nextEnemyTime = GameLogic.nextEnemyTime;
		mySpawnNumber = GameLogic.numEnemySpawners;
		// this is just to make them spawn in the right facing direction
		if(GameLogic.wayPoints.Count >1) {
			Vector3 p1 = (Vector3)GameLogic.wayPoints[0];
			Vector3 p2 = (Vector3)GameLogic.wayPoints[1];
			lookdir = Quaternion.LookRotation(p2-p1);
		} else {
			lookdir=Quaternion.identity;
		}
	}

	public void FixedUpdate () {
		if(GameLogic.gameOver==false) { // if the game is over stop these fuctions
			if(enemyCounter >0) { // make sure we have more enemys to make
				nextEnemyCounter -= Time.deltaTime;
				if(nextEnemyCounter < 0) {
					nextEnemyCounter = nextEnemyTime;
					StartCoroutine(SpawnEnemy());
					enemyCounter--;
					if(transform.name == "Spawn_"+GameLogic.waveNum) GameLogic.enemyNumCountdown = enemyCounter;
				}
			} else {
				GameLogic.numEnemySpawners--;
				Destroy(gameObject);
				enabled = false;
			}
		} else {
			if(!GameManager.wanttoquit)  Destroy(gameObject);
		}
	}

	public IEnumerator SpawnEnemy (){
		// select a random one to spawn
		int randomSleter =Random.Range(0,75);
		randomSleter = randomSleter+waveNum;
		if(randomSleter > 150) itemToSpawn = GameLogic.enemyObjects[4];
		else if(randomSleter > 100) itemToSpawn = GameLogic.enemyObjects[3];
		else if(randomSleter > 75) itemToSpawn = GameLogic.enemyObjects[2];
		else if(randomSleter >  50) itemToSpawn = GameLogic.enemyObjects[1];
		else itemToSpawn = GameLogic.enemyObjects[0];

		// spawn an invisilbe enemy first, that will follow the path
		GameObject newEnemyFollow = (GameObject)Instantiate(enemyFollow, transform.position, Quaternion.identity);
		newEnemyFollow.transform.name = "EnemyFollow";
		EnemyMoveLogic emove = (EnemyMoveLogic)newEnemyFollow.GetComponent("EnemyMoveLogic");
		if(waveNum < 251) emove.mySpeed += 0.05f*waveNum; else emove.mySpeed += 0.05f*250; 
		// wait a while before spawning
		yield return new WaitForSeconds(1);
		// show a zapping energy
		spawnZap.active = true;
		if(GameManager.instance.can_sfx())audio.Play();
		// wait a while more then display the new prefab to the correct position
		yield return new WaitForSeconds(0.2f);
		GameObject newObj = (GameObject)Instantiate(itemToSpawn, transform.position, lookdir);
		newObj.transform.name  =itemToSpawn.name+"-"+GameLogic.enemyNum;
		EnemyLogic elogic = (EnemyLogic)newObj.GetComponent("EnemyLogic");
		elogic.target = newEnemyFollow.transform; // assign follower to the new enemy
		emove.myFollower = newObj.transform;
		elogic.myHealthMultiplier = armourMultiply;
		elogic._myValue = waveNum;
		spawnZap.active=false;
	}

} // end of class
