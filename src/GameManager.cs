/*
 * Persistent singleton that boots the game and holds most shared state in public static fields
 * that other scenes read and write directly. Awake restores options from PlayerPrefs (skipped for
 * the web player) and may switch on low-spec mode from the graphics device name. Start then either
 * waits on a demo splash, sends the player to _Register, or runs a server customer check, then
 * loads local and downloaded levels before opening _Title. The object also owns the music
 * AudioSource, the FPS counter, the fader value and the loader bar drawn in OnGUI.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;
using System;

[System.Serializable]
public class GameManager: MonoBehaviour{
	public GUISkin mySkin;
	public Texture2D demo_startup;
	/// <summary>
	/// Counts down in Start while the splash shows; OnGUI keeps Play Demo disabled until it reaches
	/// 0, so about five seconds.
	/// </summary>
	private float demo_wait_timer=5.0f;
	/// <summary>
	/// Holds Start's wait loop and keeps the splash drawn; only the Play Demo button clears it.
	/// </summary>
	private bool demo_wait=false;
	
	public static bool Demo = true;
	public static string debugtext="";
	public static string version = "1.5.2";
	
	public static string levelversion = "1";

	/// <summary>
	/// Runs 0 to 1 and is driven by doFader; other code reads it to fade the screen.
	/// </summary>
	public static float fader=1;
	public static bool wanttoquit=false;
	public static bool pausing=false;
	public static bool loadinglevels=false;
	private bool customerok=true;	
	private string loadinglevelsstatus="";
	
	public static int gameDifficulty=1;
	
	public static string uname="";
	public static string uname_temp="";
	public static string userid="";
	/// <summary>
	/// "WebPlayer" on web builds, otherwise the stored PlayerPrefs value; empty sends Start to
	/// _Register, and a server answer of "99" in getCustomerOk clears the stored copy.
	/// </summary>
	public static string iWoz="";
	public static string myIP="";
	// OPTIONS
	public static bool opt_instructions = false;
	public static bool opt_low_spec = false;
	public static bool opt_gameoptions = false;
	public static int opt_music = 1;
	public static int opt_sound = 3;
	public static float opt_volume = 1;
	
	public static bool opt_fps=true;
	public static bool opt_passthrough_map_elements=true;
	public static bool opt_passthrough_towers=true;
	public static bool opt_visualfx=true;
	public static bool opt_savescore=true;
	public static bool opt_showrank=false;
	public static bool opt_lowspec=false;

	public static bool opt_loaduserlevels = true;
	public static bool opt_filterHS=false;
	public static bool opt_voiceover = true;

	public static bool opt_firstPlay = true;
	public static bool opt_dropspeed = true;

	public static bool tower_property_min  = false;
	public static int userGalleryFilter = 0;

	public static bool firstPlay=true;
	public static float fps_threshold=20;
	
	public static int onlineLevelNum=0;
	public static float camBounds = 0;
	public static Vector3 camCenter = Vector3.zero;
	// level stuff	
	public static int levelToPlay=0;
	public static int levelToEdit=-1;
	
	public RenderTexture menuMAPrt;

	/// <summary>
	/// Lowercased once at construction so the Contains checks in Awake ignore case.
	/// </summary>
	private string gfxCard = SystemInfo.graphicsDeviceName.ToLower();
	private string gfxVendor = SystemInfo.graphicsDeviceVendor.ToLower();
	public string fps_string="";
	public float fps=0;
	private float fpsLastTime=0;

	// download stats
	public static string temp_downloads="";
	public static string temp_date="";
	/// <summary>
	/// Holds LevelDetails entries; doSharing indexes it by s3levelid, while doFavourites removes
	/// the entry at levelToPlay.
	/// </summary>
	public static ArrayList s3Levels = new ArrayList();
	public Texture2D whiteloaderbar;
	/// <summary>
	/// Pixel width of the loader fill, from 0 up to the 400-pixel box drawn in OnGUI.
	/// </summary>
	public float whiteloaderbarlength=0.0f;

	public static GameManager instance;

	public Transform audioclip;
	public AudioClip track_menu;
	public AudioClip track_game_slow;
	public AudioClip track_game_fast;
	private string mess="";
	
	public void Awake(){
		instance = this;
		// Keeps the manager and the music object alive across every Application.LoadLevel call
		// made from Start.
		DontDestroyOnLoad(this);
		DontDestroyOnLoad(audioclip);//the audio object.
		audioclip.audio.Stop();
		
		if(Demo) demo_wait=true;
		
		// Web builds skip PlayerPrefs entirely and ask the server for the client IP instead.
		if(Application.platform == RuntimePlatform.OSXWebPlayer || Application.platform == RuntimePlatform.WindowsWebPlayer){
			iWoz = "WebPlayer";
			StartCoroutine(getIP());
			Application.runInBackground=false;
		}
		else{
			Application.runInBackground=true;
			if(!Demo) {
				iWoz = PlayerPrefs.GetString("iWoz","");
				CheckHS.DoCheckHS ();
			}
		}
		
		if(iWoz=="WebPlayer"){
			uname="Quamelin";
			levelToPlay=0;
		}
		else{
			// Booleans are stored in PlayerPrefs as ints, where 0 means false and anything else
			// true.
			uname = PlayerPrefs.GetString("uname","Quamelin");
			levelToPlay = PlayerPrefs.GetInt("levelToPlay",levelToPlay);
			levelToPlay = 0;
			opt_music = PlayerPrefs.GetInt("opt_music",opt_music);
			opt_sound = PlayerPrefs.GetInt("opt_sound",opt_sound);
			opt_voiceover = (PlayerPrefs.GetInt("opt_voiceover",1)==0?false:true);
			opt_volume = PlayerPrefs.GetFloat("opt_volume",opt_volume);
			opt_fps=(PlayerPrefs.GetInt("opt_fps",1)==0?false:true);
			opt_visualfx=(PlayerPrefs.GetInt("opt_visualfx",1)==0?false:true);
			opt_savescore=(PlayerPrefs.GetInt("opt_savescore",1)==0?false:true);
			// opt_showrank is read from the key opt_skiprank, so saving it must use that same key.
			opt_showrank=(PlayerPrefs.GetInt("opt_skiprank",0)==0?false:true);
			opt_lowspec=(PlayerPrefs.GetInt("opt_lowspec",0)==0?false:true);
			opt_loaduserlevels=(PlayerPrefs.GetInt("opt_loaduserlevels",1)==0?false:true);
			opt_filterHS=(PlayerPrefs.GetInt("opt_filterHS",0)==0?false:true);
			opt_firstPlay=(PlayerPrefs.GetInt("opt_firstPlay",1)==0?false:true);
			opt_low_spec=(PlayerPrefs.GetInt("opt_low_spec",0)==0?false:true);
			if(!Demo)
				gameDifficulty = PlayerPrefs.GetInt("gameDifficulty",0);
			else
				gameDifficulty = 0;
			
			userGalleryFilter = PlayerPrefs.GetInt("userGalleryFilter",0);
			tower_property_min = (PlayerPrefs.GetInt("tower_property_min",0)==0?false:true);
			
			opt_dropspeed = (PlayerPrefs.GetInt("opt_dropspeed",1)==0?false:true);

			if(opt_firstPlay)
				firstPlay=true;
			else
				firstPlay=false;
	
			audioclip.audio.volume = opt_volume;
		}
		
		// A saved low-spec setting is kept; otherwise Intel or SiS vendors, or GeForce and Radeon
		// names containing the listed model numbers, force it on.
		if(!opt_low_spec)
			if(gfxVendor.Contains("intel") || gfxVendor=="sis" ||
				gfxCard.Contains("geforce") && (gfxCard.Contains("5200") || gfxCard.Contains("5500") || gfxCard.Contains("6100")) ||
		        gfxCard.Contains("radeon") && (gfxCard.Contains("7500") || gfxCard.Contains("8500") || gfxCard.Contains("9200") || gfxCard.Contains("9500")))
				opt_low_spec=true;
	}

	public IEnumerator Start(){
		if(Demo){
			// Yields once per frame until the Play Demo button clears demo_wait.
			while(demo_wait){
				demo_wait_timer-=Time.deltaTime;
				yield return 0;
			}
			customerok=true;
			loadLocalLevels();
			setSound();
			Application.LoadLevel("_Title");
		}
		else{
			if (iWoz==null||iWoz==""){
				audioclip.audio.Stop();
				Application.LoadLevel("_Register");
				yield break;
			}
			if(iWoz=="WebPlayer"){
				setSound();
				yield return StartCoroutine(loadUserLevels("no"));
				Application.LoadLevel("_Title");
				yield break;
			}
			
			// The coroutine must finish before customerok is read, because getCustomerOk sets it.
			yield return StartCoroutine(getCustomerOk());
			if(!customerok){
				audioclip.audio.Stop();
				Application.LoadLevel("_Register");
				yield break;
			}
			if (customerok){
				loadLocalLevels();
				setSound();
				if(opt_loaduserlevels){
					yield return StartCoroutine(loadUserLevels("yes"));
				}
				Application.LoadLevel("_Title");
			}
		}
	}
	
	public void Update(){
		// Uses real time so pausing or time scaling does not skew it; a 0.025 s gap gives 1/0.025
		// = 40 and "40 fps".
		fps = 1/(Time.realtimeSinceStartup-fpsLastTime);
		fpsLastTime = Time.realtimeSinceStartup;
		fps_string = Mathf.Round(fps)+" fps";
	}

	/// <summary>
	/// Reads scene objects named Level0 to Level9 through fileIO.GOread; missing objects are
	/// skipped and the read result is ignored.
	/// </summary>
	public void loadLocalLevels(){
		int numLevels = 10;

		for ( int i = 0; i < numLevels; i++){
			if(GameObject.Find("Level"+i)){
				GameObject lobj = GameObject.Find("Level"+i).gameObject;
				if(lobj){
					if(fileIO.GOread(lobj,i)){
					}
				}
			}
		}
	}
		
	public void OnGUI(){
		GUI.skin = mySkin;
		
		if(demo_wait){
			GUI.DrawTexture(new Rect(Screen.width/2-(640/2),Screen.height/2-(480/2),640,480),demo_startup);
			// Only the Play Demo button is greyed out, because GUI.enabled is restored straight
			// after it.
			if(demo_wait_timer>0) GUI.enabled=false;
			if(GUI.Button(new Rect(Screen.width/2-200,Screen.height/2+180,150,30),"Play Demo")){demo_wait=false;}
			GUI.enabled=true;
			if(GUI.Button(new Rect(Screen.width/2+50,Screen.height/2+180,150,30),"Buy Full Version")){Application.OpenURL("http://games.example/circuitdefenders.aspx");}
		}
		if(Application.isEditor){
			GUI.Label(new Rect(Screen.width-60,Screen.height-48,60,24),""+Screen.width+"x"+Screen.height);
		}
		// loadinglevels is set and cleared by loadUserLevels, so the status text and bar show only
		// while it runs.
		if(loadinglevels){
			GUI.Label(new Rect(Screen.width/2-200,Screen.height/2 -40,400,20),loadinglevelsstatus,("TOWER_CENTER_W"));
			GUI.Box(new Rect(Screen.width/2-200,Screen.height/2 -20,400,40),"","D_BOX_SQUARE_LOADER");
			GUI.DrawTexture (new Rect(Screen.width/2-200,Screen.height/2-20,whiteloaderbarlength,40),whiteloaderbar);
		}
		
	}
	
	/// <summary>
	/// myLevels is "no" for the public count stored in onlineLevelNum, or "yes" for the player's
	/// own levels; any other value still downloads but leaves the status and bar unchanged.
	/// </summary>
	public IEnumerator loadUserLevels(string myLevels){
		loadinglevels=true;
		loadinglevelsstatus = "ACCESSING QUAMELIN GAME SERVER";
		whiteloaderbarlength=0;
		yield return new WaitForSeconds(1);
		float timeout=0.0f;
		int levels=0;
		int myLevelNum=0;
		
		string countUrl = "http://games.example/circuitdefenders/levels/getlevelcount_15.asp";
		WWWForm countForm = new WWWForm();
		countForm.AddField("userid", PlayerPrefs.GetString("userid"));
		countForm.AddField("mine", myLevels);
		countForm.AddField("levelversion", levelversion);
		WWW www = new WWW(countUrl, countForm);		
		
		// Waits up to 5 seconds; a request whose progress has not reached 1 by then is handled as
		// an error and no levels load.
		while((www.progress<1.0f)&&(timeout<5.0f)){
			timeout+=Time.deltaTime;
			yield return 0;
		}
		if(www.error!=null || www.progress<1){
			loadinglevelsstatus = "ERROR ACCESSING QUAMELIN GAME SERVER - SKIPPING LEVEL LOAD";
			yield return new WaitForSeconds(1);
		}
		else{
			// The response body must parse as an int; anything else reports no levels.
			if(www.data != null && int.TryParse(www.data, out levels)){
				if(myLevels=="no"){
					onlineLevelNum = levels;
					loadinglevelsstatus = ("FOUND "+levels)+" USER LEVELS";
				}
				else if(myLevels=="yes"){
					myLevelNum = levels;
					loadinglevelsstatus = ("FOUND "+levels)+" OF YOUR LEVELS";
				}
			}
			else{
				levels=0;
				loadinglevelsstatus = "NO LEVELS FOUND";
				yield return new WaitForSeconds(1);
			}		
		}
		if(levels>0){
			for (int i=0;i<levels;i++){
				loadinglevelsstatus = ("LOADING USER LEVEL "+(i+1))+" of "+levels;
				string url = "http://games.example/circuitdefenders/levels/getlevels_15.asp";
				WWWForm form = new WWWForm();
				form.AddField("userid", PlayerPrefs.GetString("userid","webplayer"));
				form.AddField("mine", myLevels);
				form.AddField("levelversion", levelversion);
				form.AddField("level_num", i+1);
				www = new WWW(url, form);
				timeout=0.0f;
				// Each level gets its own 6-second limit, so a slow level is skipped without
				// ending the loop.
				while(!www.isDone&&(timeout<6.0f)){
					timeout+=Time.deltaTime;
					yield return 0;
				}
				if(www.progress==1 && www.error==null){
					fileIO.wwwload(www.data, myLevels);
					// Fills the bar in proportion to levels done; the third of 10 levels gives
					// 400*3/10 = 120 pixels.
					if(myLevels=="no")
						whiteloaderbarlength=(400*((float)(i+1)/onlineLevelNum));
					else if(myLevels=="yes")
						whiteloaderbarlength=(400*((float)(i+1)/myLevelNum));
				}
				else{
					// A failed level is skipped and logged to debugtext, and the loop continues
					// with the next one.
					loadinglevelsstatus = "Error LOADING LEVEL "+(i+1)+" - SKIPPING";
					yield return new WaitForSeconds(1);
					debugtext +="Could not load level "+(i+1)+"\n";
				}
			}
		}
		loadinglevels=false;
	}
	
	/// <summary>
	/// Posts the favourite change, and on success removes the entry at levelToPlay and steps
	/// levelToPlay back so it still points into the shorter list.
	/// </summary>
	public IEnumerator doFavourites(int lvl,string action,int s3levelid){
		string url = "http://games.example/circuitdefenders/levels/setfav_15.asp";
		WWWForm form = new WWWForm();
		form.AddField("levelid", lvl);
		form.AddField("action", action);
		form.AddField("userid", PlayerPrefs.GetString("userid"));		
		WWW www = new WWW(url,form);
		yield return www;
		if(www.error==null){
			s3Levels.RemoveAt(levelToPlay);
			if(levelToPlay>0) levelToPlay-=1;
		}
	}

	/// <summary>
	/// On success sets lUploaded to 0 for "minus" or 1 for "plus" and writes the changed entry back
	/// at the same index.
	/// </summary>
	public IEnumerator doSharing(int lvl, string action, int s3levelid){
		string url = "http://games.example/circuitdefenders/levels/setshare_15.asp";
		WWWForm form = new WWWForm();
		form.AddField("levelid", lvl);
		form.AddField("action", action);
		form.AddField("userid", PlayerPrefs.GetString("userid"));
		WWW www = new WWW(url,form);
		yield return www;
		if(www.error==null){
			LevelDetails ld = (LevelDetails)s3Levels[s3levelid];
			if(action=="minus") ld.lUploaded=0;
			else if(action=="plus") ld.lUploaded=1;
			s3Levels[s3levelid] = ld;
		}
	}
	
	/// <summary>
	/// Caps the requested level at the player's volume; with opt_volume 0.3 a request of 0.5 plays
	/// at 0.3.
	/// </summary>
	public void music_volume(float v){
		if(v<=opt_volume)
			audioclip.audio.volume = v;
		else
			audioclip.audio.volume = opt_volume;

	}
	public void music_stop(){
		if(audioclip.audio.isPlaying) audioclip.audio.Stop();
	}
	public void music_start(){
		if(can_music()&&(!audioclip.audio.isPlaying)) audioclip.audio.Play();
	}
	public void OnApplicationQuit(){
		audioclip.audio.Stop();
	}

	/// <summary>
	/// opt_sound 0 or 1 stops music, 2 or 3 starts it.
	/// </summary>
	public void setSound(){
		if(opt_sound<2) instance.music_stop();
		else instance.music_start();
	}
		
	/// <summary>
	/// Together with can_music this gives opt_sound 0 = none, 1 = effects only, 2 = music only, 3 =
	/// both.
	/// </summary>
	public bool can_sfx(){
		if(opt_sound == 1 || opt_sound == 3)return true;
		else return false;
	}
	public bool can_music(){
		if(opt_sound > 1)return true;
		else return false;
	}

	/// <summary>
	/// Any finished answer other than "99" allows play, and a request still unfinished after 5
	/// seconds also leaves customerok true.
	/// </summary>
	public IEnumerator getCustomerOk(){
		string url = "http://games.example/checkcustomerok.asp";
		WWWForm form = new WWWForm();
		form.AddField("who",iWoz);
		float timeout=0.0f;
		
		mess += "checking customer via www\n";
		WWW stats = new WWW(url, form);
		
		while((stats.progress<1)&&(timeout<5.0f)){
			timeout+=Time.deltaTime;
			yield return 0;
		}
		if(stats!=null){
			if(stats.isDone==false){
				customerok=true;
			}
			else{
				if(stats.data!=null){
					// "99" rejects the customer and wipes the stored iWoz, so the next launch goes
					// to _Register.
					if(stats.data.ToString()=="99"){
						PlayerPrefs.SetString("iWoz","");
						customerok=false;
					}
					else{
						customerok=true;
					}
				}
			}
		}
		else{
			customerok=true;

		}
	}	
	
	/// <summary>
	/// Falls back to the text "webplayer" when the request fails.
	/// </summary>
	public IEnumerator getIP(){
		WWW www = new WWW("http://games.example/circuitdefenders/getIP.asp");
		yield return www;
		if(www.error==null){
			myIP = www.data;
		}
		else{
			myIP = "webplayer";
		}
		print(myIP);
	}
		
	/// <summary>
	/// Ramps fader by frame time, so a full fade takes about one second; dir values other than "IN"
	/// or "OUT" leave it untouched.
	/// </summary>
	public IEnumerator doFader(string dir){
		if(dir=="IN"){
			fader=0;
			while(fader<1){
				yield return 0;
				fader+=Time.deltaTime;
			}
			fader=1;
		}
		else if(dir=="OUT"){
			fader=1;
			while(fader>0){
				yield return 0;
				fader-=Time.deltaTime;
			}
			fader=0;			
		}
	}
	
	/// <summary>
	/// Any playing track is stopped first; an unknown track name leaves music stopped, and
	/// music_volume clamps each preset level to opt_volume.
	/// </summary>
	public void playMusicTrack(string track){
		if(opt_sound>1){
			if(audioclip.audio.isPlaying) audioclip.audio.Stop();
			switch (track){
				case "menu":
					music_volume(0.5f);
					audioclip.audio.clip = track_menu;
					audioclip.audio.Play();
					audioclip.audio.loop = true;
					break;
				case "slow":
					music_volume(0.2f);
					audioclip.audio.clip = track_game_slow;
					audioclip.audio.Play();
					audioclip.audio.loop = true;
					break;
				case "fast":
					music_volume(0.1f);
					audioclip.audio.clip = track_game_fast;
					audioclip.audio.Play();
					audioclip.audio.loop = true;
					break;
			}
		}
	}

	/// <summary>
	/// Returns false when any listed word appears anywhere in the text, ignoring case, and true
	/// otherwise.
	/// </summary>
	public bool checkBadnames(string word){
		string[] badwords = new string[]{
		"fuck", "cunt", "asshole", "bitch", "shtoop", "slut", "whore", "cock", "pussylicker",
		"fart", "slag", "rooter", "suck", "tits", " bum", "shlong", "slag", " poo ", "shit",
		"piss", "urine", "diareaha", "turd", "gonads", "clitorous", "labia", "crap",
		"wanker", "arse ", "fanny", "sperm", "sprog", " cum ", "phuck", "phuk", " suk ", " suks ", "jism",
		"dick", "penis", "carnalingus", "cunilingus", "testicles", "rectum", "gooch",
		"poofter", " gay ", "lesbian", "homosexual", "pillowbiter", "donutpuncher", "urinate",
		"f u c k", "c u n t", " cock", "cock ", " cock", " fuk", " fuc", "fuk ", "fuc ",
		"poobum", " arse", "FUCK","FUCK BUSH","Bitch"};
		
		for(int b=0;b<badwords.Length;b++){
			// Plain substring matching, so listed words inside longer words also match; entries
			// with spaces only match at word edges.
			int i = word.ToLower().IndexOf(badwords[b].ToLower());
			if(i>-1)
				return false;
		}
		return true;
	}
}
