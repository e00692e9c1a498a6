/*
 * Loads a saved level into the editor scene, checks the waypoint path every frame, and uploads the
 * result. Awake reads the selected level's stored waypoint and component strings from GameManager
 * and spawns the component prefabs. It then draws the path through drawWP. Update redraws whenever
 * the waypoint count changes and rebuilds the error list. That list is built from distance checks
 * and the two physics tests. Saving runs as a coroutine chain: uploadlevel grabs and shrinks a
 * screenshot and posts the level data, then starts UploadPNG with the returned level ID. The
 * numSaveStatus, showGUI and saveError fields pass progress and failures between these steps.
 */
using System;
using System.Linq;
using System.Collections;
using UnityEngine;

/// <summary>
/// One placed component, held in mapElements and serialized on upload. It stores a ground-plane
/// position, a Y rotation in degrees, and the prefab name used to find it again on load.
/// </summary>
[System.Serializable]
public class mapItem
{
	public Vector3 mPosition;
	public int mRotation;
	public string mItemName;
}

[System.Serializable]
public class LevelBuilderLogic : MonoBehaviour
{
	public Texture2D pngImage;
	
	public string guiHover = "";
	public bool showGUI = true;
	public bool showSaveStatus = false;
	/// <summary>
	/// Save progress: 1 when uploadlevel starts, 5 before the level post, 10 after it succeeds,
	/// then counted up toward 100 while the thumbnail uploads, and back to 0 when done.
	/// </summary>
	public int numSaveStatus = 0;
	public string saveError = "";
	
	public Transform mySelectedItem;
	public Transform myNewItem;
	public Transform wpoint;
	
	public int newLevelStyle = 1;
	public bool help = false;
	
	public Material baseRoadMaterial;
	public GameObject roadRenderer;
	
	public Texture2D[] style1_images;
	public Texture2D[] style1_images_o;
	public Transform[] style1_objects;
	
	public string helpTextMessage = "Level Editor Help";
	
	/// <summary>
	/// Vector3 path points in order; index 0 is the start and the last entry is the end.
	/// </summary>
	public ArrayList wayPoints = new ArrayList();
	public ArrayList mapElements = new ArrayList();
	/// <summary>
	/// Waypoint count last drawn by drawWP; Update redraws whenever wayPoints.Count differs from
	/// it.
	/// </summary>
	public int numWP = -1;
	
	public Transform bluetooth;
	public Transform cpu;
	private Transform final_cpu;
	private Transform final_bt;
	
	public int num_issues = 0;
	public string issues = "";
	
	/// <summary>
	/// Layers tested by checkIntersecting; -1 selects every layer.
	/// </summary>
	public LayerMask intersectMark 	= -1;
	public LayerMask intersectMarkWP 	= -1;
	
	public int boardColour = 0;
	public GameBoardHelp board;
	
	public void Awake()
	{
		help = false;
		
		// Only an existing level (index not -1) is rebuilt; otherwise the editor starts empty.
		if(GameManager.levelToEdit != -1)
		{
			LevelDetails my_level = (LevelDetails)GameManager.s3Levels[GameManager.levelToEdit];
			boardColour = my_level.lColor;
			board.swapMaterial(boardColour);
			
			// Stored format is '|'-separated entries, with waypoints as "x,z" and components as
			// "x,z,rotation,name".
			string[] levelWP = my_level.lWaypoints.Split('|');
			string[] levelMAP = my_level.lMapElements.Split('|');
			
			if(levelMAP.Length > 0)
			{
				for(int i = 0; i < levelMAP.Length; i++)
				{
					string[] anItem = levelMAP[i].Split(',');
					// Entries without exactly four parts are skipped, so an empty trailing entry
					// spawns nothing.
					if(anItem.Length == 4)// correct 4 part item
					{
						for(int k = 0; k < style1_objects.Length; k++)
						{
							// Every prefab whose name matches spawns its own copy, so duplicate
							// names place duplicates.
							if(anItem[3] == style1_objects[k].name)// if this mapitem exists in the items array
							{

								Vector3 myPosition = new Vector3(float.Parse(anItem[0]),0.0f, float.Parse(anItem[1]));

								Transform o = (Transform)Instantiate(style1_objects[k], myPosition, Quaternion.identity);

								mapItem newItem = new mapItem();
								newItem.mPosition = myPosition;
								newItem.mRotation = int.Parse(anItem[2]);
								Vector3 angles = o.transform.localEulerAngles;
								angles.y = newItem.mRotation;
								o.transform.localEulerAngles = angles;
								newItem.mItemName = style1_objects[k].name;
								mapElements.Add(newItem);

								mapElement me = (mapElement)o.GetComponent("mapElement");
								// Taken after the Add, so components are numbered from 1.
								me.myNum = mapElements.Count;

								o.gameObject.layer = 14;
							}
						}
					}
				}
			}
			
			// A single waypoint entry is not loaded; at least two entries are needed to form a
			// path.
			if(levelWP.Length > 1)
			{
				for(int i = 0;i < levelWP.Length;i++)
				{
					string[] a = levelWP[i].Split(',');
					if(a.Length == 2)
					{
						// Loaded points sit at height 1, matching SpawnWP.
						Vector3 aWayPoint = new Vector3(float.Parse(a[0]),1.0f, float.Parse(a[1]));
						wayPoints.Add(aWayPoint);
					}
				}
			}
			
			drawWP();
		}
	}
	
