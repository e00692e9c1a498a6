/*
 * Draws the level editor's immediate-mode interface over a LevelBuilderLogic component and
 * GameManager's static level list. The interface covers a header, an issue list, a zoom slider, a
 * board colour cycler, Help/Save/Exit buttons, a component selector, a five-page help box, a save
 * dialog for new levels, a save progress bar and a fade overlay. Start locates the logic object
 * and loads the edited level's details, and Update mirrors the logic's selected item. OnGUI reads
 * and writes the logic's fields on every GUI event. Saving turns waypoints and map elements into
 * pipe-separated strings, replaces or appends a LevelDetails entry in GameManager.s3Levels, and
 * starts the logic's upload coroutine with that list index.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;


[System.Serializable]public class LevelBuilderGUI : MonoBehaviour
{
	public LevelBuilderLogic GameLogic; 
	public GUISkin mySkin;
	public Texture2D menu_background;
	public Texture2D whiteloaderbar;
	public Texture2D Tower_Bottom;
	public Texture2D Tower_Top;
	/// <summary>
	/// Alpha of the full-screen menu_background overlay: 1 covers the screen and 0 hides it.
	/// doFader writes it and the end of OnGUI's main block reads it.
	/// </summary>
	private float fader = 0;
	private Transform myItem;
	/// <summary>
	/// Index shared by the parallel arrays style1_images, style1_images_o and style1_objects. The
	/// arrow buttons keep it between 0 and style1_images.Length-1.
	/// </summary>
	private int currentItemNum=0;
	private Transform currentItem;
	/// <summary>
	/// Set once in Start and used to guard every indexing of the parallel style arrays.
	/// </summary>
	private bool okToShowStyleObjects=false;
	/// <summary>
	/// While true, the save dialog replaces the bottom bar, the component selector and the help
	/// box.
	/// </summary>
	public bool showSaveDialog = false;
	/// <summary>
	/// Shown in the save dialog when a name is rejected, and cleared when a save goes ahead.
	/// </summary>
	private string saveMessage = string.Empty;
	
	/// <summary>
	/// Help page from 1 to 5; the Previous and Next buttons clamp it to that range.
	/// </summary>
	private int helpPage = 1;
	
	private string l_name = string.Empty;
	private string l_owner = string.Empty;
	private bool l_public = true;
	/// <summary>
	/// Slider value from 0 to 10, added to 35 for the camera's orthographic size, so the view
	/// ranges from 35 to 45.
	/// </summary>
	private int l_zoom = 0;
	private bool l_quamelin = false;
	
	/// <summary>
	/// Indexed by GameLogic.boardColour, which the colour button cycles through 0, 1 and 2.
	/// </summary>
	private string[] boardColours = {"Blue","Red","Green"};
	
	public GameBoardHelp board;
	
	/// <summary>
	/// Holds the level being edited; it is set only when levelToEdit is above -1, or after a new
	/// level is saved.
	/// </summary>
	private LevelDetails lDetails;
	
	// Use this for initialization
	public void Start () 
	{
		// GameObject.Find returns null when no object named "_LevelBuilderLogic" exists, and the
		// GetComponent call would then throw, so the scene must contain that object.
		GameLogic = (LevelBuilderLogic)GameObject.Find("_LevelBuilderLogic").GetComponent("LevelBuilderLogic");		
		myItem = null;
		GameLogic.newLevelStyle = 1;
		
		// A levelToEdit of -1 means a new level; any other value is an index into
		// GameManager.s3Levels.
		if(GameManager.levelToEdit > -1){
			lDetails = (LevelDetails)GameManager.s3Levels[GameManager.levelToEdit];
		}
		// Defaults the owner to the current user; editing an existing level overwrites it below
		// with the stored owner.
		l_owner = GameManager.uname;
		
		// check to see if we can show the style objects
		if(GameLogic.style1_images.Length > 0 && GameLogic.style1_images.Length == GameLogic.style1_objects.Length)
			okToShowStyleObjects = true;
		else
			okToShowStyleObjects = false;
		
		if(GameManager.levelToEdit != -1){
			l_zoom = lDetails.lZoom;
			l_owner = lDetails.lOwner;
		}
		// show help by default
		GameLogic.help = true;
		// The fader starts at 1 here, so the editor fades in from menu_background.
		StartCoroutine(doFader("IN"));
	}
	
	// Update is called once per frame
	public void Update () 
	{
		// Copies the logic's selection only when it differs and is non-null, so clearing the
		// selection in the logic leaves the previous item in myItem.
		if(this.myItem!=this.GameLogic.mySelectedItem && this.GameLogic.mySelectedItem){
			this.myItem = GameLogic.mySelectedItem;
		}
	}
	
	public void OnGUI () 
	{
		// The skin is assigned on every call so that named styles such as "error" and "MAP_BUTTON"
		// resolve from mySkin.
		GUI.skin = mySkin;
		
		// When showGUI is false, the editor UI and the fader are both skipped, but the save status
		// block further down still draws.
		if(GameLogic.showGUI == true){
			
			
			GUI.DrawTexture(new Rect(5,0,256,64),Tower_Top);
			if(GameManager.levelToEdit > -1){
				// The level ID appears in the header only when running in the editor.
				if(Application.isEditor)
					GUI.Label(new Rect(15,3,300,20),"Editing Level: " + lDetails.lName + " (ID: " + lDetails.lID + ")");
				else
					GUI.Label(new Rect(15,3,300,20),"Editing Level: " + lDetails.lName);
					
				GUI.Label(new Rect(15,20,300,20),"Level Owner: " + lDetails.lOwner);
			}else{
				GUI.Label(new Rect(15,5,300,20),"Creating New level");
				GUI.Label(new Rect(15,20,300,20),"Level Owner: " + GameManager.uname);
			}
			// The label height grows with the issue count: 3 issues give 18*(3+4) = 126 pixels.
			if(GameLogic.num_issues>0)
				GUI.Label(new Rect(5,90,512,18 *(GameLogic.num_issues+4)),GameLogic.issues,"error");
			
			if(showSaveDialog == false){				
				// An empty label with a one-space tooltip covers the bottom strip. Hovering there
				// sets GUI.tooltip to " ", which the selector code copies into helpTextMessage,
				// blanking the previous hint.
				GUI.Label(new Rect(0,Screen.height-70,640,70),new GUIContent(string.Empty," "));
				GUI.DrawTexture(new Rect(5,Screen.height-64,640,64),Tower_Bottom);
				
				GUILayout.BeginArea(new Rect(90,Screen.height-32,640-90,64));
				GUILayout.BeginHorizontal();
				
				GUILayout.FlexibleSpace();
				GUILayout.BeginVertical();
				GUILayout.Label("Map Size","labelC_small",GUILayout.Height(14));
				GUILayout.BeginHorizontal();
				
				GUILayout.Label("Small",GUILayout.Width(40),GUILayout.Height(20));
				// The slider returns a float and the cast truncates it, so a drag to 7.9 stores 7.
				l_zoom = (int)(GUILayout.HorizontalSlider(l_zoom,0,10,GUILayout.Width(50),GUILayout.Height(20)));
				
				// Applied on every GUI event, so moving the slider resizes the view at once: a
				// zoom of 4 gives a size of 39.
				Camera.main.orthographicSize=35 + l_zoom;
				GUILayout.Label("Large","labelR",GUILayout.Width(40),GUILayout.Height(20));
				
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
				
				GUILayout.FlexibleSpace();
				// The button shows the current colour's name; clicking it advances the index,
				// wraps 2 back to 0, and swaps the board material to match.
				if(GUILayout.Button(new GUIContent(boardColours[GameLogic.boardColour],"Change Circuit Board Colour"),GUILayout.Width(70))){
					GameLogic.boardColour++;
					if(GameLogic.boardColour>2) GameLogic.boardColour=0;
					board.swapMaterial(GameLogic.boardColour);
				}
				if(GUILayout.Button(new GUIContent("Help","Show Editor Help"),GUILayout.Width(70))){GameLogic.help =true;}
				// Save stays disabled until there are at least 3 waypoints and no issues.
				// GUI.enabled is reset to true right after it so that Exit and later controls
				// remain clickable.
				if(GameLogic.wayPoints.Count < 3 || GameLogic.num_issues > 0) GUI.enabled = false;
				if(GUILayout.Button(new GUIContent("Save","Save and upload this level"),GUILayout.Width(70))){
					// A new level opens the name dialog. An existing level is rebuilt immediately,
					// keeping its ID, name, owner, serial, upload flag and filename, and taking
					// the current version, zoom and colour.
					if(GameManager.levelToEdit == -1){
						showSaveDialog = true;
					}else{
						LevelDetails updateDetails = new LevelDetails();
						updateDetails.lID = lDetails.lID;
						updateDetails.lVersion = GameManager.levelversion;
						updateDetails.lName = lDetails.lName;
						updateDetails.lOwner = lDetails.lOwner;
						updateDetails.lSerial = lDetails.lSerial;
						updateDetails.lUploaded = lDetails.lUploaded;
						updateDetails.lZoom = UnityScript.Lang.UnityBuiltins.parseInt(l_zoom);
						updateDetails.lColor = GameLogic.boardColour;
						updateDetails.lFilename = lDetails.lFilename;
						
						string myWayPoints = string.Empty;
						for(int i = 0;i<GameLogic.wayPoints.Count;i++){
							Vector3 p = (Vector3)GameLogic.wayPoints[i];
							// Each waypoint becomes "x,z|" and its y value is dropped: points
							// (10,0,-5.5) and (20,0,3) give "10,-5.5|20,3|".
							myWayPoints = myWayPoints + p.x + "," + p.z + "|";
						}
						updateDetails.lWaypoints = myWayPoints;
						
						string myMapElements = string.Empty;
						for(int i = 0;i < GameLogic.mapElements.Count;i++){
							mapItem m = (mapItem)GameLogic.mapElements[i];
							// Each map element becomes "x,z,rotation,name|", in list order.
							myMapElements = myMapElements + m.mPosition.x + "," + m.mPosition.z + "," + m.mRotation + "," + m.mItemName + "|";
						}
						updateDetails.lMapElements = myMapElements;
						
						// Removing and inserting at the same index replaces the entry in place, so
						// levelToEdit and the other levels' indices stay valid.
						GameManager.s3Levels.RemoveAt(GameManager.levelToEdit);
						GameManager.s3Levels.Insert(GameManager.levelToEdit,updateDetails);
						
						// The upload coroutine runs on GameLogic and receives the list index of
						// the entry just replaced, together with the live waypoint and element
						// lists.
						GameLogic.StartCoroutine(GameLogic.uploadlevel(GameManager.levelToEdit,GameLogic.wayPoints,GameLogic.mapElements));
					}
				}
				GUI.enabled = true;
				// Exit fades the overlay in, and doFader then loads the title scene.
				if(GUILayout.Button(new GUIContent("Exit","Exit back to the main game menu"),GUILayout.Width(70))){ StartCoroutine(doFader("OUT")); }
				GUILayout.EndHorizontal();
				
				GUILayout.EndArea();
				
				// helpTextMessage keeps its last value until another tooltip overwrites it, so the
				// hint persists after the mouse leaves a control.
				if(GameLogic.helpTextMessage != string.Empty)
                	GUI.Label(new Rect(175,Screen.height-62,465,20),	GameLogic.helpTextMessage,"labelr");
				
				if(okToShowStyleObjects && GameLogic.showGUI){
					// Stepping left clears any pending placement item and stops at index 0.
					if(GUI.Button(new Rect(5,Screen.height-64,20,26),new GUIContent(string.Empty,"Previous Component"),"TOWER_BUTTON_LEFT")){
						GameLogic.myNewItem = null;
						currentItemNum--;
						if( currentItemNum < 0 ) currentItemNum=0;
					}
					// An unselected component shows its normal image, and the selected one shows
					// its style1_images_o image. Clicking the image sets myNewItem when it differs
					// from the component and clears it otherwise, so clicking a selected component
					// deselects it.
					if(GameLogic.myNewItem != GameLogic.style1_objects[currentItemNum]){
						if(GUI.Button( new Rect(20,Screen.height-128,128,128),new GUIContent(GameLogic.style1_images[currentItemNum],"Select a circuit item to place or select an item on the circuit to edit") ,"MAP_BUTTON")){
							if(GameLogic.myNewItem != GameLogic.style1_objects[currentItemNum]) GameLogic.myNewItem = GameLogic.style1_objects[currentItemNum]; else GameLogic.myNewItem = null;
						}
					}else{
						if(GUI.Button( new Rect(20,Screen.height-128,128,128),new GUIContent(GameLogic.style1_images_o[currentItemNum],"Click on circuit board to place this component") ,"MAP_BUTTON")){
							if(GameLogic.myNewItem != GameLogic.style1_objects[currentItemNum]) GameLogic.myNewItem = GameLogic.style1_objects[currentItemNum]; else GameLogic.myNewItem = null;
						}
					}
					// Stepping right clears the pending item and stops at the last index.
					if(GUI.Button(new Rect(148,Screen.height-64,20,26),new GUIContent(string.Empty,"Next Component"),"TOWER_BUTTON_RIGHT")){
						GameLogic.myNewItem = null;
						currentItemNum++;
						if(currentItemNum > GameLogic.style1_images.Length-1) currentItemNum=GameLogic.style1_images.Length-1;
					}
					
	                // GUI.tooltip is read after every control in the bar has been drawn, so
	                // hovering any of them updates the hint line.
	                if(GUI.tooltip!=string.Empty)
	                    GameLogic.helpTextMessage = GUI.tooltip;
				}
				
				// The help box is drawn after the bar so that it appears on top of it.
				if(GameLogic.help == true){
					
					
					// BOX FRAME
					GUI.Box(new Rect(Screen.width/2-290,Screen.height/2-200,600,380),string.Empty,"D_BOXFRAME_WHITE");

					
					GUI.Box(new Rect(Screen.width/2-290,Screen.height/2-200,600,380),string.Empty,"D_BOXFRAME_WHITE");
					
					// The area passes its title and box style, so the heading is drawn inside the
					// frame.
					GUILayout.BeginArea(new Rect(Screen.width/2-290,Screen.height/2-200,600,380),"Level Editor Help","D_BOXFRAME_WHITE");
					
					GUILayout.BeginHorizontal();
					GUILayout.Space(10);
					GUILayout.BeginVertical();
						GUILayout.Space(30);
						if(helpPage == 1){
							GUILayout.Label("QUICK START GUIDE","TOP_TEXT");
							GUILayout.Space(10);
							GUILayout.Label("CREATING YOUR TRACK","TOP_TEXT");
							GUILayout.Label("Hold down the SPACEBAR and click on your circuit board with the LEFT MOUSE BUTTON to place your circuit joins.","instructions");
							GUILayout.Label("As you place each join, they will be numbered so you can see the flow and direction the enemies will take.","instructions");
							GUILayout.Space(5);
							GUILayout.Label("SHAPING YOUR TRACK","TOP_TEXT");
							GUILayout.Label("* Click and hold on a track join to select it and then move it around.","instructions");
							GUILayout.Label("* Click on the circuit path between 2 joins to add a new circuit join between them. You cannot place them too close to the existing joins.","instructions");
							GUILayout.Label("* Click and hold on a track join then press DEL to remove that join.","instructions");
							GUILayout.Space(5);
							GUILayout.Label("ADDING CIRCUIT COMPONENTS","TOP_TEXT");
							GUILayout.Label("* Select a component by clicking on it and then click on the circuit board to place it.","instructions");
							GUILayout.Label("* Click and hold on a component to select it and then move it around.","instructions");
							GUILayout.Label("* Click and hold on a component then press R to rotate it.","instructions");
							GUILayout.Label("* Click and hold on a component then press DEL to remove it.","instructions");
						}else if(helpPage == 2){
							GUILayout.Label("IN DEPTH - Setting up your circuit track","TOP_TEXT");
							GUILayout.Space(10);
							GUILayout.Label("To place new circuit joins on your board, hold down the SPACEBAR and click on your circuit board with the LEFT MOUSE BUTTON.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("The first join you place will indicate the start of your circuit where the BlueTooth Chip will be positioned.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("When placing new joins, you will see either a GREEN or RED placement indicator. The GREEN indicator means it's ok to place the join there. The RED indicator means you cannot place the join there.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("As you continue to place new joins, the circuit path will be drawn and each join will be numbered for you so you can see the direction flow.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("You can move an existing join by selecting it (clicking and holding down your LEFT MOUSE BUTTON) and moving your mouse.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("While a join is selected (clicking and holding down your LEFT MOUSE BUTTON) you can delete it by pressing the DELETE or BACKSPACE key.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("You can also insert a join inbetween 2 other joins by clicking on the circuit path between the two joins.","instructions");
						}else if(helpPage == 3){
							GUILayout.Label("IN DEPTH - Placing circuitry components on your circuit","TOP_TEXT");
							GUILayout.Space(10);
							GUILayout.Label("You can place new circuitry components on your circuit board by selecting the item from the selector below. Right and left arrows will show you what elements are available.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("Once you have selected the component you would like to place, click on the circuit board with your LEFT MOUSE BUTTON to place the component.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("When placing new components, you will see a GREEN or RED placement indicator. The GREEN indicator means it's ok to place the component there. The RED indicator means you cannot place the component there.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("Once a component is placed, you can move it by selecting it (clicking and holding down your LEFT MOUSE BUTTON) and then moving your mouse. If you try to move it to a position that it cannot occupy, the RED indicator will appear, and your component will stop moving.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("You can rotate an existing component by selecting it and pressing the R key (while it's selected).","instructions");
							GUILayout.Space(3);
							GUILayout.Label("You can delete an existing component by selecting it and by pressing the DELETE or BACKSPACE key (while it's selected).","instructions");
						}else if(helpPage == 4){
							GUILayout.Label("IN DEPTH - Fixing Circuit Errors","TOP_TEXT");
							GUILayout.Space(10);
							GUILayout.Label("If you have any issues with your circuit design, they will be listed in red on top of your circuit.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("You will need to work through your errors and eliminate them before you will be able to save your level.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("Issues to look out for are not having anything too close to your first and last circuit joins and not having any components or other circuit joins too close or on top of any circuit track.","instructions");
						}else if(helpPage == 5){
							GUILayout.Label("IN DEPTH - Saving your circuit","TOP_TEXT");
							GUILayout.Space(10);
							GUILayout.Label("Once you are happy with your circuit, you can save it by clicking on the SAVE button below.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("Note: You must have atleast 3 circit joins in your level and have no errors to be able to save.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("If it is a new level you are saving, a save dialog box will appear asking you for the name for your level. There is also a checkbox that will allow you to make the level public so others can play it.","instructions");
							GUILayout.Space(3);
							GUILayout.Label("All user levels are saved on our Quamelin Games Server and your levels will automatically be re-loaded for you each time you launch Circuit Defenders.","instructions");
						}
						
						GUILayout.Space(10);
						
						
					GUILayout.FlexibleSpace();
					
					
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						// Previous is enabled only above page 1 and Next only below page 5; the
						// clamps inside each handler also hold the page to 1 through 5.
						if(helpPage >1) GUI.enabled = true; else GUI.enabled = false;
						if(GUILayout.Button("Previous",GUILayout.Width(100))){helpPage--; if(helpPage<1) helpPage = 1;}
						if(helpPage <5) GUI.enabled = true; else GUI.enabled = false;
						if(GUILayout.Button("Next",GUILayout.Width(100))){helpPage++; if(helpPage>5) helpPage = 5;}
						GUILayout.FlexibleSpace();
						// Re-enabled here because Next is disabled on page 5, and Close Help must
						// always be clickable.
						GUI.enabled = true;
						if(GUILayout.Button("Close Help",GUILayout.Width(120))){GameLogic.help = false;}
						
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(10);
					GUILayout.EndVertical();
					GUILayout.Space(10);
					GUILayout.EndHorizontal();
					
					GUILayout.EndArea();
				}
				
			}else if(showSaveDialog == true){
				// A lower depth value draws this GUI in front of OnGUI calls with higher depth.
				GUI.depth = 2;
				// A full-screen area in the "D_BOX_SEL" style sits behind the dialog. It is closed
				// only after the dialog's tooltip has been read into guiHover.
				GUILayout.BeginArea(new Rect(0,0,Screen.width,Screen.height),new GUIContent(string.Empty, "Dont Click!"),"D_BOX_SEL");
				GUILayout.BeginArea(new Rect(Screen.width/2-150,Screen.height/2-100,300,200),"Save New Level","D_BOXFRAME_WHITE");
				GUILayout.BeginHorizontal();
					GUILayout.Space(10);
					GUILayout.BeginVertical();
						GUILayout.Space(30);
						GUILayout.BeginHorizontal();
						GUILayout.Label("Level Name");
						GUILayout.FlexibleSpace();
						l_name = GUILayout.TextField(l_name,GUILayout.Width(150));
						GUILayout.EndHorizontal();
						
						GUILayout.Space(10);
						// Inside the editor the owner can be typed. In a build it is reset to
						// GameManager.uname on every draw and shown read-only.
						if(Application.isEditor){
							GUILayout.BeginHorizontal();
							GUILayout.Label("Level Owner");
							GUILayout.FlexibleSpace();					
							l_owner = GUILayout.TextField(l_owner,GUILayout.Width(150));
							GUILayout.EndHorizontal();
						}else{
							GUILayout.BeginHorizontal();
							GUILayout.Label("Level Owner");
							GUILayout.FlexibleSpace();
							GUILayout.Label(GameManager.uname);
							l_owner = GameManager.uname;
							GUILayout.EndHorizontal();
						}
						
						GUILayout.Space(10);
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
							GUILayout.BeginVertical();
							// The toggle's value becomes lUploaded on save: 1 when the level is
							// public and 0 when it is not.
							l_public = GUILayout.Toggle(l_public,"Make this public","D_TOGGLE",GUILayout.Width(140));
							GUILayout.EndVertical();
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						
						
						GUILayout.FlexibleSpace();
						
						if(saveMessage.Length > 0){
							
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							GUILayout.Label(saveMessage,"messagelbl");
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							
							GUILayout.FlexibleSpace();
						}
						
						
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						// The button call comes first in the condition, so the click always
						// registers. The save goes ahead only with a non-empty owner and name;
						// otherwise nothing happens and no message appears.
						if(GUILayout.Button("Save",GUILayout.Width(130)) && l_owner.Length > 0 && l_name.Length > 0){
							// A true result lets the save go ahead, and a false result shows the
							// rejection message.
							if(GameManager.instance.checkBadnames(l_name)){
								saveMessage = string.Empty;
								LevelDetails ld = new LevelDetails();
								// New details take -1 as their ID, whereas the edit path copies
								// lDetails.lID.
								ld.lID = -1;
								ld.lVersion = GameManager.levelversion;
								ld.lName = l_name;
								ld.lOwner = l_owner;
								// The serial is read from the "userid" PlayerPrefs key.
								ld.lSerial = PlayerPrefs.GetString("userid");
								
								ld.lUploaded = !l_public ? 0 : 1;
								
								ld.lColor = GameLogic.boardColour;
								
								ld.lZoom = UnityScript.Lang.UnityBuiltins.parseInt(l_zoom);
								
								string myWayPoints = string.Empty;
								for(int i = 0;i<GameLogic.wayPoints.Count;i++){
									Vector3 p = (Vector3)GameLogic.wayPoints[i];
									myWayPoints = myWayPoints + p.x + "," + p.z + "|";
								}
								ld.lWaypoints = myWayPoints;
								
								string myMapElements = string.Empty;
								for(int i = 0;i < GameLogic.mapElements.Count;i++){
									mapItem m = (mapItem)GameLogic.mapElements[i];
									myMapElements = myMapElements + m.mPosition.x + "," + m.mPosition.z + "," + m.mRotation + "," + m.mItemName + "|";
								}
								ld.lMapElements = myMapElements;
								
								// The new level is appended, so its index is Count-1. Storing that
								// index in levelToEdit and the details in lDetails makes the
								// header read "Editing Level" and sends later saves down the
								// in-place update path.
								GameManager.s3Levels.Add(ld);
								int newLevelID = GameManager.s3Levels.Count-1;
								GameManager.levelToEdit = newLevelID;
								lDetails = ld;
								GameLogic.StartCoroutine(GameLogic.uploadlevel(newLevelID,GameLogic.wayPoints,GameLogic.mapElements));
								showSaveDialog = false;
							}else{
								saveMessage = "You cant use that level name";
							}
						}
						
						if(GUILayout.Button("Cancel",GUILayout.Width(130))){showSaveDialog = false;}
						
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.Space(10);
					GUILayout.EndVertical();
					GUILayout.Space(10);
				GUILayout.EndHorizontal();
				GUILayout.EndArea();
				
				// guiHover receives whatever tooltip the dialog's controls produced during this
				// event.
				GameLogic.guiHover = GUI.tooltip;
				
				GUILayout.EndArea();
			}
			
			// draw in fader
	        if(this.fader > 0.0f){
	            // Only the alpha of GUI.color changes, so the overlay's opacity follows the fader
	            // value.
	            Color c = GUI.color;
	            c.a = this.fader;
	            GUI.color = c;
	            GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),this.menu_background);
	        }
		}
		
		// Drawn outside the showGUI block, so the progress bar or error message still shows while
		// the editor UI is hidden.
		if(GameLogic.showSaveStatus){
			if(GameLogic.saveError.Length == 0){
				GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-40,400,20),"Saving & Uploading Level","TOWER_CENTER_W");
				GUI.Box(new Rect(Screen.width/2-200,Screen.height/2-20,400,40),string.Empty,"D_BOX_SQUARE_LOADER");
				// The bar is numSaveStatus*4 pixels wide, so a value of 100 fills the 400-pixel
				// box and 50 fills half of it.
				GUI.DrawTexture(new Rect(Screen.width/2-200,Screen.height/2-20,GameLogic.numSaveStatus*4,40),whiteloaderbar);
			}else{
				GUI.Label(new Rect(Screen.width/2-200,Screen.height/2-40,400,20),GameLogic.saveError,"TOWER_CENTER_W");
				// Continue clears the error and progress and sets showGUI back to true, returning
				// to the editor.
				if(GUI.Button(new Rect(Screen.width/2-50,Screen.height/2-10,100,20),"Continue")){
					GameLogic.showSaveStatus = false;
					GameLogic.saveError = string.Empty;
					GameLogic.numSaveStatus = 0;
					GameLogic.showGUI = true;
				}
			}
		}
	}
	
	// FADER
    public IEnumerator doFader(string dir)
    {
        
        // Fading in starts fully covered and loses 2 alpha per second, yielding one frame per
        // step, so the overlay clears in about half a second.
        if(dir == "IN"){
            this.fader = 1.0f;
            while(this.fader > 0.0f){
                this.fader = this.fader - Time.deltaTime * 2;
                yield return 1;
            }
        }else if(dir == "OUT")
		{
			// Fading out rises from 0 to 1 at the same rate, and the title scene loads only once
			// the screen is fully covered.
			this.fader = 0.0f;
			while(this.fader < 1.0f){
				this.fader = this.fader + Time.deltaTime * 2;
				yield return 1;
			}
			Application.LoadLevel("_Title");
		}
        yield return 1;
    }

}
