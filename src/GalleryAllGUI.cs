/*
 * Shows a paged gallery of user levels fetched from a game server and lets the player copy one
 * into the level builder. Start launches loadGallery, which asks the server for a total count and
 * then for one page of level records starting at filterNumber. Each record goes into userLevels
 * and starts its own getThumbnail download. OnGUI reads the shared flags loadinglevels and
 * readyPage to choose between a status message and the thumbnail grid; its Previous and Next
 * buttons move filterNumber by six and reload. doFader and OptFade drive the alpha values for the
 * full-screen glow overlay and the pulsing hint line.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GalleryAllGUI : MonoBehaviour {

	public GUISkin mySkin;
	public Texture2D menu_background;
	public Texture2D menu_background_glow;
	public Texture2D main_logo;
	public Texture2D thumbnailLoading;
	/// <summary>
	/// Alpha of the glow overlay drawn over the whole screen; at 1 it hides the gallery, and at or
	/// below 0 it is not drawn.
	/// </summary>
	private float fader = 0.0f;
	/// <summary>
	/// Pulse alpha for the hint line under each thumbnail row, cycled forever by OptFade.
	/// </summary>
	private float opt_fader = 0.0f;
	private int helpPage = 1;
	private bool loadinglevels = false;
	private string loadinglevelsstatus = "";
	private string levelstext = "";
	private int cur = 0;
	/// <summary>
	/// Total level count reported by the server; Next stays enabled only while filterNumber+6 is
	/// below it.
	/// </summary>
	private int recs = 0;
	private bool readyPage = false;
	/// <summary>
	/// Zero-based index of the first level on the current page, always moved in steps of six.
	/// </summary>
	private int filterNumber = 0;
	private string debugText = "";

	
	/// <summary>
	/// Holds userLevelDetails entries; an entry's index must stay the same as the index handed to
	/// getThumbnail for it.
	/// </summary>
	private System.Collections.ArrayList userLevels = new System.Collections.ArrayList();
	
	private bool kill = false;
	
	public IEnumerator Start () {
		StartCoroutine(loadGallery());
		// Only the fade-in is awaited, so gallery loading runs alongside it, and the hint pulse
		// starts once the screen is visible.
		yield return StartCoroutine(doFader("IN"));
		StartCoroutine(OptFade());
		
	}
	
	
	public IEnumerator OptFade(){
		while(true){
			while(opt_fader<1){
				yield return null;
				opt_fader += Time.deltaTime*2;
			}
			// The alpha rises at two units per second to 1, jumps to 0.8, falls to 0.2, then snaps
			// to 0, so each turn is a jump rather than a smooth ease.
			opt_fader=0.8f;
			while(opt_fader>0.2f){
				yield return null;
				opt_fader -= Time.deltaTime*2;
			}
			opt_fader=0.0f;
		}
		
	}
	
	
	public void OnGUI(){
		GUI.skin=mySkin;
		GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),menu_background);

		GUI.Box(new Rect(Screen.width/2-300,Screen.height/2-220,600,390),"User Level Gallery","D_BOXFRAME_WHITE");
		
		GUILayout.BeginArea (new Rect(Screen.width/2-290,Screen.height/2-200,580,390));	
		if(loadinglevels){
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			  	GUILayout.BeginHorizontal();
			  	GUILayout.FlexibleSpace();
			    	GUILayout.Label(loadinglevelsstatus);
			    GUILayout.FlexibleSpace();	
			  	GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		}else{
			
			GUILayout.BeginVertical();
			GUILayout.Space(10);
				// GUI.enabled stays in force for every control drawn after it, so thumbnails
				// cannot be clicked until a page has finished loading.
				if(readyPage){
					GUI.enabled=true;
				}else{
					GUI.enabled=false;
				}
				if(userLevels.Count>0){
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					int counter=0;
					for(int i=0; i<userLevels.Count; i++){
						userLevelDetails level = (userLevelDetails)userLevels[i];
						GUILayout.BeginVertical();
						// Clicks do nothing when GameManager.Demo is true.
						if(GUILayout.Button(level.lThumbnail,"levelthumbnail",GUILayout.Width(168),GUILayout.Height(128)) && !GameManager.Demo){
								StartCoroutine(upgradeUserLevel(level.lID));
								StartCoroutine(loadGallery());
						}
						GUILayout.Label(level.lName+"\nBy "+level.lOwner,GUILayout.Width(160),GUILayout.Height(40));
						GUILayout.EndVertical();
						GUILayout.FlexibleSpace();
						counter++;
						// After every third thumbnail the row is closed, a hint line is drawn at
						// opt_fader alpha, and a new row is opened. With four levels, the hint
						// appears under the first row only, and the fourth level sits alone in the
						// row closed after the loop.
						if(counter==3){
							GUILayout.EndHorizontal();
							
							Color tempStyleColor = GUI.color;
			             	tempStyleColor.a = opt_fader;
			             	GUI.color = tempStyleColor;
							
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							if(readyPage){
								if(!GameManager.Demo){
									GUILayout.Label("CLICK CIRCUIT thumbnail to add level to game","TOWER_CENTER",GUILayout.Height(20));
								}else{
									GUILayout.Label("user levels are not playable in the demo","TOWER_CENTER",GUILayout.Height(20));
								}
							}
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.Space(5);
							
							// Restores full opacity so the next row of thumbnails is not drawn
							// faded.
							tempStyleColor = GUI.color;
			             	tempStyleColor.a = 1.0f;
			             	GUI.color = tempStyleColor;
							
							
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
						}
					}
					GUILayout.EndHorizontal();
				}
			GUILayout.EndVertical();
		}

		GUILayout.EndArea ();
		
		GUILayout.BeginArea (new Rect(Screen.width/2-290,Screen.height/2+180,580,40));	
		
		GUILayout.BeginHorizontal();
			if(filterNumber>0 && readyPage){
				GUI.enabled=true;
			}else{
				GUI.enabled=false;
			}
			if(GUILayout.Button("Previous",GUILayout.Width(100), GUILayout.Height(30))){
				filterNumber-=6;
				StartCoroutine(loadGallery());
			}
			// Next is enabled only if levels remain past this page. For example, filterNumber 6
			// with recs 13 gives 12<13, so it is enabled; with recs 12 it is not.
			if((filterNumber+6)<recs && readyPage){
				GUI.enabled=true;
			}else{
				GUI.enabled=false;
			}
			if(GUILayout.Button("Next",GUILayout.Width(100), GUILayout.Height(30))){
				filterNumber+=6;
				StartCoroutine(loadGallery());
			}
			// Re-enables the GUI so MAIN MENU can be clicked even while a page is loading.
			GUI.enabled=true;
			GUILayout.FlexibleSpace();
			
			GUILayout.Label(levelstext,"TOWER_CENTER_W",GUILayout.Height(30));
			
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("MAIN MENU",GUILayout.Width(100), GUILayout.Height(30))){
						StartCoroutine(gotoLevel("menu"));
			}
		GUILayout.EndHorizontal();
		GUILayout.EndArea ();
		
		// Drawn after everything else so the fade covers the whole screen.
		if(fader>0){
			Color tempStyleColor = GUI.color;
             	tempStyleColor.a = fader;
             GUI.color = tempStyleColor;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),menu_background_glow);
		}
		
		GUI.Label (new Rect(10, 10, Screen.width, Screen.height), debugText);

	}
	
	
	
	/// <summary>
	/// Posts the stored userid and the level id, then passes the response text to fileIO.wwwload
	/// with "yes". On error it only prints a message.
	/// </summary>
	public IEnumerator loadUserLevel(int levelid){
		string url = "http://games.example/circuitdefenders/levels/getuserlevel2.asp";
		WWWForm form = new WWWForm();
		form.AddField("userid",PlayerPrefs.GetString("userid"));
		form.AddField("levelid",levelid);
		WWW www = new WWW(url, form);

		float elapsedTime = 0.0f;

		// Wait until the download is done
		yield return www;
		// yield return www already waits for the request to finish, so this six-second loop
		// normally exits at once.
		while((!www.isDone) && (elapsedTime < 6.0f)){
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		if(www.error != null) {
			print("Could not load gallry level ");
		}else{
			fileIO.wwwload(www.data, "yes");		
		}
	}
	
	
	
	
	
	/// <summary>
	/// Requests a copy of the level. On success it passes the text to fileIO.wwwloadcopy, points
	/// GameManager.levelToEdit at the last entry of GameManager.s3Levels, and loads the level
	/// builder scene.
	/// </summary>
	public IEnumerator upgradeUserLevel(int levelid){
		string url = "http://games.example/circuitdefenders/levels/getuserlevel_copy.asp";
		WWWForm form = new WWWForm();
		form.AddField("userid",PlayerPrefs.GetString("userid"));
		form.AddField("levelid",levelid);
		WWW www = new WWW(url, form);

		float elapsedTime = 0.0f;

		// Wait until the download is done
		yield return www;
		while((!www.isDone) && (elapsedTime < 6.0f)){
			elapsedTime += Time.deltaTime;
			yield return null;
		}
		
		if(www.error == null) {
			print(www.data);
			fileIO.wwwloadcopy(www.data, "no");
			GameManager.levelToEdit=GameManager.s3Levels.Count-1;
			Application.LoadLevel("_LevelBuilder");
		}else{
			print("Could not load gallry level ");
		}
	}
	
	
	
	public IEnumerator loadGallery(){
		// Waits for the end of the frame before clearing state, so the current OnGUI pass is not
		// drawing a list that empties midway.
		yield return new WaitForEndOfFrame();
		debugText="Loading gallery...\n";
		loadinglevels=true;
		readyPage=false;
		loadinglevelsstatus="ACCESSING QUAMELIN GAME SERVER";
		float elapsedTime = 0.0f;
		int numLevels = 0;
		// After this clear, thumbnail downloads still running from an earlier page fail the
		// index-and-ID check in getThumbnail and are dropped.
		userLevels.Clear();
		
		string countUrl="http://games.example/circuitdefenders/levels/getlevelcounta.asp";
		WWWForm countForm = new WWWForm();
		countForm.AddField("userid",PlayerPrefs.GetString("userid"));
		countForm.AddField("mine","no");
		countForm.AddField("levelversion",GameManager.levelversion);
		
		debugText+="Getting Level Count\n";
		WWW countWww = new WWW(countUrl, countForm);
		

					
		// Polls progress for at most five seconds. A request that is still unfinished by then is
		// handled the same as an error.
		while(countWww.progress < 1.0f && elapsedTime < 5.0f){
			elapsedTime += Time.deltaTime;
			yield return null;
		}
						
		if(countWww.error != null || countWww.progress < 1.0f) {
			debugText+="Error getting to S3 server to get level count!\n";
			loadinglevelsstatus="ERROR ACCESSING QUAMELIN GAME SERVER";
			yield return new WaitForSeconds(1);
		}else{
			if(countWww.isDone){
				// A reply that is not numeric leaves numLevels at 0, so the page request below is
				// skipped.
				if(countWww.data!=null && int.TryParse(countWww.data, out numLevels))	{
					recs=numLevels;
					debugText+=recs+" levels found\n";	
				}else{
					debugText+="no levels found\n";	
					numLevels=0;
					loadinglevelsstatus = "NO LEVELS FOUND";
					yield return new WaitForSeconds(1);
				}		
			}	
		}
		
		loadinglevels=false;
			
		
		if(numLevels>0){
			int amountPage;
			// amountPage is the smaller of numLevels and filterNumber+6. For example, filterNumber
			// 6 and numLevels 10 give 10, so the label reads "(7 - 10) of 10 Levels".
			if(numLevels>(filterNumber+6)){amountPage=(filterNumber+6);}else{amountPage=numLevels;}
			loadinglevelsstatus="LOADING THUMBNAILS "+(filterNumber+1)+" - "+amountPage;
			levelstext="("+(filterNumber+1)+" - "+amountPage+") of "+numLevels+" Levels";
			debugText+="going to grab: "+levelstext;
			string url="http://games.example/circuitdefenders/levels/getgallerya.asp";
			WWWForm form = new WWWForm();
			form.AddField("userid",PlayerPrefs.GetString("userid"));
			form.AddField("levelversion",GameManager.levelversion);
			form.AddField("level_num",filterNumber);
			form.AddField("level_count",amountPage);
			WWW www = new WWW(url, form);

			// Wait until the download is done
			elapsedTime = 0.0f;
			
			while((!www.isDone) && (elapsedTime < 5.0f)){
				elapsedTime += Time.deltaTime;
				yield return null;
			}
			
			if(www.error != null || !www.isDone) {
				debugText+="error accessing S3 server to grab level data\n";
				loadinglevelsstatus="ERROR ACCESSING QUAMELIN GAME SERVER";
				yield return new WaitForSeconds(2);
			}else{
				if(www.data!=null){
					debugText+="clearing use levels array\n";
					string[] levelHolder;
					// Records are separated by newlines, and fields by '|' as id, name and owner.
					// The last piece after the split is skipped, since the reply is expected to
					// end with a newline.
					levelHolder = www.data.Split('\n');
					debugText+="have new level data\n";
					for(int a=0; a<levelHolder.Length-1;a++){
						debugText+="splitting new level data\n";
						string[] levelArray = levelHolder[a].Split('|');
						userLevelDetails newLevel = new userLevelDetails();

						// int.Parse throws on a non-numeric id, which ends this coroutine before
						// readyPage is set.
						newLevel.lID = int.Parse(levelArray[0]);
						newLevel.lName=levelArray[1];
						newLevel.lOwner=levelArray[2];
						
						
						newLevel.lThumbnail=thumbnailLoading;

						userLevels.Add(newLevel);
						
						// The list index and the level id are both passed so the thumbnail can be
						// checked against the list before it is stored.
						StartCoroutine(getThumbnail(userLevels.Count-1, newLevel.lID));
						debugText+="levelid "+levelArray[0]+" done!\n";
					}
				}else{
					numLevels=0;
					loadinglevelsstatus = "NO LEVELS FOUND";
					yield return new WaitForSeconds(1);
				}
			}
		}

		
	
		// Set even after errors, so the page controls become clickable again in every case.
		readyPage=true;
	}
	
	
	/// <summary>
	/// Downloads the level's PNG and loads it into a new 160x120 texture. It stores the texture
	/// only if slot s3level still exists and still holds the same level id.
	/// </summary>
	public IEnumerator getThumbnail(int s3level, int levelid){
		string url = "http://games.example/circuitdefenders/levels/images/level_"+levelid+".png";

		Texture2D temp = new Texture2D(160,120);
		WWW www = new WWW (url);
		yield return www;
		if(userLevels.Count>s3level && ((userLevelDetails)userLevels[s3level]).lID==levelid){
			www.LoadImageIntoTexture(temp);
			((userLevelDetails)userLevels[s3level]).lThumbnail=temp;
		}
	}
	
	/// <summary>
	/// "IN" moves fader from 1 down past 0, and "OUT" moves it from 0 up to 1, each at two units
	/// per second, so a fade takes about half a second. Any other string does nothing.
	/// </summary>
	public IEnumerator doFader(string dir){
		if(dir=="IN"){
			fader=1.0f;
			while(fader>0){
				fader-=Time.deltaTime*2;
				yield return null;
			}
		}else{
			if(dir=="OUT"){
				fader=0.0f;
				while(fader<1.0f){
					fader+=Time.deltaTime*2;
					yield return null;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Fades out, then loads the scene named by the key. The option keys instead set GameManager
	/// flags and fade back in. An unknown key leaves the screen faded out.
	/// </summary>
	public IEnumerator gotoLevel (string level){
		yield return StartCoroutine(doFader("OUT"));
		switch (level) {
			case "scores":
				Application.LoadLevel("_Scores");
				break;
			case "menu":
				Application.LoadLevel("_Title");
				break;
			case "levelbuilder":
				Application.LoadLevel("_LevelBuilder");
				break;
			case "sandbox":
				Application.LoadLevel("_Sandbox");
				break;
			case "gameoptions":
				GameManager.opt_gameoptions=true;
				yield return StartCoroutine(doFader("IN"));
				break;
			case "instructions":
				GameManager.opt_instructions=true;
				yield return StartCoroutine(doFader("IN"));
				break;
			case "revmenu":
				GameManager.opt_instructions=false;
				GameManager.opt_gameoptions=false;
				yield return StartCoroutine(doFader("IN"));
				break;
				
		}
	}
	
	public void Main () {
		
	}
	
}
