/*
 * Drives one enemy vehicle that trails an invisible path follower carrying EnemyMoveLogic,
 * assigned to target by the spawner after instantiation. Start waits until target is set, then
 * scales health and copies speed from the follower. Each FixedUpdate steers and drives toward that
 * follower, and a turret or the Mech fires at the nearest collider in targetMask within _radius,
 * timed by canShoot. ApplyDamage and ApplyDamageFromFighter lower health; on death they pay money,
 * spawn a "$" label and call addScore, which updates score, kill count and rank on the shared
 * GameLogic. OnGUI draws a faded health bar once the enemy is hurt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class EnemyLogic : MonoBehaviour {
	public string _name = string.Empty;
	public string _desc = string.Empty;
	public int _radius = 8;
	public float _rate = 3.0f;
	public int enemyNum = 0;
	public int _myValue = 0;
	public GameLogic GameLogic;
	public int myStartHealth =15;
	public int myHealth = 15;
	public Transform target;
	public Transform myParticleTrail;
	public Transform myExplosion;
	public AudioClip myExplosionSound;
	public float myHealthMultiplier = 0;
	public Transform myTurret;
	public Transform myTarget;
	public Transform myShootFrom;
	public Transform myProjectile;
	public Transform mzBlast;
	public LayerMask targetMask = -1;
	/// <summary>
	/// Set on the first lethal hit so later hits in the same or following frames cannot pay out
	/// money or score again.
	/// </summary>
	private bool iamDead =false;
	public float mySpeed;
	/// <summary>
	/// Seconds accumulated by canShoot; it only advances while canShoot is being called.
	/// </summary>
	private float shootCounter = 0;
	private Vector3 myScreenPos;
	public GameObject mySelection;
	public Texture2D[] myHealthImages;
	public int myHealthValue=0;
	private float myHealthAlpha=0;
	private int col_num =0;
	private bool col_ignore = false;
	private EnemyMoveLogic myMoveLogic;
	public int myCurrentWP=0;
	public int myNextWP=1;
	public float myDist=0;
	private float timeOffset =0;
	private int killWPnum =6;
	public Transform myMoney;
	private Vector3 lookatgroup;
	public voiceOvers gameVO;

	IEnumerator Start() {
		// Without a "_GameLogic" object none of the setup runs.
		if(GameObject.Find("_GameLogic")) {
			GameLogic = (GameLogic)GameObject.Find("_GameLogic").GetComponent("GameLogic");
			gameVO =  (voiceOvers)GameObject.Find("_VoiceOver").GetComponent("voiceOvers");
			// The spawner assigns target only after Instantiate returns, so this polls once per
			// frame until it is set.
			while(!target) { yield return null; }
			myMoveLogic = (EnemyMoveLogic)target.GetComponent("EnemyMoveLogic");
			// Truncates toward zero: 15 health with multiplier 1.5 gives 22.
			myHealth = (int)(myHealth *  myHealthMultiplier);
			myStartHealth =  myHealth;
			// 95% of the follower's speed keeps this body slightly behind it.
			mySpeed = myMoveLogic.mySpeed*0.95f;
			myCurrentWP = myMoveLogic.currentWP;
			transform.LookAt(target);
			myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
			// Index into myHealthImages: full health gives Round(10) - 1 = 9.
			myHealthValue = (int)(Mathf.Round((float)myHealth/(float)myStartHealth * 10)-1);
			mySelection.SetActive(false);
		}
	}
       
 	void OnGUI() {
		if(!GameManager.wanttoquit) {
			if(myHealth < myStartHealth) {
				GUI.depth = -4;
				Color tmpCol = GUI.color;
				tmpCol.a = myHealthAlpha;
				GUI.color = tmpCol;
				// A 16 by 4 bar centred on the enemy; y is flipped because WorldToScreenPoint
				// measures from the bottom while GUI measures from the top.
				Rect myRect = new Rect(myScreenPos.x-8, Screen.height-myScreenPos.y-4, 16, 4); 
				GUI.DrawTexture(myRect, myHealthImages[myHealthValue]);
			}
		}
	}

	void FixedUpdate ()	{
		if(GameLogic.gameOver==false) { // dont do anything if the game is over :)
			if(myHealth > 0) { // if health above 0
				// select this enemy for game display
				if(transform ==GameLogic.mySelectedItem) mySelection.SetActive(true);
				else  mySelection.SetActive(false);

				if(myHealth < myStartHealth) {
					// Bar grows more opaque as health falls: index 9 gives 0.3, index 4 gives 0.8.
					myHealthAlpha =(10-(float)myHealthValue)*0.1f+0.2f;
					myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
				}

				// its a tank that follows using spline script
				if(target) {
					Transform newProj = null;
					if(myTurret) {
						if(activeTarget()) {
							Vector3 relativePos = myTarget.position - myTurret.transform.position;
							Quaternion lookdir = Quaternion.LookRotation(relativePos);
							// Lerp with deltaTime * 4 turns the turret gradually toward its
							// target.
							myTurret.transform.rotation = Quaternion.Lerp(myTurret.transform.rotation, lookdir, Time.deltaTime*4);
							if(canShoot()) {
								newProj = (Transform)Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
								newProj.name = "Enemy Projectile";
								// Keeps the new shell from colliding with the enemy that fired it.
								Physics.IgnoreCollision(newProj.collider, collider);
								if(mzBlast) Instantiate(mzBlast, myShootFrom.position, myTurret.transform.rotation);
							}
						}
					} else {// its not a tank
						// Without a turret, only this enemy type fires.
						if(_name == "Enemy Mech") {
							if(activeTarget()) {
								if(canShoot()) {
									newProj = (Transform)Instantiate(myProjectile, myShootFrom.position, myShootFrom.rotation);
									// Only a projectile prefab with this name gets its homing
									// target set.
									if(myProjectile.transform.name == "missileEnemy") {
										MissileLogicEnemy myMissile = (MissileLogicEnemy)newProj.GetComponent("MissileLogicEnemy");
										myMissile.myTarget = myTarget;
										newProj.name = "Enemy Missle";
										Physics.IgnoreCollision(newProj.collider, collider);
									}
									if(mzBlast) Instantiate(mzBlast, myShootFrom.position, myShootFrom.rotation);
								}
							}	
						}
					}

					// how to look at and move to target
					float newspeed  = mySpeed; 

					// Speed bands by distance to the follower: under 1.5 gives 10%, under 2.5
					// gives 30%, over 5 gives 110%, otherwise full speed; beyond 20 the follower
					// is dropped, and the next step explodes this enemy.
					myDist = Vector3.Distance(transform.position, target.position);
					if (myDist < 1.5) newspeed = mySpeed*0.1f;
					else if (myDist < 2.5) newspeed = mySpeed*0.3f;
					else if(myDist > 20) target = null;
					else if (myDist > 5) newspeed = mySpeed*1.1f;

					if(target) {
						Vector3 relativePos = target.position - transform.position;
						Quaternion lookdir = Quaternion.LookRotation(relativePos);
						transform.rotation = Quaternion.Lerp(transform.rotation, lookdir, Time.deltaTime*newspeed);
					}
					// Clears the x component of the rotation quaternion before velocity is taken
					// from transform.forward.
					Quaternion flatRot = transform.rotation;
					flatRot.x = 0;
					transform.rotation = flatRot;
					rigidbody.velocity = (transform.forward) * (newspeed);
					// Pins the body at height 0.1.
					Vector3 groundPos = rigidbody.position;
					groundPos.y = 0.1f;
					rigidbody.position = groundPos;
				} else {
					// Reached when the follower is gone or was dropped for distance.
					Instantiate(myExplosion, transform.position, Quaternion.identity);
					Destroy(gameObject);
				}
			}
		} else { // game over do this:
			if(!GameManager.wanttoquit) {
				Instantiate(myExplosion, transform.position, Quaternion.identity);
				// Also removes the follower so it does not keep moving along the path.
				if(target) myMoveLogic.KillMe();
				Destroy(gameObject);
			}
		}
	} // end game over

	/// <summary>
	/// Must be run with StartCoroutine. addScore runs before the yield, and the object is destroyed
	/// when the coroutine resumes.
	/// </summary>
	public IEnumerator ApplyDamage(int damage, TowerLogic from) {
		if(!iamDead) {
			myHealth -= damage;
			if(myHealth <= 0) {
				myHealth = 0;
				iamDead = true;
				Instantiate(myExplosion, transform.position, Quaternion.identity);
				GameLogic.money += _myValue;
				sendMonies(_myValue);
				// Credits the killing tower, when one is given.
				if(from) from._kills ++; 
				yield return addScore(_name);
				Destroy(gameObject);
			} else {
				myHealthValue = (int)(Mathf.Round((float)myHealth/(float)myStartHealth * 10)-1);
				// Low ratios can round to -1: 1 health of 30 gives Round(0.33) - 1 = -1, clamped
				// here to 0.
				if(myHealthValue < 1) myHealthValue = 0;
			}
		}
	}

	/// <summary>
	/// Same as ApplyDamage, but with no tower to credit.
	/// </summary>
	public IEnumerator ApplyDamageFromFighter(int damage) {
		if(!iamDead) {
			myHealth -= damage;
			if(myHealth <= 0) {
				myHealth = 0;
				iamDead = true;
				Instantiate(myExplosion, transform.position, Quaternion.identity);
				GameLogic.money += _myValue;
				sendMonies(_myValue);
				yield return addScore(_name);
				Destroy(gameObject);
			} else {
				myHealthValue = (int)(Mathf.Round((float)myHealth/(float)myStartHealth * 10)-1);
				if(myHealthValue < 1) myHealthValue = 0;
			}
		}

	}

	// ADD THE KILL TO THE SCORE BOX
	bool addScore(string nm) {
		// Names not listed score 0 yet still count as a kill. Difficulty 1 doubles and 2
		// quadruples, so a Tank at difficulty 2 gives 120.
		int scoreToAdd = 0;
		// work out how much score to add
		if(nm =="Enemy Scout" || nm =="Enemy Truck") scoreToAdd = 10;
		else if(nm =="Enemy APC") scoreToAdd = 20;
		else if(nm =="Enemy Tank")  scoreToAdd = 30;
		else if(nm =="Enemy Mech") scoreToAdd = 40;

		// double for wach increase in difficulty factor
		if(GameManager.gameDifficulty ==1) scoreToAdd = scoreToAdd*2;
		else if(GameManager.gameDifficulty == 2) scoreToAdd = scoreToAdd*4;

		// add the score onto the total
		GameLogic.score = GameLogic.score + scoreToAdd;

		// add kills to the enemy counter
		GameLogic.enemiesDestroyed ++;

		// change stage if required
		switch(GameLogic.enemiesDestroyed) {
			// The counter rises by one per kill, so each of these nine thresholds raises rank
			// exactly once.
			case 100:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 200:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 300:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 500:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 1000:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 1500:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 2000:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 3000:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
			case 4000:
				GameLogic.myRank ++;
				GameLogic.doStageDisplay();
				break;
		}


		return true;
	}
         
	/// <summary>
	/// Spawns a text label showing the reward, e.g. "$12".
	/// </summary>
	void sendMonies(int val) {
		Transform newMoney = (Transform)Instantiate(myMoney, transform.position, Quaternion.identity);
		TextMesh mesh = (TextMesh)newMoney.gameObject.GetComponent(typeof(TextMesh));
		mesh.text = "$"+val;
	}
	

	// shoot timer
	public bool canShoot() {
		// Returns true once every _rate seconds of calls; the call that returns true adds no time
		// before resetting.
		if (shootCounter < _rate) {
			shootCounter += Time.deltaTime;
			return false;
		} else {
			shootCounter = 0;
			return true;
		}

	}

	// check if our target is still near
	public bool activeTarget() {
		// A held target is kept while within _radius, measured from the turret when there is one;
		// once out of range it is cleared and false is returned, so the search runs on the next
		// call.
		if(myTarget) { // se if have a target
			if(myTurret) { // its a turret
				if(Vector3.Distance(myTarget.position, myTurret.transform.position) < _radius) return true;
				else {
					myTarget = null;
					return false;
				}
			} else { // its not a turret
				if(Vector3.Distance(myTarget.position, transform.position) < _radius) return true;
				else {
					myTarget = null;
					return false;
				}
			}

		} else { // no target, so need a new one
			float tmpDist = 9999;
			Transform nextTarget = null;
			// Always measured from the body; the nearest hit wins, and 9999 exceeds any distance
			// inside the sphere.
			Collider[] enemy = Physics.OverlapSphere (transform.position, _radius, targetMask.value); 
			foreach(Collider col in enemy)     { 
				float newDist = Vector3.Distance(col.transform.position, transform.position);
				if(newDist < tmpDist) {
					tmpDist = newDist;
					nextTarget = col.transform;
					}
			}
			if(nextTarget) {
				myTarget = nextTarget;
				return true;
			} else return false;
		}
	}

	void OnTriggerEnter(Collider other) {
		// Reaching an object whose name contains "CPU" counts as a success for the enemy, with no
		// money or score; voice line "danger" plays below 10 successes, "gameover" from then on.
		if(other.transform.name.IndexOf("CPU") > -1) { // IF one made it to the end
			GameLogic.enemiesSucceded ++; // increase game number
			if(GameLogic.enemiesSucceded < 10) gameVO.playVO("danger"); else gameVO.playVO("gameover");
			Destroy(gameObject);
		} 
	}

} // end of class