	public void Update()
	{
		// The GUI is hidden while an item is selected only while numSaveStatus is negative.
		if(numSaveStatus < 0)
		{
			if(mySelectedItem)
				showGUI = false;
			else
				showGUI = true;
		}


		if((wayPoints.Count != numWP) && (GameManager.levelToEdit != -1))
		{
			killWP();
			drawWP();
		}

		// Validation needs at least two points; each frame clears and rebuilds the list, so a
		// fixed problem disappears at once.
		if(wayPoints.Count > 1)
		{
			num_issues = 0;
			issues = "Error List\n----------";

			// Example: start (0,1,0) and end (10,1,0) are 10 apart, under 12, so this error is
			// reported.
			if(Vector3.Distance((Vector3)wayPoints[0],(Vector3)wayPoints[wayPoints.Count-1]) < 12)
			{
				num_issues += 1;
				issues += "\nError: Start and End points of the circuit are too close together.";
			}
			
			if(checkIntersecting())
			{
				num_issues += 1;
				issues += "\nError: Component intersecting circuit path.";
			}

			if(checkIntersectingWP())
			{
				num_issues += 1;
				issues += "\nError: Circuit join intersecting circuit path.";
			}

			// CHECK TEST PLAY AREA
			 for(int i = 0;i < mapElements.Count;i += 1)
			 {
				 mapItem anItem = (mapItem)mapElements[i];

				if(Vector3.Distance((Vector3)wayPoints[0], anItem.mPosition) < 5)
				{
					num_issues += 1;
					issues += "\nError: Component too close to path starting position";
				}

				if(Vector3.Distance((Vector3)wayPoints[wayPoints.Count-1], anItem.mPosition) < 5)
				{
					num_issues += 1;
					issues += "\nError: Component too close to path ending position";
				}
			 }

			 for(int i = 1;i < wayPoints.Count;i += 1)
			 {
				if(Vector3.Distance((Vector3)wayPoints[0],(Vector3)wayPoints[i]) < 10)
				{
					num_issues += 1;
					issues += "\nError: Circuit join too close to path starting position";
					// Pushing i past the end stops the loop after the first match, so the message
					// appears once for paths under 1000 points; the next loop does the same.
					i = 999;
				}
			}

			for(int i = 0; i < wayPoints.Count-1; i++)
			{
				if(Vector3.Distance((Vector3)wayPoints[wayPoints.Count-1],(Vector3)wayPoints[i]) < 10)
				{
					num_issues += 1;
					issues += "\nError: Circuit join too close to path ending position";
					i = 999;
				}
			}


			if(num_issues > 0)
				issues += "\n--------------------------------------------------------\nYou must fix these errors before you can save your level";
		}
	}
	
