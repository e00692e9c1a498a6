/*
 * Runs the level editor's on-screen interface: a header naming the level, a bottom toolbar with a
 * map-size slider, help, save-and-upload and exit buttons, a component picker, a four-page help
 * panel, a save dialog for new levels, and a save-progress or error overlay. It shares its state
 * with a LevelBuilderLogic instance and with the static GameManager, where levelToEdit picks
 * either an existing entry of s3Levels (index 0 or more) or a new level (-1). Saving packs
 * GameLogic's waypoints and map elements into pipe-separated strings in a LevelDetails, stores it
 * in s3Levels and starts GameLogic.uploadlevel as a coroutine. doFader fades the screen in at
 * Start and fades it out before the title scene loads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;

[Serializable]
public class LevelBuilderGUIMaster : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Editor logic that this GUI reads and writes: the selected and pending items, waypoints, map
	/// elements, help flags, tooltip text and save status.
	/// </summary>
	public LevelBuilderLogic GameLogic;
	public UnityEngine.GUISkin mySkin;
	/// <summary>
	/// Drawn full screen at alpha fader as the fade overlay.
	/// </summary>
	public UnityEngine.Texture2D menu_background;
	/// <summary>
	/// Progress bar texture drawn numSaveStatus * 4 pixels wide, so a status of 100 fills the
	/// 400-pixel loader box.
	/// </summary>
	public UnityEngine.Texture2D whiteloaderbar;
	public UnityEngine.Texture2D Tower_Bottom;
	public UnityEngine.Texture2D Tower_Top;
	/// <summary>
	/// Overlay alpha: 1 hides the editor completely and 0 stops the overlay from drawing. doFader
	/// changes it by 2 per second.
	/// </summary>
	private float fader;
	/// <summary>
	/// Last non-null item selected in GameLogic, copied in Update.
	/// </summary>
	private UnityEngine.Transform myItem;
	/// <summary>
	/// Index into style1_objects, style1_images and style1_images_o for the picker, kept from 0 up
	/// to the image count minus one by the arrow buttons.
	/// </summary>
	private int currentItemNum;
	private UnityEngine.Transform currentItem;
	private bool okToShowStyleObjects;
	/// <summary>
	/// While true, the save dialog replaces the toolbar, picker and help panel.
	/// </summary>
	public bool showSaveDialog;
	/// <summary>
	/// Error shown in the save dialog; an empty string hides the message row.
	/// </summary>
	private string saveMessage;
	/// <summary>
	/// Help page: 1 is the quick start guide and 2 to 4 are Parts 1 to 3. Each page's button moves
	/// to the next page, and page 4 returns to 1.
	/// </summary>
	private int helpPage;
	private string l_name;
	private string l_owner;
	/// <summary>
	/// Becomes lUploaded on save: true gives 1, false gives 0.
	/// </summary>
	private bool l_public;
	/// <summary>
	/// Map size from the slider, 0 to 10. It sets the camera's orthographic size to 35 + l_zoom and
	/// is saved as lZoom.
	/// </summary>
	private int l_zoom;
	private bool l_quamelin;

	/// <summary>
	/// Defaults: help opens on page 1, new levels are public, and zoom 0 gives an orthographic size
	/// of 35.
	/// </summary>
	public LevelBuilderGUIMaster()
	{
		this.fader = 0f;
		this.currentItemNum = 0;
		this.okToShowStyleObjects = false;
		this.showSaveDialog = false;
		this.saveMessage = string.Empty;
		this.helpPage = 1;
		this.l_name = string.Empty;
		this.l_owner = string.Empty;
		this.l_public = true;
		this.l_zoom = 0;
		this.l_quamelin = false;
	}

	/// <summary>
	/// Sets up the editor before the first GUI pass. For an existing level it loads the stored zoom
	/// and owner, so the slider starts at the saved size. It hides help and starts the fade-in.
	/// </summary>
	public void Start()
	{

		this.myItem = null;
		// The picker below reads only the style1 arrays, so style 1 is forced here.
		this.GameLogic.newLevelStyle = 1;
		if (GameManager.levelToEdit != -1)
		{
			// Level entries are read late-bound by property name through RuntimeServices, so their
			// fields are not type-checked at compile time.
			this.l_zoom = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lZoom"));
			this.l_owner = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lOwner"), typeof(string));
		}
		this.GameLogic.help = false;
		// The fade-in starts fully covered (fader 1) and clears in about half a second.
		this.StartCoroutine_Auto(this.doFader("IN"));
	}

	public void Update()
	{
		// Copies the selection only when it changes to a different item that passes Unity's object
		// check. When the selection is cleared or destroyed, myItem keeps the last item.
		if (!(this.myItem == this.GameLogic.mySelectedItem) && this.GameLogic.mySelectedItem)
		{
			this.myItem = this.GameLogic.mySelectedItem;
			
		}
	}

	/// <summary>
	/// Unity calls this several times per frame, once for each GUI event. Each call redraws every
	/// control and reacts to clicks in the same pass. The save-status overlay is drawn outside the
	/// showGUI check, so it still shows when GameLogic hides the editor GUI.
	/// </summary>
	public void OnGUI()
	{

		UnityEngine.GUI.skin = this.mySkin;
		if (this.GameLogic.showGUI)
		{
			UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(5f, 0f, 512f, 64f), this.Tower_Top);
			if (GameManager.levelToEdit > -1)
			{
				// A stored name longer than 2 characters is shown. A name of "ab" (length 2) or
				// shorter displays as NO NAME.
				if (RuntimeServices.ToBool(RuntimeServices.InvokeBinaryOperator("op_GreaterThan", RuntimeServices.GetProperty(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lName"), "length"), 2)))
				{
					// Produces text such as "Editing Level: Maze (ID: 12)".
					UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[] { new UnityEngine.Rect(15f, 3f, 300f, 20f), RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", "Editing Level: ", RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lName")), " (ID: "), RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lID")), ")") }, typeof(UnityEngine.MonoBehaviour));
				}
				else
				{
					UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[] { new UnityEngine.Rect(15f, 3f, 300f, 20f), RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", "Editing Level: NO NAME (ID: ", RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lID")), ")") }, typeof(UnityEngine.MonoBehaviour));
				}
				UnityScript.Lang.UnityRuntimeServices.Invoke(typeof(UnityEngine.GUI), "Label", new object[] { new UnityEngine.Rect(15f, 20f, 300f, 20f), RuntimeServices.InvokeBinaryOperator("op_Addition", "Level Owner: ", RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lOwner")) }, typeof(UnityEngine.MonoBehaviour));
			}
			else
			{
				// A new level shows the current user name as its owner.
				UnityEngine.GUI.Label(new UnityEngine.Rect(15f, 5f, 300f, 20f), "Creating New level");
				UnityEngine.GUI.Label(new UnityEngine.Rect(15f, 20f, 300f, 20f), RuntimeServices.op_Addition("Level Owner: ", GameManager.uname));
			}
			if (!this.showSaveDialog)
			{
				// This empty label over the bottom 70 pixels has a one-space tooltip. Hovering
				// blank toolbar space therefore makes GUI.tooltip non-empty, and the tooltip copy
				// further down writes that space into helpTextMessage.
				UnityEngine.GUI.Label(new UnityEngine.Rect(0f, checked(UnityEngine.Screen.height - 70), 640f, 70f), new UnityEngine.GUIContent(string.Empty, " "));
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(5f, checked(UnityEngine.Screen.height - 64), 640f, 64f), this.Tower_Bottom);
				// The toolbar row starts 90 pixels from the left and 32 pixels above the bottom
				// edge, and is 550 pixels wide.
				UnityEngine.GUILayout.BeginArea(checked(new UnityEngine.Rect(90f, UnityEngine.Screen.height - 32, 550f, 64f)));
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.Label("Map Size", "labelC_small", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Height(14f)});
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.Label("Small", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(40f), UnityEngine.GUILayout.Height(20f)});
				// The slider returns a float from 0 to 10, and the cast truncates it: 7.8 becomes
				// 7, giving a camera size of 42. The camera is updated on every GUI call, so the
				// view follows the slider at once.
				this.l_zoom = checked((int)UnityEngine.GUILayout.HorizontalSlider(this.l_zoom, 0f, 10f, new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(50f), UnityEngine.GUILayout.Height(20f)}));
				UnityEngine.Camera.main.orthographicSize = checked(35 + this.l_zoom);
				UnityEngine.GUILayout.Label("Large", "labelR", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(40f), UnityEngine.GUILayout.Height(20f)});
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.EndVertical();
				UnityEngine.GUILayout.FlexibleSpace();
				string helpLabel;
				// The label names the action the click will take: it reads "Help Off" while help
				// is showing.
				if (this.GameLogic.help)
				{
					helpLabel = "Help Off";
				}
				else
				{
					helpLabel = "Help On";
				}
				if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent(helpLabel, "Show Editor Help"), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(90f)}))
				{
					this.GameLogic.help = !this.GameLogic.help;
				}
				// Save & Upload is disabled until the track has at least 3 waypoints. GUI.enabled
				// is set back to true right after this button, so Exit and the picker stay usable.
				if (this.GameLogic.wayPoints.Count < 3)
				{
					UnityEngine.GUI.enabled = false;
				}
				if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent("Save & Upload", "Save and upload this level"), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(120f)}))
				{
					// A new level first needs a name, so the dialog opens. An existing level is
					// rebuilt and uploaded at once.
					if (GameManager.levelToEdit == -1)
					{
						this.showSaveDialog = true;
					}
					else
					{
						// Every stored field is copied from the current entry. Only the zoom,
						// waypoints and map elements come from the editor's state.
						LevelDetails levelDetails = new LevelDetails();
						levelDetails.lID = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lID"));
						levelDetails.lVersion = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lVersion"), typeof(string));
						levelDetails.lName = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lName"), typeof(string));
						levelDetails.lOwner = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lOwner"), typeof(string));
						levelDetails.lSerial = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lSerial"), typeof(string));
						levelDetails.lUploaded = RuntimeServices.UnboxInt32(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lUploaded"));
						levelDetails.lZoom = UnityScript.Lang.UnityBuiltins.parseInt(this.l_zoom);
						levelDetails.lFilename = (string)RuntimeServices.Coerce(RuntimeServices.GetProperty(GameManager.s3Levels[GameManager.levelToEdit], "lFilename"), typeof(string));
						string myWayPoints = string.Empty;

						// Each waypoint adds "x,z|", so points at (10,5) and (12,7) give
						// "10,5|12,7|". The string ends with a separator.
						for (int i = 0; i < this.GameLogic.wayPoints.Count; i = checked(i + 1))
						{
							myWayPoints = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", myWayPoints, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(this.GameLogic.wayPoints[i], "x"), ","), RuntimeServices.GetProperty(this.GameLogic.wayPoints[i], "z")), "|")), typeof(string));
						}
						levelDetails.lWaypoints = myWayPoints;
						string myMapElements = string.Empty;

						// Each map element adds "x,z,rotation,itemName|", taken from its position,
						// rotation and item name.
						for (int j = 0; j < this.GameLogic.mapElements.Count; j = checked(j + 1))
						{
							myMapElements = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", myMapElements, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mPosition"), "x"), ","), RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mPosition"), "z")), ","), RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mRotation")), ","), RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mItemName")), "|")), typeof(string));
						}
						levelDetails.lMapElements = myMapElements;
						// Removing and inserting at the same index replaces the entry in place, so
						// levelToEdit still points at it.
						GameManager.s3Levels.RemoveAt(GameManager.levelToEdit);
						GameManager.s3Levels.Insert(GameManager.levelToEdit, levelDetails);
						// The upload runs as a coroutine on GameLogic, so it is tied to that
						// component's lifetime. It gets the level index and the live waypoint and
						// element lists.
						this.GameLogic.StartCoroutine_Auto(this.GameLogic.uploadlevel(GameManager.levelToEdit, this.GameLogic.wayPoints, this.GameLogic.mapElements));
					}
				}
				UnityEngine.GUI.enabled = true;
				if (UnityEngine.GUILayout.Button(new UnityEngine.GUIContent("Exit", "Exit back to the main game menu"), new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(90f)}))
				{
					// Exit fades out and then loads the title scene in doFader.
					this.StartCoroutine_Auto(this.doFader("OUT"));
				}
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.EndArea();
				// The hint text above the toolbar comes from the last hovered control's tooltip.
				if (this.GameLogic.helpTextMessage != string.Empty)
				{
					UnityEngine.GUI.Label(new UnityEngine.Rect(175f, checked(UnityEngine.Screen.height - 62), 465f, 20f), this.GameLogic.helpTextMessage, "labelr");
				}
				if (this.GameLogic.showGUI)
				{
					// The left arrow drops any pending placement, steps back one component and
					// stops at 0.
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(5f, checked(UnityEngine.Screen.height - 64), 20f, 26f), new UnityEngine.GUIContent(string.Empty, "Previous Component"), "TOWER_BUTTON_LEFT"))
					{
						this.GameLogic.myNewItem = null;
						this.currentItemNum = checked(this.currentItemNum - 1);
						if (this.currentItemNum < 0)
						{
							this.currentItemNum = 0;
						}
					}
					// When the shown component is not the pending placement, its normal image is
					// drawn. When it is pending, the alternate style1_images_o image is drawn
					// instead. Clicking the button toggles the pending item between this component
					// and null.
					if (this.GameLogic.myNewItem != this.GameLogic.style1_objects[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_objects, this.currentItemNum)])
					{
						if (UnityEngine.GUI.Button(new UnityEngine.Rect(20f, checked(UnityEngine.Screen.height - 128), 128f, 128f), new UnityEngine.GUIContent(this.GameLogic.style1_images[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_images, this.currentItemNum)], "Select a circuit item to place or select an item on the circuit to edit"), "MAP_BUTTON"))
						{
							if (this.GameLogic.myNewItem != this.GameLogic.style1_objects[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_objects, this.currentItemNum)])
							{
								this.GameLogic.myNewItem = this.GameLogic.style1_objects[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_objects, this.currentItemNum)];
							}
							else
							{
								this.GameLogic.myNewItem = null;
							}
						}
					}
					else if (UnityEngine.GUI.Button(new UnityEngine.Rect(20f, checked(UnityEngine.Screen.height - 128), 128f, 128f), new UnityEngine.GUIContent(this.GameLogic.style1_images_o[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_images_o, this.currentItemNum)], "Click on circuit board to place this component"), "MAP_BUTTON"))
					{
						// Clicking the alternate image while its component is pending clears the
						// pending item.
						if (this.GameLogic.myNewItem != this.GameLogic.style1_objects[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_objects, this.currentItemNum)])
						{
							this.GameLogic.myNewItem = this.GameLogic.style1_objects[RuntimeServices.NormalizeArrayIndex(this.GameLogic.style1_objects, this.currentItemNum)];
						}
						else
						{
							this.GameLogic.myNewItem = null;
						}
					}
					// The right arrow drops any pending placement and steps forward. It stops at
					// the last image: with 5 images the index goes no higher than 4.
					if (UnityEngine.GUI.Button(new UnityEngine.Rect(148f, checked(UnityEngine.Screen.height - 64), 20f, 26f), new UnityEngine.GUIContent(string.Empty, "Next Component"), "TOWER_BUTTON_RIGHT"))
					{
						this.GameLogic.myNewItem = null;
						this.currentItemNum = checked(this.currentItemNum + 1);
						if (this.currentItemNum > checked(UnityScript.Lang.Extensions.get_length(this.GameLogic.style1_images) - 1))
						{
							this.currentItemNum = checked(UnityScript.Lang.Extensions.get_length(this.GameLogic.style1_images) - 1);
						}
					}
					// GUI.tooltip holds the tooltip of the control under the mouse among those
					// drawn so far in this call. An empty tooltip is not copied, so the last hint
					// stays after the mouse moves away.
					if (UnityEngine.GUI.tooltip != string.Empty)
					{
						this.GameLogic.helpTextMessage = UnityEngine.GUI.tooltip;
					}
				}
				if (this.GameLogic.help)
				{
					// The help panel is 600 by 400 pixels and centred on screen. On a 1024 by 768
					// screen its corner is at 212, 184.
					UnityEngine.GUI.Box(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 300, UnityEngine.Screen.height / 2 - 200, 600f, 400f)), string.Empty, "D_BOXFRAME_WHITE");
					UnityEngine.GUI.Box(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 300, UnityEngine.Screen.height / 2 - 200, 600f, 400f)), string.Empty, "D_BOXFRAME_WHITE");
					UnityEngine.GUILayout.BeginArea(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 300, UnityEngine.Screen.height / 2 - 200, 600f, 400f)), "Level Editor Help", "D_BOXFRAME_WHITE");
					UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.Space(10f);
					UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.Space(30f);
					// The introductory sentence appears on pages 2 to 4 only, not on the quick
					// start page.
					if (this.helpPage > 1)
					{
						UnityEngine.GUILayout.Label("There are three parts to creating a new level in Circuit Defenders.", "TOP_TEXT_W", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Space(10f);
					}
					if (this.helpPage == 1)
					{
						UnityEngine.GUILayout.Label("QUICK START GUIDE", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Space(10f);
						UnityEngine.GUILayout.Label("CREATING YOUR TRACK", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Hold down the SPACE key and then click on your circuit board with the LEFT MOUSE BUTTON to place your track.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Space(5f);
						UnityEngine.GUILayout.Label("SHAPING YOUR TRACK", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Click and hold on a track join to select it and then move it around.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Click on the circuit path to add a new track join.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Click and hold on a track join then press delete to remove that join.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Space(10f);
						UnityEngine.GUILayout.Label("CLICK part 1 BELOW FOR MORE DETAILED HELP or click [help off] to start.", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						if (UnityEngine.GUILayout.Button("Part 1 - Setting up your circuit track", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(400f), UnityEngine.GUILayout.Height(30f)}))
						{
							this.helpPage = 2;
						}
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.EndHorizontal();
					}
					else if (this.helpPage == 2)
					{
						UnityEngine.GUILayout.Label("Part 1 - Setting up your circuit track", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("To place new circuit points (joins) on your circuit board, you hold down the SPACE key and then click on your circuit board with the LEFT MOUSE BUTTON.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("The first join you place will indicate the start of your circuit where the BlueTooth Chip will be positioned.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("When placing new joins, you will see either a GREEN or RED placement indicator. The GREEN indicator means it's ok to place the join there. The RED indicator means you cannot place the join there.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("As you continue to place new joins, the circuit path we be drawn and each join will be numbered for you so you can see the direction of the path.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("You may move an existing join by selecting it (clicking and holding down your LEFT MOUSE BUTTON) and then move your mouse to move the join position.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("While a join is selected (clicking and holding down your LEFT MOUSE BUTTON) you can delete it by pressing the DELETE or BACKSPACE key.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("You can also insert a join inbetween 2 other joins by clicking on the circuit path between the two joins.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						if (UnityEngine.GUILayout.Button("Part 2 - Placing circuitry on your circuit", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(400f), UnityEngine.GUILayout.Height(30f)}))
						{
							this.helpPage = 3;
						}
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.EndHorizontal();
					}
					else if (this.helpPage == 3)
					{
						UnityEngine.GUILayout.Label("Part 2 - Placing circuitry on your circuit", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("You can place new circuitry points (joins) on your circuit board by selecting the item from the selector below. Right and left arrows will show you what elements are available.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Once you have selected the element you would like to place, click on the circuit board with your LEFT MOUSE BUTTON to place the element.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("When placing new elements, you will see either a GREEN or RED placement indicator. The GREEN indicator means it's ok to place the element there. The RED indicator means you cannot place the element there.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Once an element is placed, you can move it by selecting it (clicking and holding down your LEFT MOUSE BUTTON) and then moving your mouse. If you try to move it to a position that it cannot occupy, the RED indicator will appear, and your element will stop moving.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("You can rotate a placed element by slecting it and pressing the R key (while it's selected).", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("You can delete a placed element by slecting it and by pressing the DELETE or BACKSPACE key (while it's selected).", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						if (UnityEngine.GUILayout.Button("Part 3 - Saving your circuit", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(400f), UnityEngine.GUILayout.Height(30f)}))
						{
							this.helpPage = 4;
						}
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.EndHorizontal();
					}
					else if (this.helpPage == 4)
					{
						UnityEngine.GUILayout.Label("Part 3 - Saving your circuit", "TOP_TEXT", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Once you are happy with your circuit, you can save it by clicking on the SAVE & UPLOAD button below.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Note: You must have atleast 3 circit joins in your level to be able to save.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("A save dialog box will appear asking you for the name for your level. There is also a checkbox that will allow you to make the level public so others can play it.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.Label("Simply fill in your level name and slect wether it will be public or not and then click SAVE. You can then click the EXIT button in the editor to return to the main game menu.", new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
						UnityEngine.GUILayout.FlexibleSpace();
						if (UnityEngine.GUILayout.Button("QUICK START GUIDE", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(400f), UnityEngine.GUILayout.Height(30f)}))
						{
							this.helpPage = 1;
						}
						UnityEngine.GUILayout.FlexibleSpace();
						UnityEngine.GUILayout.EndHorizontal();
					}
					UnityEngine.GUILayout.Space(10f);
					UnityEngine.GUILayout.EndVertical();
					UnityEngine.GUILayout.Space(10f);
					UnityEngine.GUILayout.EndHorizontal();
					UnityEngine.GUILayout.EndArea();
				}
			}
			else if (this.showSaveDialog)
			{
				// Sets this script's GUI depth for the dialog.
				UnityEngine.GUI.depth = 2;
				// This full-screen backdrop sits behind the dialog. Its tooltip text is passed to
				// GameLogic.guiHover after the inner area closes, so guiHover holds that text
				// while the pointer is over the backdrop.
				UnityEngine.GUILayout.BeginArea(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), new UnityEngine.GUIContent(string.Empty, "Dont Click!"), "D_BOX_SEL");
				// The dialog is 300 by 200 pixels and centred inside the backdrop area.
				UnityEngine.GUILayout.BeginArea(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 150, UnityEngine.Screen.height / 2 - 100, 300f, 200f)), "Save New Level", "D_BOXFRAME_WHITE");
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.Space(10f);
				UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.Space(30f);
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.Label("Level Name", new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.FlexibleSpace();
				this.l_name = UnityEngine.GUILayout.TextField(this.l_name, new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(150f)});
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.Space(10f);
				// In the Unity editor the owner can be typed in. In a build the owner is shown
				// read-only and l_owner is reset to the user name on every call.
				if (UnityEngine.Application.isEditor)
				{
					UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.Label("Level Owner", new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.FlexibleSpace();
					this.l_owner = UnityEngine.GUILayout.TextField(this.l_owner, new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(150f)});
					UnityEngine.GUILayout.EndHorizontal();
				}
				else
				{
					UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.Label("Level Owner", new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.FlexibleSpace();
					UnityEngine.GUILayout.Label(GameManager.uname, new UnityEngine.GUILayoutOption[0]);
					this.l_owner = GameManager.uname;
					UnityEngine.GUILayout.EndHorizontal();
				}
				UnityEngine.GUILayout.Space(10f);
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.BeginVertical(new UnityEngine.GUILayoutOption[0]);
				this.l_public = UnityEngine.GUILayout.Toggle(this.l_public, "Make this public", "D_TOGGLE", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(140f)});
				if (UnityEngine.Application.isEditor)
				{
					this.l_quamelin = UnityEngine.GUILayout.Toggle(this.l_quamelin, "Quamelin Level", "D_TOGGLE", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(140f)});
				}
				UnityEngine.GUILayout.EndVertical();
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.FlexibleSpace();
				// The message row and its spacing appear only when there is a message.
				if (UnityScript.Lang.Extensions.get_length(this.saveMessage) > 0)
				{
					UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.FlexibleSpace();
					UnityEngine.GUILayout.Label(this.saveMessage, "messagelbl", new UnityEngine.GUILayoutOption[0]);
					UnityEngine.GUILayout.FlexibleSpace();
					UnityEngine.GUILayout.EndHorizontal();
					UnityEngine.GUILayout.FlexibleSpace();
				}
				UnityEngine.GUILayout.BeginHorizontal(new UnityEngine.GUILayoutOption[0]);
				UnityEngine.GUILayout.FlexibleSpace();
				// The Save button is always drawn, because it is the first operand. A click with
				// an empty name or owner does nothing and shows no message.
				if (UnityEngine.GUILayout.Button("Save", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(130f)}) && this.l_owner.Length > 0 && this.l_name.Length > 0)
				{
					// A true result accepts the name and saves the level; false keeps the dialog
					// open and shows the refusal message.
					if (GameManager.instance.checkBadnames(this.l_name))
					{
						this.saveMessage = string.Empty;
						LevelDetails levelDetails = new LevelDetails();
						// A new level has no server ID yet, so -1 is stored.
						levelDetails.lID = -1;
						levelDetails.lVersion = GameManager.levelversion;
						levelDetails.lName = this.l_name;
						if (UnityEngine.Application.isEditor)
						{
							levelDetails.lOwner = this.l_owner;
						}
						else
						{
							levelDetails.lOwner = GameManager.uname;
						}
						// The serial comes from the stored "userid" preference, which is an empty
						// string if it was never set.
						levelDetails.lSerial = UnityEngine.PlayerPrefs.GetString("userid");
						levelDetails.lUploaded = ((!this.l_public) ? 0 : 1);
						levelDetails.lZoom = UnityScript.Lang.UnityBuiltins.parseInt(this.l_zoom);
						string myWayPoints = string.Empty;

						for (int i = 0; i < this.GameLogic.wayPoints.Count; i = checked(i + 1))
						{
							// Uses the same "x,z|" waypoint format as the edit path above.
							myWayPoints = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", myWayPoints, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(this.GameLogic.wayPoints[i], "x"), ","), RuntimeServices.GetProperty(this.GameLogic.wayPoints[i], "z")), "|")), typeof(string));
						}
						levelDetails.lWaypoints = myWayPoints;
						string myMapElements = string.Empty;
						for (int j = 0; j < this.GameLogic.mapElements.Count; j = checked(j + 1))
						{
							// Uses the same "x,z,rotation,itemName|" element format as the edit
							// path above.
							myMapElements = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", myMapElements, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mPosition"), "x"), ","), RuntimeServices.GetProperty(RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mPosition"), "z")), ","), RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mRotation")), ","), RuntimeServices.GetProperty(this.GameLogic.mapElements[j], "mItemName")), "|")), typeof(string));
						}
						levelDetails.lMapElements = myMapElements;
						// The new entry is appended, so its index is the old count. With 4 levels
						// stored it becomes index 4.
						GameManager.s3Levels.Add(levelDetails);
						int newLevelID = checked(GameManager.s3Levels.Count - 1);
						// Making the new index the edited level means later saves take the
						// in-place update path, and the header switches to "Editing Level".
						GameManager.levelToEdit = newLevelID;
						this.GameLogic.StartCoroutine_Auto(this.GameLogic.uploadlevel(newLevelID, this.GameLogic.wayPoints, this.GameLogic.mapElements));
						// The dialog closes as soon as the upload starts. From then on, progress
						// shows through GameLogic.showSaveStatus.
						this.showSaveDialog = false;
					}
					else
					{
						this.saveMessage = "You cant use that level name";
					}
				}
				if (UnityEngine.GUILayout.Button("Cancel", new UnityEngine.GUILayoutOption[]{UnityEngine.GUILayout.Width(130f)}))
				{
					// Cancel closes the dialog but keeps the typed name and choices for the next
					// time it opens.
					this.showSaveDialog = false;
				}
				UnityEngine.GUILayout.FlexibleSpace();
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.Space(10f);
				UnityEngine.GUILayout.EndVertical();
				UnityEngine.GUILayout.Space(10f);
				UnityEngine.GUILayout.EndHorizontal();
				UnityEngine.GUILayout.EndArea();
				this.GameLogic.guiHover = UnityEngine.GUI.tooltip;
				UnityEngine.GUILayout.EndArea();
			}
			// The fade overlay is drawn after every editor control, so it covers all of them while
			// fading.
			if (this.fader > 0f)
			{
				UnityEngine.Color color = UnityEngine.GUI.color;
				color.a = this.fader;
				UnityEngine.GUI.color = color;
				UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(0f, 0f, UnityEngine.Screen.width, UnityEngine.Screen.height), this.menu_background);
			}
		}
		if (this.GameLogic.showSaveStatus)
		{
			// An empty saveError means the upload is still in progress. The bar grows with
			// numSaveStatus: 50 fills 200 of the 400 pixels.
			if (UnityScript.Lang.Extensions.get_length(this.GameLogic.saveError) == 0)
			{
				UnityEngine.GUI.Label(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 200, UnityEngine.Screen.height / 2 - 40, 400f, 20f)), "Saving & Uploading Level", "TOWER_CENTER_W");
				UnityEngine.GUI.Box(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 200, UnityEngine.Screen.height / 2 - 20, 400f, 40f)), string.Empty, "D_BOX_SQUARE_LOADER");
				UnityEngine.GUI.DrawTexture(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 200, UnityEngine.Screen.height / 2 - 20, this.GameLogic.numSaveStatus * 4, 40f)), this.whiteloaderbar);
			}
			else
			{
				UnityEngine.GUI.Label(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 200, UnityEngine.Screen.height / 2 - 40, 400f, 20f)), this.GameLogic.saveError, "TOWER_CENTER_W");
				// Continue clears the error and status and shows the editor GUI again.
				if (UnityEngine.GUI.Button(checked(new UnityEngine.Rect(UnityEngine.Screen.width / 2 - 50, UnityEngine.Screen.height / 2 - 10, 100f, 20f)), "Continue"))
				{
					this.GameLogic.showSaveStatus = false;
					this.GameLogic.saveError = string.Empty;
					this.GameLogic.numSaveStatus = 0;
					this.GameLogic.showGUI = true;
				}
			}
		}
	}

	/// <summary>
	/// Changes fader by 2 per second, once per frame, so each fade takes about half a second. "IN"
	/// counts down from 1, and the last step can go below 0, which stops the overlay. "OUT" counts
	/// up from 0 and then loads the title scene. Any other string does nothing.
	/// </summary>
	public IEnumerator doFader(string dir)
	{
		if (dir == "IN")
		{
			this.fader = 1f;
			while (this.fader > 0f)
			{
				this.fader -= UnityEngine.Time.deltaTime * 2f;
				yield return null;
			}
		}
		else if (dir == "OUT")
		{
			this.fader = 0f;
			while (this.fader < 1f)
			{
				this.fader += UnityEngine.Time.deltaTime * 2f;
				yield return null;
			}
			// The scene change happens only after the overlay has fully covered the screen.
			UnityEngine.Application.LoadLevel("_Title");
		}
	}

	public void Main()
	{
	}
}
