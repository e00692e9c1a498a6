/*
 * Shows a paged gallery of user-made levels fetched from a web server, laid out as a grid of
 * thumbnails, and downloads a level into the game when its thumbnail is clicked. Start launches
 * loadGallery and the screen fade-in. loadGallery first asks for the total level count, then
 * requests one page of up to six entries and starts one getThumbnail coroutine per entry. Each
 * getThumbnail call swaps the shared placeholder image for the downloaded one. OnGUI draws from
 * the shared userLevels list and the status fields these coroutines update, and readyPage disables
 * the buttons while a load is in progress.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One gallery entry; lThumbnail starts as the shared placeholder texture and is later replaced by
/// its downloaded image.
/// </summary>
[Serializable]
public class userLevelDetails
{
	public int lID;
	public string lName;
	public string lOwner;
	public int lDownloads;
	public Texture2D lThumbnail;
}

[Serializable]
public class GalleryGUI : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture2D menu_background;
	public Texture2D menu_background_glow;
	public Texture2D main_logo;
	public Texture2D thumbnailLoading;

	/// <summary>
	/// Alpha of the full-screen glow overlay; it is drawn only while above 0.
	/// </summary>
	private float fader = 0;

	/// <summary>
	/// Alpha of the pulsing hint line, driven by OptFade.
	/// </summary>
	private float opt_fader = 0;

	private int helpPage = 1;

	private bool loadinglevels = false;
	private string loadinglevelsstatus = string.Empty;

	/// <summary>
	/// Appended to the box title, for example "(7 - 12) of 14 Levels".
	/// </summary>
	private string levelstext = string.Empty;
	private int cur =0;
	/// <summary>
	/// Total level count reported by the server; it decides whether Next is enabled.
	/// </summary>
	private int recs = 0;
	/// <summary>
	/// False while loadGallery is running, which disables the thumbnails and paging buttons.
	/// </summary>
	private bool readyPage = false;
	/// <summary>
	/// Zero-based position of the first level on the current page, moved in steps of six.
	/// </summary>
	private int filterNumber = 0;
	private string debugText = string.Empty;
	/// <summary>
	/// Entries are matched by index in getThumbnail, so their positions matter.
	/// </summary>
	private ArrayList userLevels = new ArrayList();
	private bool kill = false;
	/// <summary>
	/// Indexed by GameManager.userGalleryFilter, which is also sent to the server as sortfilter.
	/// </summary>
	private string[] filterList = new [] {"Most Downloaded","Least Downloaded","Level Name Ascending","Level Name Descending","Owner Ascending","Owner Descending","Date Newest First","Date Oldest First"};

	/// <summary>
	/// The gallery load is not awaited, but the fade-in is, so the hint pulse starts only once the
	/// fade-in has finished.
	/// </summary>
	public IEnumerator Start() 
	{
		StartCoroutine(loadGallery());
		yield return StartCoroutine(doFader("IN"));
		StartCoroutine(OptFade());
	}
	
	/// <summary>
	/// Runs forever: it rises from 0 to 1 at 2 per second (about 0.5 s), jumps to 0.8, falls to 0.2
	/// (about 0.3 s), then restarts from 0.
	/// </summary>
	public IEnumerator OptFade() {
		while (true)
		{
			opt_fader = 0;
			while (opt_fader < 1)
			{
				yield return null;
				opt_fader += Time.deltaTime * 2;
			}
			opt_fader = 0.8f;
			while (opt_fader > 0.2f)
			{
				yield return null;
				opt_fader -= Time.deltaTime * 2;
			}
		}
	}
	
	public void OnGUI (){
		GUI.skin = mySkin;

		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background);

		GUI.Box(new Rect(Screen.width/2 - 300,Screen.height/2 - 220,600,415), "User Level Gallery :: " + levelstext,"D_BOXFRAME_WHITE");

		GUILayout.BeginArea(new Rect(Screen.width/2 - 290,Screen.height/2 - 200,580,410));
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		if (readyPage)
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}

		if (userLevels.Count > 0)
		{
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			// rowcounter is never reset, so a row break happens only after the third item; with at
			// most six entries this gives two rows of three.
			int rowcounter = 0;
			for (int i=0;i<userLevels.Count;i++)
			{
				userLevelDetails item = (userLevelDetails)userLevels[i];
				GUILayout.BeginVertical();
				
				if (GUILayout.Button(item.lThumbnail,"levelthumbnail",GUILayout.Width(168),GUILayout.Height(128)))
				{
					// In demo mode clicks do nothing; otherwise the level download and a gallery
					// reload run side by side.
					if (!GameManager.Demo)
					{
						StartCoroutine(loadUserLevel(item.lID));
						StartCoroutine(loadGallery());
					}
				}
				GUILayout.Label(item.lName + "\n" + "By " + item.lOwner + "\n" + "Downloads: " + item.lDownloads, GUILayout.Width(160), GUILayout.Height(50));
				GUILayout.EndVertical();
				GUILayout.FlexibleSpace();
				rowcounter++;
				if (rowcounter==3) 
				{
					GUILayout.EndHorizontal();
					GUILayout.Space(3);
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
				}
			}
			GUILayout.EndHorizontal();

			// The hint line takes the pulsing alpha, which is set back to 1 afterwards so later
			// controls draw opaque.
			Color c = GUI.color;
			c.a = opt_fader;
			GUI.color = c;

			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (readyPage)			
				if (GameManager.Demo)			
					GUILayout.Label("user levels are not playable in the demo","TOWER_CENTER",GUILayout.Height(20));			
				else 							
					GUILayout.Label("CLICK CIRCUIT thumbnail to add level to game","TOWER_CENTER",GUILayout.Height(20));

			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();

			GUILayout.Space(5);

			c = GUI.color;
			c.a = 1;
			GUI.color = c;
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();

		// Drawn over the grid area for as long as loadinglevels stays set.
		if (loadinglevels) GUI.Label(new Rect(Screen.width/2 - 290,Screen.height/2 - 30,580,20),loadinglevelsstatus,"labelC");
		
		GUILayout.BeginArea(new Rect(Screen.width/2 - 290,Screen.height/2 + 200,580,40));
		GUILayout.BeginHorizontal();

		// Previous is enabled only when the page does not start at the first level.
		if (filterNumber>0 && readyPage)
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}

		if (GUILayout.Button("Previous", GUILayout.Width(90), GUILayout.Height(30)))
		{
			// Example: a page starting at 6 goes back to 0.
			filterNumber = filterNumber-6;
			StartCoroutine(loadGallery());
		}
		
		// Example: with filterNumber 6, recs 14 gives 12 < 14, so Next is enabled; recs 12
		// disables it.
		if ((filterNumber + 6) < recs && readyPage)
		{
			GUI.enabled = true;
		}
		else
		{
			GUI.enabled = false;
		}

		if (GUILayout.Button("Next", GUILayout.Width(90), GUILayout.Height(30)))
		{
			filterNumber = filterNumber + 6;
			StartCoroutine(loadGallery());
		}		

		// While loading, GUI.enabled stays false from the Next check, so the sort button is
		// disabled too.
		if (readyPage) GUI.enabled = true;
		GUILayout.FlexibleSpace();
		if (GUILayout.Button(filterList[GameManager.userGalleryFilter], GUILayout.Width(200), GUILayout.Height(30)))
		{
			GameManager.userGalleryFilter++;
			// Wraps after the eighth filter back to the first.
			if (GameManager.userGalleryFilter>filterList.Length-1) GameManager.userGalleryFilter = 0;
			StartCoroutine(loadGallery());
		}		
		
		GUILayout.FlexibleSpace();
		GUI.enabled = true;
		if (GUILayout.Button("MAIN MENU", GUILayout.Width(90), GUILayout.Height(30)))
		{
			StartCoroutine(gotoLevel("menu"));
		}
		GUILayout.EndHorizontal();
		GUILayout.EndArea();


				
		// Drawn last so the glow covers the whole screen during fades.
		if (fader > 0)
		{
			Color c = GUI.color;
			c.a = fader;
			GUI.color = c;
			
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), menu_background_glow);
		}
	}
	
	/// <summary>
	/// Posts the stored user id and the level id, waits up to 6 seconds, then passes the raw
	/// response to fileIO.wwwload; on error or timeout it only prints a message.
	/// </summary>
	public IEnumerator loadUserLevel(int levelid) 
	{
		string url = "http://games.example/circuitdefenders/levels/getuserlevel_15.asp";
		WWWForm form = new WWWForm();
		form.AddField("userid", PlayerPrefs.GetString("userid"));
		form.AddField("levelid", levelid);
		WWW www = new WWW(url,form);
		
		float error_timer = 0;
		while (!www.isDone && error_timer<6)
		{
			error_timer += Time.deltaTime;
			yield return null;
		}

		if (www.error == null && www.isDone) 
			fileIO.wwwload(www.data,"yes");
		else
			print ("Could not load gallery level");

		yield return null;
	}

	public IEnumerator loadGallery()
	{
		// The gallery is reset only after the current frame has finished rendering.
		yield return new WaitForEndOfFrame();
		debugText = "Loading gallery...\n";
		loadinglevels = true;
		readyPage = false;
		loadinglevelsstatus = "ACCESSING QUAMELIN GAME SERVER";
		
		float error_timer = 0;
		int numLevels = 0;
		// The placeholder is shared by every pending entry, so only downloaded textures are
		// destroyed.
		foreach (userLevelDetails old in userLevels) if (old.lThumbnail != thumbnailLoading) Destroy(old.lThumbnail);
		userLevels.Clear();
		
		//grab the level count
		string countUrl = "http://games.example/circuitdefenders/levels/getlevelcount_15.asp";
		WWWForm countForm = new WWWForm();
		countForm.AddField("userid", PlayerPrefs.GetString("userid"));
		countForm.AddField("mine","no");
		countForm.AddField("levelversion",GameManager.levelversion);
		
		debugText = debugText + "Getting Level Count\n";
		
		WWW countWww = new WWW(countUrl, countForm);
		
		// Waits up to 5 seconds of frame time for the count request.
		while(countWww.progress<1 && error_timer<5)
		{
			error_timer += Time.deltaTime;
			yield return null;
		}
		
		// On error or timeout the buttons come back after 1 s, and loadinglevels stays set so the
		// error text remains on screen.
		if (countWww.error != null || countWww.progress < 1)
		{
			debugText = debugText + "Error getting to S3 server to get level count!\n";
			loadinglevelsstatus = "ERROR ACCESSING QUAMELIN GAME SERVER";	
			yield return new WaitForSeconds(1);
			readyPage = true;
			yield break;
		}
		else
		{
			if (countWww.isDone)
			{
				// A missing or non-numeric reply leaves numLevels at 0 and leads to the no-levels
				// branch further down.
				if (countWww.data != null && int.TryParse(countWww.data, out numLevels))
				{
					recs = numLevels;
					debugText = debugText + recs + " levels found\n";
					
				}
				else
				{
					debugText = debugText + "no levels found\n";
					numLevels = 0;
					loadinglevelsstatus = "NO LEVELS FOUND";	
					yield return new WaitForSeconds(1);
				}
				
				
			}
		}	
		
		if (numLevels>0)
		{
			int lcnt = 0;
			// lcnt is the 1-based number of the last level shown. Example: with 14 levels, page 6
			// gives 12 ("7 - 12"), and page 12 gives 14 ("13 - 14").
			if (numLevels>filterNumber+6) lcnt = filterNumber+6;
			else lcnt = numLevels;
			//grab the levels
			loadinglevelsstatus = "LOADING THUMBNAILS " + (filterNumber+1) + " - " + lcnt;
			levelstext = "(" + (filterNumber+1) + " - " + lcnt + ") of " + numLevels + " Levels";
			debugText = debugText + "going to grab: " + levelstext;
			
			string url = "http://games.example/circuitdefenders/levels/getgallery_15.asp";
			WWWForm form = new WWWForm();
			form.AddField("userid", PlayerPrefs.GetString("userid"));
			form.AddField("levelversion",GameManager.levelversion);
			form.AddField("level_num", filterNumber);
			form.AddField("level_count", lcnt);
			form.AddField("sortfilter",GameManager.userGalleryFilter);
			
			WWW www = new WWW(url, form);
			
			error_timer = 0;
			while(!www.isDone && error_timer<5)
			{
				error_timer += Time.deltaTime;
				yield return null;
			}
			
			if (www.error != null || !www.isDone)
			{
				debugText = debugText + "error accessing S3 server to grab level data\n";
				loadinglevelsstatus = "ERROR ACCESSING QUAMELIN GAME SERVER";	
				yield return new WaitForSeconds(2);
			}
			else
			{
				if (www.data != null) 
				{
					debugText = debugText + "clearing use levels array\n";
					
					// Each line holds id|name|owner|downloads. The loop skips the last split
					// element, which is the empty text after a trailing newline.
					string[] levelData = www.data.Split('\n');
					debugText = debugText + "have new level data\n";
					
					for (int ldc=0;ldc<levelData.GetLength(0)-1;ldc++)
					{
						//splitting the data, level id, level name and level author
						string[] levelArray = levelData[ldc].Split('|');
						debugText = debugText + "splitting new level data\n";
						
						userLevelDetails l = new userLevelDetails();
						l.lID = int.Parse(levelArray[0]);
						l.lName = levelArray[1];
						l.lOwner = levelArray[2];
						l.lDownloads = int.Parse(levelArray[3]);
						// Each entry shows the placeholder until its own getThumbnail finishes.
						l.lThumbnail = thumbnailLoading;
						userLevels.Add(l);
						
						StartCoroutine(getThumbnail(userLevels.Count-1, l.lID));	
						
						debugText = debugText + "levelid " + levelArray[0] + " done!\n";
						
						
					}
				}
				else
				{
					numLevels = 0;
					loadinglevelsstatus = "NO LEVELS FOUND";	
					yield return new WaitForSeconds(1);
				}

				
			}
			// loadinglevels is cleared only on this path, once a count above zero has been
			// received.
			loadinglevels = false;		
			readyPage = true;
			
		}
		else
		{
			numLevels = 0;
			loadinglevelsstatus = "NO NEW USER LEVELS FOUND";	
			yield return new WaitForSeconds(1);
		}
		
		yield return null;

	}
	
	/// <summary>
	/// The download may finish after the gallery has been reloaded, so the image is used only if
	/// the same slot still holds the same level id; otherwise the new texture is destroyed.
	/// </summary>
	public IEnumerator getThumbnail(int s3level, int levelid) 
	{
		string url = "http://games.example/circuitdefenders/levels/thumbnails/level_" + levelid+ ".png";
		// LoadImageIntoTexture replaces both the size and the contents of this texture.
		Texture2D foundTexture = new Texture2D(160,120);
		WWW www = new WWW(url);
		yield return www;
		if (userLevels.Count>s3level && ((userLevelDetails)userLevels[s3level]).lID==levelid)
		{
			www.LoadImageIntoTexture(foundTexture);
			userLevelDetails level = (userLevelDetails)userLevels[s3level];
			level.lThumbnail = foundTexture;
			userLevels[s3level] = level;
		}
		else Destroy(foundTexture);
		yield return null;
	}

	/// <summary>
	/// "IN" moves fader from 1 to 0 and "OUT" from 0 to 1, each at 2 per second (about 0.5 s); any
	/// other string ends at once.
	/// </summary>
	public IEnumerator doFader(string dir) 
	{
		if (dir=="IN")
		{
			fader = 1;
			while (fader>0)
			{
				fader -= Time.deltaTime * 2;
				yield return null;
			}
		}
		else if (dir=="OUT")
		{
			fader = 0;
			while (fader<1)
			{
				fader += Time.deltaTime * 2;
				yield return null;
			}
		}
	}
	
	
	/// <summary>
	/// Always fades out first. Scene names load a new scene, while the option cases set GameManager
	/// flags and fade back in; unknown names leave the screen faded.
	/// </summary>
	public IEnumerator gotoLevel(string level) 
	{
		yield return StartCoroutine(doFader("OUT"));
		
		switch (level)
		{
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
				GameManager.opt_gameoptions = true;
				yield return StartCoroutine(doFader("IN"));			
				break;
			case "instructions":
				GameManager.opt_instructions = true;
				yield return StartCoroutine(doFader("IN"));			
				break;
			case "revmenu":
				GameManager.opt_instructions = false;
				GameManager.opt_gameoptions = false;
				yield return StartCoroutine(doFader("IN"));			
				break;
			default:
				break;
		}
		
	}
}