	/// <summary>
	/// Sweeps a capsule of radius 1.5 along each segment and returns true at the first overlap with
	/// an intersectMark collider. With fewer than two points there are no segments, so it returns
	/// false.
	/// </summary>
	public bool checkIntersecting()
	{
		for(int i = 0; i < wayPoints.Count-1; i++)
		{
			if(Physics.CheckCapsule((Vector3)wayPoints[i],(Vector3)wayPoints[i+1],1.5f, intersectMark))
			{
				return true;
			}
		}

		return false;
	}
	
	public bool checkIntersectingWP()
    {      
		for(int i = 0; i < wayPoints.Count-1; i++)
		{

	        RaycastHit hit = new RaycastHit();
			
			Vector3 myBit = (Vector3)wayPoints[i];
			Vector3 nextBit = (Vector3)wayPoints[i+1];
			
			float dist = Vector3.Distance(myBit,nextBit);
			
			// Dividing by half the length yields a vector of length 2 along the segment. Example:
			// a segment 10 long gives delta = direction × 2. The linecast then runs from 2 units
			// after one point to 2 units before the next, so a line never hits the waypoints at
			// its own ends.
			Vector3 delta = (nextBit - myBit) / (dist/2);

			Vector3 p1 = myBit + delta;
			Vector3 p2 = nextBit - delta;

			Debug.DrawLine(p1, p2, Color.white);

	        if (Physics.Linecast(p1,p2, out hit, intersectMarkWP)) 
			{
				return true;
	        }
		}
		return false;
	}
	
	/// <summary>
	/// Removes every object tagged as a waypoint marker or road piece. Each road's material is
	/// destroyed as well, because drawWP creates a fresh Material for every segment.
	/// </summary>
	public void killWP()
	{
		GameObject[] oldWP = GameObject.FindGameObjectsWithTag("waypoint");
		for (int i = 0; i < oldWP.Length; i++)
			Destroy(oldWP[i]);

		GameObject[] oldMarkers = GameObject.FindGameObjectsWithTag("lb_road");
			for(int i = 0;i < oldMarkers.Length;i++)
			{
				Destroy(oldMarkers[i].renderer.material);
				Destroy(oldMarkers[i]);
			}
	}

	public void drawWP()
	{
		// Clearing first lets drawWP run repeatedly without stacking duplicate markers or roads.
		killWP();
		if(wayPoints.Count == 0){ numWP = 0; return; }
		Transform myNewWaypoint;
		Waypoint myScript;
		int iWP;

		// Each pass places a marker at point iWP and a road line to point iWP+1. Marker numbers
		// start at 1, while marker names start at 0.
		for(iWP = 0;iWP < wayPoints.Count - 1;iWP += 1)
		{

			myNewWaypoint = (Transform)Instantiate(wpoint,(Vector3)wayPoints[iWP],Quaternion.identity);
			myScript = (Waypoint)myNewWaypoint.gameObject.GetComponent("Waypoint");
			myScript.myNum = iWP+1;
			myNewWaypoint.name = "WayPoint_" + iWP;

			// Half the segment length becomes the texture's horizontal repeat. Example: a segment
			// 8 long gives a scale of 4, so the road texture tiles four times.
			float dist = Vector3.Distance((Vector3)wayPoints[iWP],((Vector3)wayPoints[iWP+1])) / 2;
			GameObject myPRoad = (GameObject)Instantiate(roadRenderer,Vector3.zero,Quaternion.identity);
			LineRenderer myNewRoad = myPRoad.GetComponent(typeof(LineRenderer)) as LineRenderer;
			myNewRoad.renderer.material = new Material(baseRoadMaterial);
			myNewRoad.renderer.material.mainTextureScale = new Vector2(dist,1);//using this to set the road texture

			myNewRoad.SetVertexCount(2);
			myNewRoad.SetPosition(0,(Vector3)wayPoints[iWP]);
			myNewRoad.SetPosition(1,(Vector3)wayPoints[iWP+1]);
		
		}

		// After the loop, iWP equals Count-1, so this adds the marker for the final point, which
		// starts no road.
		myNewWaypoint = (Transform)Instantiate(wpoint,(Vector3)wayPoints[iWP],Quaternion.identity);
		myScript = (Waypoint)myNewWaypoint.gameObject.GetComponent("Waypoint");
		myScript.myNum = iWP+1;
		myNewWaypoint.name = "WayPoint_" + iWP;
		// Recording the count stops Update from redrawing until the list changes again.
		numWP = wayPoints.Count;
	}
	
