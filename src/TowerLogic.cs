/*
 * Runs one defence tower in a Unity scene: it sets runtime stats from the start values, then acts
 * once per physics step. A tower fires lightning, heals nearby towers, launches fighters or shoots
 * projectiles, depending on its _name. It reads and writes shared game state on the GameLogic
 * object found in Start, such as money, the selected item and tower counts. The upgrade
 * coroutines, heal methods, ApplyDamage and slaughter change health, stats and money, and
 * FixedUpdate reads those values on later steps. Start must run first, because it sets GameLogic,
 * the camera and the scorch parent that the other methods use.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class TowerLogic : MonoBehaviour {
	
	public GameLogic GameLogic;
	
	// tower info
	public string _name = string.Empty;
	public string _desc = string.Empty;
	public int _cost = 10;
	public int _starthealth = 100;
	public float _startradius = 5f;
	public float _startdamage = 5f;
	public float _startrate = 5f;
	public float _rotationSpeed = 20f;
	public bool _movable = false;

	public GameObject _myTurret;
	public Transform _myShootFrom;
	public Transform _myProjectile;
	public Transform _myProjectileCrazy;
	private string _myProjectileName = string.Empty;
	
	// target tracking
	public Transform _myTarget;
	
	// runtime values
	public int _value = 10;
	public int _health = 100;
	public float _radius = 5f;
	public float _damage = 1f;
	public float _rate = 1f;
	public int _kills = 0;
	public int _shots = 0;
	
	// upgrades
	public int[] radiusCosts;
	public int radiusInc = 2;
	public int radiusPointer = 0;
	public Tower_Upgrade myRadiusIndicator;
	public int radius_countdown = 0;
	public int[] damageCosts;
	public int damageInc = 3;
	public int damagePointer = 0;
	public Tower_Upgrade myDamageIndicator;
	public int damage_countdown = 0;
	public int[] rateCosts;
	public float rateInc = 0.1f;
	public int ratePointer = 0;
	public Tower_Upgrade myRateIndicator;
	public int rate_countdown = 0;
	
	// misc
	public LayerMask targetMask = -1;
	private float shootCounter = 0f;
	private float healthCounter = 0f;
	public Transform radius_object;
	public Transform mzBlast;
	public Light mzLight;
	public Transform myScorch;
	public Transform myScorchParent;
	public int towerNum = 0;
	public AudioClip myShootAudio;
	public Array lightningTargets = new Array();
	
	// health bar
	private Vector3 myScreenPos;
	public Texture2D[] myHealthImages;
	public int myHealthValue = 0;
	
		
	// effects
	public Transform myBigExplosion;
	public ParticleEmitter mySmoke;
	public GameObject mySelection;
	public Transform myFighter;
	private float myHealthAlpha = 0f;
	
	// pov
	Transform povCamera;
	
	
	/// <summary>
	/// Every step is inside the check for a "_GameLogic" object, so without one the tower never
	/// fills in GameLogic, povCamera or myScorchParent.
	/// </summary>
	public void Start () {
		if (GameObject.Find("_GameLogic")) {
			this.GameLogic = (GameLogic)(GameObject.Find("_GameLogic").GetComponent("GameLogic"));
			
			povCamera = GameObject.FindWithTag("pov_camera").transform;
			
			if (mzLight) mzLight.enabled = false;
			_damage = _startdamage ;
			_radius = _startradius;
			_rate = _startrate;
			_health = _starthealth;
			if (radius_object) {
				// The range ring is scaled to _radius / 5.9, so the default radius of 5 gives a
				// scale of about 0.85.
				radius_object.localScale = new Vector3((_radius / 5.9f), (_radius / 5.9f), (_radius / 5.9f));
				radius_object.gameObject.active = false;
			}
			myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
			// Maps health to a bar image index from 0 to 9: full health gives round(10) - 1 = 9,
			// and 42 of 100 gives round(4.2) - 1 = 3.
			myHealthValue = (int)(Mathf.Round(((float)_health / _starthealth) * 10) -1);
			// The bar grows more opaque as health falls: index 9 gives 0.3 and index 3 gives 0.9.
			myHealthAlpha = ((10 - myHealthValue) * 0.1f) + 0.2f;
			// The prefab name is stored once here, and the switch in FixedUpdate uses it to pick
			// how each new projectile is set up.
			if (_myProjectile) _myProjectileName = _myProjectile.transform.name;
			mySelection.active = false;
			myScorchParent = GameObject.Find("_ScorchElements").transform;
		}
	}


	
	public void OnGUI() {
		if (!this.GameLogic.gameOver && _health < _starthealth) {
			Color c = GUI.color;
			c.a = myHealthAlpha;
			GUI.color = c;
			// GUI space has y pointing down and screen space has y pointing up, so y is flipped
			// with Screen.height; the 16x4 bar is centred 12 pixels below the tower.
			GUI.DrawTexture(new Rect(myScreenPos.x-8, Screen.height-myScreenPos.y+12, 16, 4), myHealthImages[myHealthValue]);
		}
	}
	
	public void FixedUpdate () {
		if (!this.GameLogic.gameOver) {
			
			// destroy if no health
			if (_health <= 0) {
				
				// When the selected tower dies, the POV camera is detached first, so it is not
				// destroyed along with the tower's children.
				if (this.transform == this.GameLogic.mySelectedItem) povCamera.parent = null;
				
				this.GameLogic.numTowers--;
				
				Transform scorchMark = (Transform)(Instantiate( myScorch, this.transform.position, Quaternion.identity ));
				Vector3 tempP = scorchMark.position;
				// The scorch mark is placed just above the ground at y = 0.02 and given a random
				// yaw, so marks do not all look the same.
				tempP.y = 0.02f;
				scorchMark.position = tempP;
				Vector3 tempS = scorchMark.transform.localEulerAngles;
				tempS.y = UnityEngine.Random.Range(0,359);
				scorchMark.transform.localEulerAngles = tempS;
				scorchMark.parent = myScorchParent;
				Instantiate( myBigExplosion, this.transform.position, Quaternion.identity );
				
				// Health is zero or less whenever this branch runs, and slaughter sets -1 to get
				// here.
				Destroy( gameObject );
				
			} else {
			
			// increase shotCounter continually
			shootCounter += Time.deltaTime;

			// if damage, update screen coords
			if (_health < _starthealth && Mathf.Round(Camera.main.orthographicSize) != GameManager.camBounds) myScreenPos = Camera.main.WorldToScreenPoint(transform.position);
			
			// if selectedItem
			if (this.transform == this.GameLogic.mySelectedItem && !mySelection.active) {
				
				// show upgrade indicators
				if (radius_object && !radius_object.gameObject.active) radius_object.gameObject.active = true;
				// Selection is handled only when the selection marker's state differs from the
				// selected item, so this setup runs once per change and not on every step.
				mySelection.active = true;
				
				// follow cannon
				if (povCamera.parent != _myShootFrom) {
					povCamera.parent = _myShootFrom;
					// The POV camera sits 0.2 above the firing point and faces along it; the
					// Lightning tower also moves it 0.5 forward.
					povCamera.localPosition = new Vector3(0, 0.2f, 0);
					povCamera.localRotation = Quaternion.identity;
					if (_name == "Lightning") {
						Vector3 tempO = povCamera.localPosition;
						tempO.z = 0.5f;
						povCamera.localPosition = tempO;
					}
				}
				
			} else if (this.transform != this.GameLogic.mySelectedItem && mySelection.active) {
				
				// hide upgrade indicators
				if (radius_object && radius_object.gameObject.active) radius_object.gameObject.active = false;
				mySelection.active = false;
				
				// stop following cannon
				if (povCamera.parent == _myShootFrom) {
					povCamera.parent = null;
					// After deselection the detached camera is moved to the world origin.
					povCamera.position = Vector3.zero;
				}
				
			}
			
			// TURRET FUNCTIONS //////////
			
			Transform myProjectile = null;
			
			
			
			// lightning
			if (_name == "Lightning") {
				if (canShoot() && activeTargets()) {
					
					// Lightning fires one bolt at each target gathered by activeTargets, which is
					// at most five, all in the same physics step.
					for (int i = 0; i < lightningTargets.Count; i++) {
						
						// shoot
						myProjectile = (Transform)(Instantiate( _myProjectile, _myShootFrom.position, _myShootFrom.rotation ));
						myProjectile.name = _name + "'s lightning";
						LightningLogic aLightning = (LightningLogic)(myProjectile.gameObject.GetComponent("LightningLogic"));
						aLightning.myDamage = _damage;
						aLightning.myTarget = lightningTargets[i] as Transform;
						aLightning.myRadius = _radius;
						aLightning.myOwner = (TowerLogic)(this.GetComponent("TowerLogic"));
						if (mzLight && !mzLight.enabled) mzLight.enabled = true;
						_shots++;
						
					}
					
					// The muzzle light is switched on inside the loop and off here within the same
					// step.
					if (mzLight) mzLight.enabled = false;
					
				}
			
				
				
			
			// health
			} else if (_name == "Health") {
				
				if (canHealth()) {
					
					// Each heal pulse gives at most 4 health to each damaged tower in range.
					healTowers(4);
					
				}
			// radar
			} else if (_name == "Radar") {
				
				if (_myTurret) _myTurret.transform.Rotate(Vector3.up * Time.deltaTime * 25);
				
				if (canShoot()) {
					// Each time the shot timer fills, a Radar tower starts the three-fighter
					// launch coroutine.
					StartCoroutine( launchFighter() );
				}
				
			} else {
				// regular projectiles
				if (activeTarget()) {
					// Rotate the turret to face the target
					Vector3 tempDir = _myTarget.position - _myTurret.transform.position;
					// Setting the y part to 0.3 gives the turret the same slight upward aim
					// whatever the target's height.
					tempDir.y = 0.3f;
					Quaternion aRot = Quaternion.LookRotation(tempDir);
					// Lerp moves the turret part of the way each step, scaled by _rotationSpeed,
					// so it eases toward the target.
					_myTurret.transform.rotation = Quaternion.Lerp(_myTurret.transform.rotation, aRot, (Time.deltaTime * _rotationSpeed) );
					float angleDist = Quaternion.Angle(_myTurret.transform.rotation, aRot);
					
					// If we are not rotating, launch _myProjectile
					if (angleDist < 3 && canShoot()) {
						this.GameLogic.shotsfired++;
						// On difficulty 2, the alternate projectile prefab is used when one is
						// assigned.
						if (GameManager.gameDifficulty == 2 && _myProjectileCrazy) myProjectile = (Transform)(Instantiate( _myProjectileCrazy, _myShootFrom.position, _myShootFrom.rotation ));
							else myProjectile = (Transform)(Instantiate( _myProjectile, _myShootFrom.position, _myShootFrom.rotation ));
							// Each case hands the tower's current damage, radius, target and owner
							// to the new projectile. A prefab name that matches no case is still
							// spawned, named after its prefab, but gets no setup.
							switch (_myProjectileName) {
							case "missile":
								myProjectile.name = _name + "'s missile";
								MissileLogic myMissile = (MissileLogic)(myProjectile.GetComponent("MissileLogic"));
								myMissile.myRadius = _radius;
								myMissile.myLayerMask = targetMask;
								myMissile.myDamage = _damage;
								myMissile.myTarget = _myTarget;
								myMissile.myOwner = (TowerLogic)(this.GetComponent("TowerLogic"));
								// The shot ignores collisions with the tower that fired it, so it
								// does not hit its own tower on spawn.
								Physics.IgnoreCollision(myProjectile.collider, this.collider);
								break;
							case "laser":
								myProjectile.name = _name + "'s laser";
								LaserLogic myLaser = (LaserLogic)(myProjectile.GetComponent("LaserLogic"));
								myLaser.myDamage = _damage;
								myLaser.myTarget = _myTarget;
								myLaser.myRadius = _radius;
								myLaser.myShootFrom = _myShootFrom;
								myLaser.myOwner = (TowerLogic)(this.GetComponent("TowerLogic"));
								break;
							case "flame":
								myProjectile.name = _name + "'s flame";
								FlameLogic myFlame = (FlameLogic)(myProjectile.GetComponent("FlameLogic"));
								myFlame.myDamage = _damage;
								myFlame.myTarget = _myTarget;
								myFlame.myRadius = _radius;
								myFlame.myShootFrom = _myShootFrom;
								myFlame.myOwner = (TowerLogic)(this.GetComponent("TowerLogic"));
								// The flame is parented to the firing point, so it moves as the
								// turret turns.
								myProjectile.parent = _myShootFrom;
								break;
							case "bullet":
								myProjectile.name = _name + "'s bullet";
								ProjectileLogic myBullet = (ProjectileLogic)(myProjectile.GetComponent("ProjectileLogic"));
								myBullet.myDamage = _damage;
								myBullet.myOwner = (TowerLogic)(this.GetComponent("TowerLogic"));
								Physics.IgnoreCollision(myProjectile.collider, this.collider);
								break;
							case "shell":
								myProjectile.name = _name + "'s shell";
								ProjectileLogic myShell = (ProjectileLogic)(myProjectile.GetComponent("ProjectileLogic"));
								myShell.myDamage = _damage;
								myShell.myOwner = (TowerLogic)(this.GetComponent("TowerLogic"));
								Physics.IgnoreCollision(myProjectile.collider, this.collider);
								break;
							}
							if (myShootAudio && GameManager.instance.can_sfx()) {
								this.audio.clip = myShootAudio;
								this.audio.Play();
							}
							if (mzBlast) Instantiate(mzBlast, _myShootFrom.position, _myTurret.transform.rotation);
							_shots++;
					}
				}
			}
			}
		}
	} // end of fixedupdate
	
	public void addUpgrade(int amt) {
		// numUpgradesD adds up the amounts passed in, while numUpgrades counts the calls.
		this.GameLogic.numUpgrades++;
		this.GameLogic.numUpgradesD += amt;
	}
	
	public void addHealth(int amt) {
		this.GameLogic.spent += amt;
		this.GameLogic.money -= amt;
		this.addUpgrade(amt);
		_value += amt;
		// A paid repair always restores full health, whatever amount was charged.
		_health = _starthealth;
		myHealthValue = (int)(Mathf.Round(((float)_health / _starthealth) * 10) -1);
		if (mySmoke.emit) mySmoke.emit = false;
		myHealthAlpha = ((10 - myHealthValue) * 0.1f) + 0.2f;
	}
	

	public void addHealthRadar(int amt) {
		_health += amt;
		this.addUpgrade(amt);
		// A free heal from a Health tower is capped at the start health.
		if (_health > _starthealth) _health = _starthealth;
		myHealthValue = (int)(Mathf.Round(((float)_health / _starthealth) * 10) -1);
		if (mySmoke.emit) mySmoke.emit = false;
		myHealthAlpha = ((10 - myHealthValue) * 0.1f) + 0.2f;
	}
	
	
	public IEnumerator addRadius() {
		// The cost is charged right away, and the stat changes only after the countdown; the same
		// pointer is read again afterwards because it is advanced only at the end.
		this.GameLogic.spent += radiusCosts[radiusPointer];
		this.GameLogic.money -= radiusCosts[radiusPointer];
		this._value += radiusCosts[radiusPointer];
		if (GameManager.gameDifficulty > 0) {
			// On difficulty above 0, the upgrade takes pointer + 1 seconds, and the indicator
			// shows each remaining second; for example, the second radius upgrade waits 2 s.
			radius_countdown = radiusPointer + 1;
			while (radius_countdown > 0) {
				myRadiusIndicator.change_mesh(radius_countdown);
				yield return new WaitForSeconds(1);
				radius_countdown--;
			}
			myRadiusIndicator.change_mesh(0);
		}
		this.addUpgrade(radiusCosts[radiusPointer]);
		radiusPointer++;
		this._radius += radiusInc;
		// The range ring is rescaled to match, so a radius of 5 raised by 2 gives 7 / 5.9, about
		// 1.19.
		radius_object.localScale = new Vector3((_radius / 5.9f), (_radius / 5.9f), (_radius / 5.9f));
	}

	public IEnumerator addDamage() {
		this.GameLogic.spent += damageCosts[damagePointer];
		this.GameLogic.money -= damageCosts[damagePointer];
		this._value += damageCosts[damagePointer];
		if (GameManager.gameDifficulty > 0) {
			damage_countdown = damagePointer + 1;
			while (damage_countdown > 0) {
				myDamageIndicator.change_mesh(damage_countdown);
				yield return new WaitForSeconds(1);
				damage_countdown--;
			}
			myDamageIndicator.change_mesh(0);
		}
		this.addUpgrade(damageCosts[damagePointer]);
		damagePointer++;
		this._damage += damageInc;
	}
	
	public IEnumerator addRate() {
		this.GameLogic.spent += rateCosts[ratePointer];
		this.GameLogic.money -= rateCosts[ratePointer];
		this._value += rateCosts[ratePointer];
		if (GameManager.gameDifficulty > 0) {
			rate_countdown = ratePointer + 1;
			while (rate_countdown > 0) {
				myRateIndicator.change_mesh(rate_countdown);
				yield return new WaitForSeconds(1);
				rate_countdown--;
			}
			myRateIndicator.change_mesh(0);
		}
		this.addUpgrade(rateCosts[ratePointer]);
		ratePointer++;
		// _rate is the number of seconds between shots, so a rate upgrade lowers it: 1 minus 0.1
		// gives a shot every 0.9 s.
		this._rate -= rateInc;
	}
	
	public bool canShoot () {
		if (shootCounter < this._rate) return false;
		// A true result also resets the timer, so each shot uses up one firing window.
		shootCounter = 0;
		return true;
	}
	
	// find target
	public bool activeTarget() {
		// During manual retargeting of the selected tower, only the chosen target counts, and
		// range is not checked.
		if (this.GameLogic.retargeting && this.GameLogic.mySelectedItem == this.transform) {
			if (_myTarget) return true;
			else return false;
		} else {
			// The current target is kept while it is within range of the turret, even if a nearer
			// enemy is in range.
			if (_myTarget && (Vector3.Distance(_myTarget.position, _myTurret.transform.position) < this._radius)) return true;
			
			// search targets in range for closest to Tower
			float myDist = 9999f;
			Transform curTarget = null;

			Collider[] hits = Physics.OverlapSphere(transform.position, _radius, targetMask.value);
			float tempDist = 0f;
			
			foreach (Collider hit in hits) {
				tempDist = Vector3.Distance(hit.transform.position, transform.position);
				if (tempDist < myDist) {
					myDist = tempDist;
					curTarget = hit.transform;
				}
			}
			
			if (curTarget) {
				_myTarget = curTarget;
				return true;
			}
			else {
				return false;
			}
		}
	}
	
	
	// find targets (lightning)
	public bool activeTargets() {
		Collider[] hits = Physics.OverlapSphere(transform.position, _radius, targetMask.value);
		
		if (hits.Length > 0) {
			
			// The list is cleared only when something is in range; when nothing is, the old list
			// stays but the method returns false.
			lightningTargets.Clear();
			
			int creeps = 0;
		
			foreach (Collider hit in hits) {
				if (creeps < 5) {
				
					bool add = true;
					// A transform that owns several colliders is added only once, so it is not hit
					// twice in one volley.
					for (int j = 0; j < lightningTargets.Count; j++)
						if(lightningTargets[j] == hit.transform) add = false;
					if(add) {
						lightningTargets.Add(hit.transform);
						creeps++;
					}
					
				} else {
					break;
				}
			}
		
			if (lightningTargets.Count > 0) return true;
			else return false;
		
		} else {
			return false;
		}
		
	}


	// launch fighter
	public IEnumerator launchFighter() {
		GameObject[] myLaunches = GameObject.FindGameObjectsWithTag("fighterLaunch");
		if (myLaunches.Length > 0) {
			if (GameManager.instance.can_sfx()) this.audio.Play();
			Vector3 myGameSpawn = myLaunches[UnityEngine.Random.Range(0, myLaunches.Length)].transform.position;
			// The fighters fly toward the vertical axis through the world origin, at the spawn
			// point's height.
			Vector3 relativePos = new Vector3(0,myGameSpawn.y,0) - myGameSpawn;
			Quaternion flyDir = Quaternion.LookRotation(relativePos);
			for (int i = 0; i < 3; i++) {
				Transform myFighterTrans = (Transform)(Instantiate( myFighter, myGameSpawn, flyDir ));
				FighterLogic myFighterLogic = (FighterLogic)(myFighterTrans.gameObject.GetComponent("FighterLogic"));
				myFighterLogic.myFighterNum = i;
				// Each of the three fighters spawns 0.9 lower than the one before and 0.45 s after
				// it, and starts moving forward at speed 20.
				myGameSpawn.y -= 0.9f;
				myFighterTrans.rigidbody.velocity = myFighterTrans.transform.forward * 20f;
				yield return new WaitForSeconds(0.45f);
			}
			
		}
	}
	
	
	
	// heal tower
	public bool canHealth () {
		// The heal timer advances only inside this method, separate from shootCounter, and it also
		// uses _rate as its interval.
		if (healthCounter < this._rate) {
			healthCounter += Time.deltaTime;
			return false;
		}
		healthCounter = 0;
		return true;
	}
	public void healTowers(int amt) {
		// The heal reaches one unit beyond the tower's attack radius.
		Collider[] hits = Physics.OverlapSphere(transform.position, _radius + 1, targetMask.value);
		TowerLogic tempTower;
		foreach (Collider hit in hits) {
			tempTower = (TowerLogic)(hit.gameObject.GetComponent("TowerLogic"));
			if (tempTower._health < tempTower._starthealth) {
				
				// The heal is the smaller of amt and the missing health: a tower missing 3 gets 3
				// when amt is 4.
				if ((tempTower._starthealth - tempTower._health) > amt) tempTower.addHealthRadar(amt);
				else tempTower.addHealthRadar(tempTower._starthealth - tempTower._health);
				
				// A visual projectile is spawned for each healed tower and aimed at it; the health
				// itself was already given above.
				Transform myProjectileTrans = (Transform)(Instantiate( _myProjectile, _myShootFrom.position, Quaternion.identity ));
				myProjectileTrans.name = _name + "'s health";
				if (myShootAudio && GameManager.instance.can_sfx()) {
					this.audio.clip = myShootAudio;
					this.audio.Play();
				}
				HealthLogic myHealthLogic = (HealthLogic)(myProjectileTrans.gameObject.GetComponent("HealthLogic")); 
				myHealthLogic.myShootFrom = _myShootFrom; 
				myHealthLogic.myTarget = hit.gameObject.transform; 
				myHealthLogic.myOwner = (TowerLogic)(this.GetComponent("TowerLogic")); 
				
			}
		}
	}
	
	
	// apply damage
	public void ApplyDamage(int damage) {
		_health -= damage;
		
		myHealthValue = (int)(Mathf.Round(((float)_health / _starthealth) * 10) -1);
		// Smoke starts once the bar index falls below 5; for example, 42 of 100 health gives index
		// 3.
		if (myHealthValue < 5 && !mySmoke.emit) mySmoke.emit = true;
		// Health at or near zero would give an index of -1 or lower, so it is clamped to the first
		// image.
		if (myHealthValue < 1) myHealthValue = 0;
		myHealthAlpha = ((10 - myHealthValue) * 0.1f) + 0.2f;
	}

	public void slaughter(int amt) {
		povCamera.parent = null;
		this.GameLogic.spent += amt;
		this.GameLogic.money -= amt;
		// Setting health to -1 makes the next FixedUpdate run the destruction branch.
		_health = -1;
	}

}
