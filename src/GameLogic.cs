/*
 * Builds a playable level from the record GameManager.s3Levels[GameManager.levelToPlay] and then
 * runs the match. Awake places map elements and a road from that record's waypoint and map-element
 * strings, puts the CPU on the last waypoint and the Bluetooth on the first, shifts everything by
 * GameManager.camCenter, and starts doGameCountdown. The countdown sets gameStarted, and only
 * after that does Update run game time, launch waves through doNextWave, and handle the pause,
 * speed, zoom, retarget and quit keys. saveScore posts the run's totals as a form and moves to the
 * scores scene on an "ok" reply. waveStarted, numEnemySpawners, gameOver and gameScore are the
 * state that Update, doNextWave and saveScore share.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using System.Collections;

/// <summary>
/// Pairs a segment length with a material; it is serializable so Unity can show it in the
/// inspector.
/// </summary>
[System.Serializable]
public class roadBits {
     public float seglen;
     public Material mat;
}

/// <summary>
/// Inside GameLogic the simple name money resolves to the int field, not to this class, so
/// assignments such as money = 25 set the player's cash.
/// </summary>
[System.Serializable]
public class money {
     public Vector3 pos;
     public int amount;
     public float fader;
     public Transform trail;
}

/// <summary>
/// One level's record as held in GameManager.s3Levels. lWaypoints is '|'-separated "x,z" pairs,
/// lMapElements is '|'-separated "x,z,rotation,name" entries, lColor goes to board.swapMaterial,
/// and lID, lName and lOwner are sent with scores.
/// </summary>
[System.Serializable]
public class LevelDetails {
	public int lID;
	public string lFilename;
	public string lVersion;
	public string lName;
	public string lOwner;
	public string lSerial;
	public int lUploaded;
	public bool lBan;
	public int lZoom;
	public int lFav;
	public int lColor;
	public string lWaypoints;
	public string lMapElements;
}

[System.Serializable]
public class GameLogic : MonoBehaviour {
  	
	public voiceOvers gameVO;
     public float gameTime = 0;
     /// <summary>
     /// Whole-number game speed that is copied into Time.timeScale whenever the game is not paused.
     /// The keys keep it between 1 and 6 (at most 2 in demo), and the frame-rate check can lower
     /// it.
     /// </summary>
     public float gameTimeMultiplyer = 1f;
     public bool gameStarted = false;
     public bool gameOver = false;
     /// <summary>
     /// Game-over progress: 1 means over and waiting for a save or the name was rejected, 2 means
     /// the save failed, 3 means saved. Resuming with Escape resets it to 0.
     /// </summary>
     public int gameScore = 0;
     public bool gamePause = false;
     /// <summary>
     /// Set by doStageDisplay; while true, Update skips the whole gameplay block.
     /// </summary>
     public bool gameStage = false;
     public string guiHover = String.Empty;
     public string saveMessage = String.Empty;
     public string countdown = String.Empty;

     public Transform mySelectedItem;
     public Transform myNewItem;
     public bool amZooming = false;

     public string[] rankNames;
     public int myRank = 0;

     public int money = 0;
     public int spent = 0;
     public int shotsfired = 0;
     public int score = 0;
     public int numTowers = 0;
     public int numTowersAll = 0;
     public int numTowersD = 0;
     public int numUpgrades = 0;
     public int numUpgradesD = 0;
     public Material baseRoadMaterial;
     public Transform Gravel_Road_Straight;
     public Transform Gravel_Road_Circle;

     public float nextWaveTime = 5f;
     public float nextWaveCounter = 0f;
     public int waveNum = 0;
     public bool waveStarted = false;
     public bool retargeting = false;

     /// <summary>
     /// Gap between enemies; each wave shortens it by 0.01 until it is 0.5 or less, which from 5
     /// takes about 450 waves.
     /// </summary>
     public float nextEnemyTime = 5f;
     public float nextEnemyCounter = 0f;
     public int enemyCounter = 0;
     public int enemyNum = 0;
     public int enemyNumCountdown = 10;

     public int enemiesSucceded = 0;
     public int enemiesDestroyed = 0;

     /// <summary>
     /// Grows by 0.05 × waveNum at each wave, so after waves 1, 2 and 3 it is 1.05, 1.15 and 1.30.
     /// </summary>
     public float enemyArmourMultiplier = 1f;
     public Transform enemySpawner;
     /// <summary>
     /// Count of live enemy spawners. doNextWave adds one, and Update clears waveStarted only while
     /// this is 0.
     /// </summary>
     public int numEnemySpawners = 0;

	public GameObject[] enemyObjectsLow;
	public GameObject[] enemyObjectsHigh;
	public GameObject[] enemyObjects;
	

     /// <summary>
     /// Game time accumulated at above-1x speed since the last automatic speed drop.
     /// </summary>
     private float dropSpeedTimer = 0f;

     /// <summary>
     /// Alternates between spawnPos_1 and spawnPos_2 on every doNextWave call.
     /// </summary>
     private Vector3 spawnPos;
     private Vector3 spawnPos_1;
     private Vector3 spawnPos_2;

	private LevelDetails levelStuff;

     public bool mini_options = false;
     public bool sel = true;

	public Transform[] style1_objects;
	public Transform cpu;
	public Transform bluetooth;

	public Transform mapElementParent;
	public Transform roadElementParent;

	/// <summary>
	/// Holds boxed Vector3 values, so every read is cast back to Vector3 and changes must be
	/// written back by index.
	/// </summary>
	public UnityScript.Lang.Array wayPoints = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array newWayPoints = new UnityScript.Lang.Array();
	
	private System.Collections.ArrayList roadArrayBits = new System.Collections.ArrayList();
	
	public UnityScript.Lang.Array monies = new UnityScript.Lang.Array();
	
     public GameBoardHelp board;
	

     public void Awake() {
		// Everything below runs only for a selected level; otherwise nothing is built and the
		// countdown never starts, so gameStarted stays false.
		if (GameManager.levelToPlay > -1) {
			levelStuff = (LevelDetails)GameManager.s3Levels[GameManager.levelToPlay];
			GameManager.wanttoquit = false;
			
			// select between low/high rez versions
			if (!GameManager.opt_low_spec) {
				enemyObjects = enemyObjectsHigh;
			} else {
				enemyObjects = enemyObjectsLow;
			}
			// free up memory not needed
			enemyObjectsLow = null;
			enemyObjectsHigh = null;
			
			rankNames = new string[] {"Strike Ensign", "Strike Trooper", "Strike Leader", "Unit Commander", "Delta Commander", "Force General", "Sky Marshal", "Supreme Commander", "Uber Supreme Commander", "Haxor l33t"};

			// Demo play forces difficulty 0 and saves it to PlayerPrefs, so the passthrough
			// options below are turned on.
			if (GameManager.Demo) { // downgrade for demo
				GameManager.gameDifficulty = 0;
				PlayerPrefs.SetInt("gameDifficulty", GameManager.gameDifficulty);
			}
			
			if (GameManager.gameDifficulty > 1) { // Hard
				GameManager.opt_passthrough_map_elements = false;
				GameManager.opt_passthrough_towers = false;
			} else { // not 'Hard'
				GameManager.opt_passthrough_map_elements = true;
				GameManager.opt_passthrough_towers = true;
			}
			
			board.swapMaterial(levelStuff.lColor); // set the colour to load level with

			// String.Split always returns at least one element, so the real filtering is the
			// field-count check on each entry.
			string[] lWayPoints = levelStuff.lWaypoints.Split('|');
			string[] lMapElements = levelStuff.lMapElements.Split('|');
			
			
			// do map elements first...
			if (lMapElements.Length > 0) {
				int tElements = style1_objects.Length;
				for (int k=0; k<lMapElements.Length; k++) {
					string[] lMapStuff = lMapElements[k].Split(',');
					if (lMapStuff.Length == 4) {
						// Cope with old buggers with Extra char on end of name
						string lastchar = lMapStuff[3].Substring(lMapStuff[3].Length-1, 1);
						int inttest=Convert.ToInt32(lastchar[0]);
						if (inttest == 13) {
							lMapStuff[3] = lMapStuff[3].Substring(0, lMapStuff[3].Length-1);
						}
						// The loop does not stop at the first match, so every prototype with that
						// name is instantiated.
						for (int l=0; l<tElements; l++) {
							if (lMapStuff[3] == style1_objects[l].name) {
								// The first two fields are x and z, with y fixed at 0.
								Vector3 lPos = new Vector3(UnityBuiltins.parseFloat(lMapStuff[0]), 0, UnityBuiltins.parseFloat(lMapStuff[1]));
								Transform lMapElement = (Transform)Instantiate(style1_objects[l], lPos, Quaternion.identity);
								
								// remove map elements placeholders etc from instantiated mapelements in history
								// has to be before finding/adding YAW/Rotation
								lMapElement.FindChild("placementBad").renderer.enabled = false;
								lMapElement.FindChild("placementGood").renderer.enabled = false;
								Destroy(lMapElement.GetComponent("mapElement"));
								Destroy(lMapElement.FindChild("placementBad").gameObject);
								Destroy(lMapElement.FindChild("placementGood").gameObject);
								// The third field is the yaw in degrees, written to the local Y
								// euler angle.
								int lRotation = UnityBuiltins.parseInt(lMapStuff[2]);
								Vector3 tempMERot = lMapElement.transform.localEulerAngles; tempMERot.y = lRotation; lMapElement.transform.localEulerAngles = tempMERot;
								
								lMapElement.parent = mapElementParent;
							}
						}
					}
				}
			}
			
			
			// do waypoints...
			if (lWayPoints.Length > 2) {
				for (int j=0; j<lWayPoints.Length; j++) {
					string[] xy = lWayPoints[j].Split(',');
					
					// error traping ?
					if (xy.Length == 2) {
						// Waypoints sit at y 1, above the road pieces.
						Vector3 newWayPoint = new Vector3(UnityBuiltins.parseFloat(xy[0]), 1f, UnityBuiltins.parseFloat(xy[1]));
						wayPoints.Add(newWayPoint);
					}
				}
			}
			
			nextWaveCounter = nextWaveTime; 		// countdown to next wave en-route button
			nextEnemyCounter = nextEnemyTime; 	// slow-down time for enemies triggering
			
			// build the road...
			float roadHeight = 0.001f;
			for (int i=0; i<wayPoints.Count-1; i++) {
				
				// road curve circle...
				Transform road = (Transform)Instantiate(Gravel_Road_Circle, (Vector3)wayPoints[i], Quaternion.identity);
				Vector3 tempRoad = road.transform.position; tempRoad.y = 0.02f; road.transform.position = tempRoad;
				road.parent = roadElementParent;
				
				// road straight...
				float length = Vector3.Distance((Vector3)wayPoints[i], (Vector3)wayPoints[i+1])/10;
				road = (Transform)Instantiate(Gravel_Road_Straight, (Vector3)wayPoints[i], Quaternion.identity);
				tempRoad = road.transform.position; tempRoad.y = roadHeight; road.transform.position = tempRoad;
				tempRoad = road.transform.localScale; tempRoad.z = length*0.314f; road.transform.localScale = tempRoad;
				Vector3 target = (Vector3)wayPoints[i+1]; target.y = 0.01f;
				road.transform.LookAt(target);
				roadHeight += 0.0005f;
				road.parent = roadElementParent;
			}
			
			// Add the CPU !
			Transform CPU = (Transform)Instantiate(cpu, (Vector3)wayPoints[wayPoints.Count-1], Quaternion.identity);
			CPU.transform.LookAt((Vector3)wayPoints[wayPoints.Count-2]);
			Vector3 tempCPURot = CPU.transform.localEulerAngles; tempCPURot.x = 0; CPU.transform.localEulerAngles = tempCPURot;
			CPU.parent = mapElementParent;
			
			// Add the BlueTooth !
			Transform BLUETOOTH = (Transform)Instantiate(bluetooth, (Vector3)wayPoints[0], Quaternion.identity);
			BLUETOOTH.transform.LookAt((Vector3)wayPoints[1]);
			Vector3 tempBTRot = BLUETOOTH.transform.localEulerAngles; tempBTRot.x = 0; BLUETOOTH.transform.localEulerAngles = tempBTRot;
			BLUETOOTH.parent = mapElementParent;
			
			
			// Bounds are made before the shift below, which uses GameManager.camCenter as it
			// stands after makeBounds.
			boundsMaker newBoundsMaker = (boundsMaker)roadElementParent.GetComponent("boundsMaker");
			newBoundsMaker.makeBounds();

			// Road, map elements and every waypoint are all moved by -camCenter in X and Z, so the
			// enemy path stays on the moved road.
			Vector3 tempV3 = roadElementParent.position; tempV3.z = roadElementParent.position.z - GameManager.camCenter.z; 
			roadElementParent.position = tempV3;

			tempV3 = roadElementParent.position; tempV3.x = roadElementParent.position.x - GameManager.camCenter.x; 
			roadElementParent.position = tempV3;
				
				
			// move map elements as well...
			tempV3 = mapElementParent.position; tempV3.z = mapElementParent.position.z - GameManager.camCenter.z; 
			mapElementParent.position = tempV3;
			
			tempV3 = mapElementParent.position; tempV3.x = mapElementParent.position.x - GameManager.camCenter.x; 
			mapElementParent.position = tempV3;

			// scroll all the waypoints .....
			for (int p=0; p<wayPoints.length; p++) {
				Vector3 tempV = (Vector3)wayPoints[p];
				tempV.x = tempV.x - GameManager.camCenter.x;
				tempV.z = tempV.z - GameManager.camCenter.z;
				wayPoints[p] = tempV;
			}


			// and the baddies !
			spawnPos_1 = GameObject.Find("spawn_1").transform.position;
			spawnPos_2 = GameObject.Find("spawn_2").transform.position;
			spawnPos = spawnPos_1;

			
     		GameManager.instance.playMusicTrack("slow");
			
			// Outside the editor the player starts with 25; in the editor the inspector value is
			// kept.
			if (!Application.isEditor) {
			     money = 25;           // up from 0
			}

			// use fetched level stuff        
			sel = true;
			StartCoroutine(doGameCountdown());
			
		
		}	
     }
	

	// ------------------------------------------------
	// ------------- Game Logic starts HERE -----------
	// ------------------------------------------------

		// firstPlay flag for VO
	public IEnumerator doGameCountdown() {
		// The fade is run on GameManager's instance, so it belongs to that object rather than this
		// one.
		GameManager.instance.StartCoroutine(GameManager.instance.doFader("OUT"));
		gameOver = false;

		// With first play set, this waits frame by frame until other code clears
		// GameManager.firstPlay, and no numbered countdown is shown.
		if (GameManager.firstPlay) {
			while (GameManager.firstPlay) {
				countdown = "First Play Detected !";
				yield return null;
			}
		} else {
			// Four one-second steps; WaitForSeconds is scaled time, so it runs faster at a higher
			// time scale.
			countdown = "get ready...";
			yield return new WaitForSeconds(1);
			
		
			countdown = "start in 3";
			yield return new WaitForSeconds(1);
		
			countdown = "start in 2";
			yield return new WaitForSeconds(1);
		
			countdown = "start in 1";
			yield return new WaitForSeconds(1);

			countdown = "go!";
		}

		gameVO.playVO("commencing");
		gameStarted = true; // add this here to make sure we wait 5secs before waves e=start

	}
	

	// ------------------------------------------------
	// ------------------- Update ---------------------
	// ------------------------------------------------
	
	
	 public void Update() {
     	// Gameplay runs only after the countdown, before game over, and outside the rank display.
     	if (gameStarted == true && gameOver == false && gameStage == false) {

     		// Ten enemies reaching the end ends the game, and normal time is restored for the
     		// game-over screens.
     		if (enemiesSucceded == 10) { 
     			gameOver = true;
     			Time.timeScale = 1;
     		}
     		
     		// Time.deltaTime is scaled, so at 3x speed gameTime grows three times as fast as real
     		// time.
     		gameTime += Time.deltaTime;
     		
     		// With dropspeed on, every stretch of more than 5 seconds of game time at low frame
     		// rate drops the speed by one, for example from 4x to 3x, and never below 1x.
     		if (GameManager.opt_dropspeed) {
     			if (gameTimeMultiplyer > 1) {
	     			dropSpeedTimer += Time.deltaTime;
   
          			if (dropSpeedTimer > 5f && GameManager.instance.fps < GameManager.fps_threshold) {
               			dropSpeedTimer = 0;
               			gameTimeMultiplyer -= 1;
               			Time.timeScale = gameTimeMultiplyer;
          			}
          		}
               }

          // The wave countdown runs only while no wave is active; a new wave starts once it goes
          // below zero.
          if (waveStarted == false) {
               nextWaveCounter -= Time.deltaTime;
               if (nextWaveCounter < 0) doNextWave();
          	}

     		// game play stuff - when all enemies are gone its time for the next wave/wayPoints...
     		if (numEnemySpawners == 0) {
     			waveStarted = false;
     		}
     		
          // Pause Game
          if (Input.GetKeyDown(KeyCode.P) == true) {
              gamePause = !gamePause;
              if (gamePause) Time.timeScale = 0; else Time.timeScale = gameTimeMultiplyer;
          }

     	} else if (gameStarted == true && gameOver == true && gameScore == 0) { // <--------------------------- GAME OVER LOGIC
     		gameScore = 1;
     	}
     	
     	
     	// HOT KEYS...
     	
     	// zoom... waypoint editor can over-ride
     	if (GameManager.wanttoquit == false) {
     		if (Input.GetButtonDown("Zoom") == true && gamePause == false) amZooming = !amZooming;
     	
	     	// game speed
	     	if (Input.GetButtonDown("Game Speed Down") == true) {
		     	// The lower limit is 1x; the new speed takes effect at once unless paused.
		     	if (gameTimeMultiplyer > 1) gameTimeMultiplyer -= 1;
		     	if (!gamePause) Time.timeScale = gameTimeMultiplyer;
	     	}
	     	if (Input.GetButtonDown("Game Speed Up") == true) {
				// The upper limit is 6x, or 2x in demo.
				if (gameTimeMultiplyer < 6) gameTimeMultiplyer += 1;
				if (GameManager.Demo) {
					if (gameTimeMultiplyer > 2) gameTimeMultiplyer = 2;
				}
				if (!gamePause) Time.timeScale = gameTimeMultiplyer;
	     	}
	
			// Retargeting toggles only for towers whose names contain none of Radar, Health or
			// Lightning. While it is on, each press clears the selected item's current target.
			if (Input.GetButtonDown("Tower ReTarget") == true) {					// pressed the rt-target button
		     	if (mySelectedItem != null) {										// there is a selected tower
		         	if (mySelectedItem.tag == "tower") {							// its not a map element, cool selection order changed
		              	if (mySelectedItem.name.IndexOf("Radar") == -1  &&
		              		mySelectedItem.name.IndexOf("Health") == -1 &&
		              		mySelectedItem.name.IndexOf("Lightning") == -1) {           // and its not a booster or upgrade or lightning
		              		retargeting = !retargeting;
		              	}
		          }   
		          if (retargeting == true) {
		               TowerLogic mySelectedTowerLogic = (TowerLogic)mySelectedItem.gameObject.GetComponent("TowerLogic");
	     			mySelectedTowerLogic._myTarget = null;
	 			}
	     	}
     	}
     	
     }
     	
		
		// CAN ALWAYS QUIT
     if (Input.GetKeyDown(KeyCode.Escape) == true) {
     	GameManager.wanttoquit = !GameManager.wanttoquit;
     	if (GameManager.wanttoquit == true) {
          Time.timeScale = 0;
          if (gameStarted == false) {
          	Time.timeScale = 1;
          	mySelectedItem = null;
          	GameManager.instance.playMusicTrack("menu");
    			Application.LoadLevel("_Title");
    		} else {
          	mySelectedItem = null;
          	gameOver = true;
     	 	}
     	} else {
          Time.timeScale = gameTimeMultiplyer;
          gameOver = false;
        	gameScore = 0;
     	}
     }

     
     }
     
     

     public void doNextWave() {
          // ok so we killed all the baddies, we can start the next wave
     	if (spawnPos == spawnPos_1) spawnPos = spawnPos_2; else spawnPos = spawnPos_1;
		
		// how many spawns ?
		if (numEnemySpawners < 2) {
			nextWaveCounter = nextWaveTime;		// restart wave countdown to wave start

			waveNum += 1;						// stats
			
			// so they can all die faster - slower time
			if (nextEnemyTime > 0.5f) nextEnemyTime -= 0.01f;
			
			enemyNum = 0;
			nextEnemyCounter = nextEnemyTime;  	// here to fix the time between waves thing...
			// Because the increase is 0.05 × waveNum, armour grows faster wave after wave: +0.05,
			// then +0.10, then +0.15.
			enemyArmourMultiplier += 0.05f * waveNum; // lower starting armour multiiplier

			waveStarted = true;			// ENEMY WAVE
			// The spawner is named after the wave, for example "Spawn_3".
			Transform newEnemySpawner = (Transform)Instantiate(enemySpawner, spawnPos, Quaternion.identity);
			newEnemySpawner.name = "Spawn_" + waveNum;
			numEnemySpawners += 1; 								// good till it hits 0 !
		} 
		
    	}
     

	/// <summary>
	/// Zoom is always stopped and the voice line always played. The pause and gameStage are set
	/// only when rank display is on, and nothing here clears them.
	/// </summary>
	public void doStageDisplay() { // <---------------------------------------------------------------- TIME 4 A NEW RANK
		amZooming = false; // stop zoom
		gameVO.playVO("promoted");
		
		if (GameManager.opt_showrank == true) {
         	gameStage = true;
         	Time.timeScale = 0; // pause
		}
	}
     
     
	// YAY for submitting scores (sigh) ....
	// http://unity.media.mit.edu/Software/unity3/Manual/ScriptRef/Networking.WWWForm.html
	public IEnumerator saveScore() {
		
		// Cleared first so an old message does not remain after a retry.
		saveMessage = String.Empty; // dont crash on firstplays
		// The score is posted only when checkBadnames returns true; otherwise the player is asked
		// to change the name and gameScore goes back to 1.
		if (GameManager.instance.checkBadnames(GameManager.uname) == true) {

			string saveAddress = "http://games.example/CircuitDefenders/postscore_15.asp";
	
			// Create a form object for sending high score data to the server
			WWWForm form = new WWWForm();
			// The user id comes from GameManager.myIP in the web player and from PlayerPrefs
			// elsewhere.
			if (GameManager.iWoz == "WebPlayer") {														// if use Mac/pc then get from PlayerPrefs - doesnt work in WebPlayers
				form.AddField("userid", GameManager.myIP);
			} else { 
				form.AddField("userid", PlayerPrefs.GetString("userid"));
			}

			// This local copy hides the levelStuff field and is read again from GameManager.
			LevelDetails levelStuff = (LevelDetails)GameManager.s3Levels[GameManager.levelToPlay];

			form.AddField("levelid", levelStuff.lID);
			form.AddField("levelname", levelStuff.lName);
			form.AddField("levelowner", levelStuff.lOwner);
			
			// Scaled game time, cut down to whole seconds.
			form.AddField("gametime", (int)gameTime);
			form.AddField("wavenum", waveNum.ToString());
			
			form.AddField("name", GameManager.uname);
			// myRank must be a valid index into the ten names set in Awake.
			form.AddField("rank", rankNames[myRank]);
			form.AddField("towers", numTowers.ToString());
			form.AddField("enemies", enemiesDestroyed.ToString());
			form.AddField("bank", money.ToString());
			form.AddField("spent", spent.ToString());
			form.AddField("score", score.ToString());
			form.AddField("diff", GameManager.gameDifficulty.ToString());

			// Create a download object
			WWW download = new WWW(saveAddress, form);

			// Wait until the download is done
			yield return download;

			// A network error or any reply other than exactly "ok" sets gameScore to 2. Success
			// restores normal time, sets 3 and opens the scores scene.
			if (download.error != null) {
				gameScore = 2;
			} else {
				// show the highscores
				if (download.data == "ok") {
					Time.timeScale = 1f;
					gameScore = 3;
					
					// success - play menu music
					GameManager.instance.playMusicTrack("menu");
					Application.LoadLevel("_Scores");
				} else {
					print("ISSUE: " + download.data);
					// handle bad times here....
					gameScore = 2;
				}
			}
			
		} else {
			saveMessage = "You need to change your High Score name.";
			gameScore = 1;
		}
 	}
	
	
	// useless debug junk when running this as standard .js script
     public void Main() {
     }

}