	public void SpawnWP(Vector3 where)
	{
		where.y = 1;
		// numWP is not updated here, so when editing an existing level, Update's count check
		// redraws the whole path with roads on the next frame.
		wayPoints.Add(where);
		
		Transform newWP = (Transform)Instantiate(wpoint, where, Quaternion.identity);
		Waypoint myScript = (Waypoint)newWP.gameObject.GetComponent("Waypoint");
		myScript.myNum = wayPoints.Count;
	}

	/////////////////
	//
	// SAVING
	
	public IEnumerator uploadlevel(int levelNum,ArrayList wp,ArrayList me)
	{
		// hide gui
		showGUI = false;
		
		// hide the gui and show progress bar
		numSaveStatus = 1;
		// Waiting one frame lets the hidden GUI take effect. If something turns showGUI back on
		// meanwhile, the save is abandoned in the else branch.
		yield return null;

		 if(showGUI == false)
		 {
			// spawn cpu at waypoint
			final_cpu = (Transform)Instantiate(cpu,(Vector3)wp[wp.Count-1],Quaternion.identity);
			// Needs at least two waypoints. The cpu marker is placed at the end point facing the
			// previous point, and the bluetooth marker at the start point facing the next one.
			final_cpu.transform.LookAt((Vector3)wp[wp.Count-2]);
		
			// spawn bluetooth at waypoint
			final_bt = (Transform)Instantiate(bluetooth,(Vector3)wp[0],Quaternion.identity);
			final_bt.transform.LookAt((Vector3)wp[1]);
			
			// wait until end of frame
			yield return new WaitForEndOfFrame();
			
			// get screen dimension, create texture from it, resize texture, encode png
	        int width = Screen.width;
	        int height = Screen.height;
	        // Screen reads must happen after WaitForEndOfFrame so the rendered frame, including
	        // the new markers, is captured.
	        Texture2D tex = new Texture2D(width,height,TextureFormat.RGB24, false);
			tex.ReadPixels(new Rect(0,0,width,height), 0, 0);
	        tex.Apply();
			// The full-screen grab is shrunk to a 160×120 thumbnail before PNG encoding, and both
			// textures are then freed.
			Texture2D small = TextureResize(tex, 160, 120, true);
			byte[] bytes = small.EncodeToPNG();
			Destroy(tex);
			Destroy(small);
			
			showSaveStatus = true;
			
			// now handle the rest of level data
			LevelDetails level_details = (LevelDetails)GameManager.s3Levels[levelNum];
	
			string url="http://game-server.example/circuitdefenders/levels/uploadlevel_15.asp";
			WWWForm form = new WWWForm();
			form.AddField("levelid", level_details.lID);
			form.AddField("userid", level_details.lSerial);
			form.AddField("username", level_details.lOwner);
			form.AddField("levelname", level_details.lName);
			form.AddField("levelshow", level_details.lUploaded);
			form.AddField("levelcolour", level_details.lColor);
			form.AddField("levelversion", level_details.lVersion);
			form.AddField("levelzoom", level_details.lZoom);
			// Download count and date are sent only when a stored date is present.
			if(GameManager.temp_date.Length > 0)
			{
				form.AddField("downloads", GameManager.temp_downloads);
				form.AddField("leveldate", GameManager.temp_date);
			}

			string lineBreak = "\n";
			string wpData = "";
			for(int i = 0;i < wp.Count;i += 1)
			{
				Vector3 a_point = (Vector3)wp[i];
				// Each point is sent as "x@z" plus a newline, e.g. (3.5,1,-2) becomes "3.5@-2",
				// and the list ends with ENDWP; the y height is not sent.
				wpData += a_point.x + "@" + a_point.z + lineBreak;
			}
			wpData += "ENDWP";

			string mapData = "";
			for(int i = 0; i < me.Count; i += 1)
			{
				mapItem a_map_item = (mapItem)me[i];
				// Components are sent as "x@z@rotation@name" lines, ending with ENDMAP.
				mapData += a_map_item.mPosition.x + "@" + a_map_item.mPosition.z + "@" +a_map_item.mRotation + "@" + a_map_item.mItemName + lineBreak;
			}
			mapData += "ENDMAP";
        	
			numSaveStatus = 5;
			
			form.AddField("ldata", wpData);
			form.AddField("mdata", mapData);

			WWW www = new WWW(url,form);
			yield return www;
				
				// if all good
				int newID;
				// Success requires no transport error and a reply that parses as an integer, which
				// becomes the level's ID. Otherwise only saveError is set here.
				if (www.error != null || !int.TryParse(www.data, out newID))
				{
					print (www.error);
					saveError = "Problem Uploading Level Data";
				}
				else 
				{
					print (www.data);
					numSaveStatus = 10;
					
					// update the database id for this level
					level_details.lID = newID;
					GameManager.s3Levels[levelNum] = level_details;
					// The raw reply text, already known to be numeric, names the thumbnail file.
					StartCoroutine(UploadPNG(bytes, www.data));
				}
		}
		// if show gui has been toggled back on, that means we are cancelling
		else
			print("Cannot remove gui for screen grab");
	}
	
	public IEnumerator UploadPNG(byte[] imagedata, string levelid)
	{
		string fileName = "level_" + levelid + ".png";

		WWWForm form = new WWWForm();
		form.AddField("action", "Upload Image");
		form.AddBinaryData ("fileUpload", imagedata, fileName, "image/png");
		
		// wait for upload to complete (should be nothing really)
		WWW w = new WWW("http://game-server.example/circuitDefenders/levels/uploadlevelimage_15.php", form);
		// While the request runs, numSaveStatus climbs by one per frame up to 100 as a rough
		// progress bar.
		while(w.progress < 1)
		{
			yield return null;

			if(numSaveStatus < 100)
				numSaveStatus += 1;
		}

		if (w.error != null)
		{
			saveError = "Problem Uploading Level Thumbnail";
			print (w.error);
		}
		else
	    {
			if(w.data.Length > 2) // 2 character return is good
				print (w.data);

			// set to 100 because we have finished
			numSaveStatus = 100;
			// The brief pause keeps the full progress value visible before the markers are removed
			// and the editor GUI returns.
			yield return new WaitForSeconds (0.2f);
			
			Destroy(final_cpu.gameObject);
			Destroy(final_bt.gameObject);
			
			showSaveStatus = false;
			showGUI = true;
			numSaveStatus = 0;
		}
	}
	
	//api - creative content checker
	public bool checkBadnames(string word)
	{
		// Returns false if any listed entry occurs anywhere in the text, ignoring case; otherwise
		// it returns true. Entries with spaces only match where the text has a space in that
		// position. Because both sides are lowercased, entries differing only in case match the
		// same text.
		string[] bad_words = 
		{
			"fuck",
			"cunt",
			"asshole",
			"bitch",
			"shtoop",
			"slut",
			"whore",
			"cock",
			"pussylicker",
			"fart",
			"slag",
			"rooter",
			"suck",
			"tits",
			" bum",
			"shlong",
			"slag",
			" poo ",
			"shit",
			"piss",
			"urine",
			"diareaha",
			"turd",
			"gonads",
			"clitorous",
			"labia",
			"crap",
			"wanker",
			"arse ",
			"fanny",
			"sperm",
			"sprog",
			" cum ",
			"phuck",
			"phuk",
			" suk ",
			" suks ",
			"jism",
			"dick",
			"penis",
			"carnalingus",
			"cunilingus",
			"testicles",
			"rectum",
			"gooch",
			"poofter",
			" gay ",
			"lesbian",
			"homosexual",
			"pillowbiter",
			"donutpuncher",
			"urinate",
				"f u c k",
				"c u n t",
				" cock",
				"cock ",
				" cock",
				" fuk",
				" fuc",
				"fuk ",
				"fuc ",
				"poobum",
				" arse",
				"FUCK",
				"FUCK BUSH",
				"Bitch",
				};

		for(int i = 0;i < bad_words.Length;i += 1)
		{
			int n = word.ToLower().IndexOf(bad_words[i].ToLower());
			if(n > -1)
				return false;
		}
		
		return true;
	}
	
	//api - resize PNG files
	public static Texture2D TextureResize(Texture2D texture, int newWidth, int newHeight, bool apply)
	{
		Texture2D outputTexture = new Texture2D(newWidth, newHeight);
		// Source pixels per output pixel. Example: 640×480 down to 160×120 gives ratio (4,4).
		Vector2 ratio = new Vector2((float)texture.width/newWidth, (float)texture.height/newHeight);
		Vector2 interpolatedPixel = new Vector2(0.0f, 0.0f);
		Vector2 interpolatedPixel2 = new Vector2(0.0f, 0.0f);
		Vector2 one = new Vector2(1.0f, 1.0f);
		
		int fin_ceilX;
		int fin_ceilY;
		int fin_floorX;
		int fin_floorY;
		
		Color topLeft = new Color();
		Color topRight = new Color();
		Color botLeft = new Color();
		Color botRight = new Color();

		float f1,f2,f3,f4,f5,f6;

		Color[] colors = texture.GetPixels();
		Color[] colors2 = outputTexture.GetPixels();
			for (int x = 0; x < newWidth; x++) 
			{
				for (int y = 0; y < newHeight; y++) 
				{
		
					//calculate the floor and ceiling for each pixel
					fin_floorX = (int)Mathf.Floor(x * ratio.x);
					fin_floorY = (int)Mathf.Floor(y * ratio.y);
					
					// The neighbour is clamped at the last column or row, so edge pixels sample
					// themselves instead of reading past the array.
					fin_ceilX = fin_floorX + 1;
					if (fin_ceilX >= texture.width) 
						fin_ceilX = fin_floorX;
				
					fin_ceilY = fin_floorY + 1;
					if (fin_ceilY >= texture.height) 
						fin_ceilY = fin_floorY;

					// The fractional offset weights the neighbours. Example: a ratio of 6.25 at
					// x=1 gives 6.25, using column 6 at 0.75 and column 7 at 0.25.
					interpolatedPixel = new Vector2((x*ratio.x) -fin_floorX, (y*ratio.y) - fin_floorY);
					interpolatedPixel2 = one - interpolatedPixel;					
			
					// Indices are row-major: y times the width plus x. The ceilY row is the next
					// row up in the pixel array.
					topLeft = colors[fin_floorY * texture.width+fin_floorX];
					topRight = colors[fin_floorY * texture.width+fin_ceilX];
					botLeft = colors[fin_ceilY * texture.width+fin_floorX];
					botRight = colors[fin_ceilY * texture.width+fin_ceilX];

					// Each channel blends horizontally within both rows, then vertically between
					// them. f1 to f4 hold blue, green, red and alpha.
					f5 = interpolatedPixel2.x * topLeft.b + interpolatedPixel.x * topRight.b;
					f6 = interpolatedPixel2.x * botLeft.b + interpolatedPixel.x * botRight.b;
					f1 = interpolatedPixel2.y * f5 + interpolatedPixel.y * f6;
					
					f5 = interpolatedPixel2.x * topLeft.g + interpolatedPixel.x * topRight.g;
					f6 = interpolatedPixel2.x * botLeft.g + interpolatedPixel.x * botRight.g;
					f2 = interpolatedPixel2.y * f5 + interpolatedPixel.y * f6;
					
					f5 = interpolatedPixel2.x * topLeft.r + interpolatedPixel.x * topRight.r;
					f6 = interpolatedPixel2.x * botLeft.r + interpolatedPixel.x * botRight.r;
					f3 = interpolatedPixel2.y * f5 + interpolatedPixel.y * f6;
					
					f5 = interpolatedPixel2.x * topLeft.a + interpolatedPixel.x * topRight.a;
					f6 = interpolatedPixel2.x * botLeft.a + interpolatedPixel.x * botRight.a;
					f4 = interpolatedPixel2.y * f5 + interpolatedPixel.y * f6;

					colors2[y*outputTexture.width + x] = new Color(f3,f2,f1,f4);
				}
			}

		outputTexture.SetPixels(colors2);
		// Apply is optional so callers can batch further pixel changes before uploading the
		// texture.
		if (apply) 
			outputTexture.Apply();
		
		return outputTexture;
	}
	
	public void Main()
	{
		
	}
}
