/*
 * Draws a Unity game's main menu with the immediate-mode GUI and runs its screen transitions.
 * Start begins a web request that compares the server's version text with GameManager.version, and
 * meanwhile starts a fade-in and an endless pulse coroutine. Each OnGUI pass picks one of three
 * screens from GameManager's static flags: instruction pages, game options, or level selection.
 * Buttons call gotoLevel, which fades the glow texture in through doFader and then either loads a
 * scene or flips those flags and fades back out. The coroutines and OnGUI share fader and
 * opt_fader as alpha values.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuGUI : MonoBehaviour


{




	/// <summary>
	/// Assigned to GUI.skin at the top of every OnGUI pass, so every named style string below
	/// ("D_BOXFRAME_WHITE", "labelC" and so on) is looked up in this skin.
	/// </summary>
	public GUISkin mySkin;	
	public Texture2D menu_background;
	/// <summary>
	/// Drawn full-screen twice: pulsing with opt_fader behind the options screen, and with fader as
	/// the covering layer during transitions.
	/// </summary>
	public Texture2D menu_background_glow;
	public Texture2D main_logo;
	
	/// <summary>
	/// Each texture becomes one label in a centred row on the first instructions page; an empty
	/// array simply draws no icons.
	/// </summary>
	public Texture2D[] towerImages;
	public Texture2D helpImageUpgrade;
	public Texture2D helpImagePurchase;
	public Texture2D helpImagePlacementG;
	public Texture2D helpImagePlacementB;
	
	/// <summary>
	/// Alpha of the transition overlay, where 1 covers the menu and 0 leaves it clear; doFader
	/// moves it by 2 per second, so a full fade takes about half a second.
	/// </summary>
	private float fader = 0;
	/// <summary>
	/// Pulse alpha driven by OptFade between 0 and 0.8; it is shared by the options glow, the
	/// "Click to get" button and the "CLICK CIRCUIT TO PLAY" prompt.
	/// </summary>
	private float opt_fader = 0;

	/// <summary>
	/// Current instructions page, kept in 1..6 by the Previous/Next handlers; values outside that
	/// range would match no page branch and show only the frame and buttons.
	/// </summary>
	private int helpPage=1;
	
	/// <summary>
	/// Set by Start only when the server reply differs from the local version; the level-selection
	/// screen reads it to choose between the update notice and the version label.
	/// </summary>
	private bool download = false;
	private string newversionnum = "";
	
	
	/// <summary>
	/// Because it returns IEnumerator, Unity runs Start as a coroutine. The request is created
	/// first, both fades are started, and then Start suspends at the yield until the download
	/// finishes while the fades advance each frame.
	/// </summary>
	public IEnumerator Start () 
	{
		print ("menuGUI Start");

		var www = new WWW("http://games.quamelin.example/checkversion.asp?game=5");
		StartCoroutine( doFader("IN"));
		StartCoroutine (OptFade());
		yield return www;


		// A null error means the request succeeded; on failure download keeps its false default,
		// so the menu shows the local version label instead of an update notice.
		if (www.error == null)
		{
			// A reply of "N/A" counts the same as a matching version, so no update notice is
			// shown.
			if(www.data == GameManager.version || www.data == "N/A"){
				download = false;
				newversionnum = "";
			}
			else if (www.data != GameManager.version){
				download = true;
				newversionnum = www.data;
			}
		}	
		else 
		{Debug.Log ("Version checking error : " + www.error);}
		
		
		
		
	}
	
	/// <summary>
	/// Produces an endless triangle wave: opt_fader rises at 2 per second to 0.8, is pinned there,
	/// falls to 0 and is pinned again. At 60 fps each step is about 0.033, so each half of the
	/// cycle takes roughly 24 frames.
	/// </summary>
	public IEnumerator OptFade()
	{
		while (true){
			while(opt_fader < 0.8f){
				// Yielding before the step means opt_fader changes once per frame, after that
				// frame's GUI has already used the previous value.
				yield return null;
				opt_fader += Time.deltaTime * 2;
			}
			// The last step usually overshoots (for example 0.79 + 0.033 = 0.823); pinning it to
			// 0.8 keeps the peak alpha fixed.
			opt_fader = 0.8f;
			while(opt_fader > 0){
				yield return null;
				opt_fader -= Time.deltaTime * 2;
			}
			opt_fader = 0;
		}		
		
	}
	
	
	/// <summary>
	/// Unity can call OnGUI several times per frame (layout, repaint and input events), and
	/// GUILayout needs the same sequence of Begin/End calls in each of those passes, so each branch
	/// must keep its Begin and End calls paired.
	/// </summary>
	public void OnGUI() 
	{
		GUI.skin = mySkin;
	
		// While GameManager.loadinglevels is true none of the menu screens are drawn.
		if (GameManager.loadinglevels == false){
			GUI.DrawTexture (new Rect (0,0,Screen.width,Screen.height), menu_background);
			
			// The instructions flag wins over the options flag; gotoLevel sets only one of them at
			// a time and clears both on "revmenu".
			if(GameManager.opt_instructions == true){
			
				// A centred 620x440 box: on a 1024x768 screen its top-left is (512-310, 384-220) =
				// (202, 164).
				GUILayout.BeginArea (new Rect(Screen.width/2-310,Screen.height/2-220,620,440),"instructions", "D_BOXFRAME_WHITE");
					GUILayout.BeginVertical();
					GUILayout.Space(25);
						GUILayout.BeginHorizontal();
						GUILayout.Space(10);
						GUILayout.BeginVertical();

						// Exactly one page body is drawn per pass, chosen by helpPage; the
						// navigation row below is shared by all six pages.
						if(helpPage==1){
						GUILayout.Label("Your Objective","TOWER_NAME");
						GUILayout.Space(5);
						GUILayout.Label("Enemy computer code and viruses are being maliciously bluetoothed to electronic circuit boards around the globe, and only you stand in their way with an elite miniaturised arsenal of defense towers. Can you stop the viruses from getting to each circuits CPU ?","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Circuit Defenders is a classic Tower Defense game where you earn money by destroying enemies as they march their way towards the CPU. Each enemy you kill earns you the dollar value of the wave number they are from.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Example:  Each enemy in wave 10 is worth $10.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Select from any of the built in circuits to play, or go to teh user gallery and select a circuit that someone else made.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("If you are really feeling creative, click on the level builder button on the menu and start creating your own levels you can play and share.","instructions");
						GUILayout.Space(10);
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						// The flexible spaces on both sides of this loop centre the row of tower
						// icons however many textures are assigned.
						for(int i=0; i<towerImages.Length; i++){
						GUILayout.Label(towerImages[i],"helpTower");
						}
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						
						}
						else if(helpPage==2){
						GUILayout.Label("Buying Towers","TOWER_NAME");
						GUILayout.Space(5);
						GUILayout.Label("To purchase a Tower, use the yellow arrow keys on each side of the tower image to cycle through the towers options until you have the one you would like to purchase, then click it to select it. Once selected, click on the circuit board while the pacement indicator is Green to complete your purchase and place the tower.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("If you do not have enough funds to purchase a specific tower, it will be outlined in red as per example here.","instructions");
						GUILayout.Space(5);
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						// The label content is empty, so whatever appears comes entirely from the
						// "helpPurchase" skin style; the same pattern is used for "helpPG",
						// "helpPB" and "helpUpgrade".
						GUILayout.Label("","helpPurchase");
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.Space(10);
						
						
						}
						else if(helpPage==3){
						GUILayout.Label("Placing Towers","TOWER_NAME");
						GUILayout.Space(5);
						GUILayout.Label("When placing towers on a circuit, you cannot place it on the circuit path, or on top of a circuit element. If you are aboe to place the tower, your placement indicator will be green. If you are not able to place the tower at that location, your placement indicator will be red.","instructions");
						GUILayout.Space(5);
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label("","helpPG");
						GUILayout.Space(10);
						GUILayout.Label("","helpPB");
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.Space(5);
						GUILayout.Label("The Red faded ring around the placement indicator shows you the towers initial fire range, so you can ensure you can place your tower close enough to where you want to target.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Once a tower has been placed, if you have enough funds, you will immediately be able to place another of the same type of tower. If you dont have enough funds, your tower selection will clear. ","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Pressing the SPACEBAR will also clear your current tower selection. ","instructions");
						GUILayout.Space(10);


						}
						else if(helpPage==4){
						GUILayout.Label("Upgrading Towers","TOWER_NAME");
						GUILayout.Space(5);
						GUILayout.Label("Click on the tower you wish to upgrade and the tower property window will open. This window is draggable and can be expanded and shrunk in size.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("The property window will only show you items that can be upgraded. Simply click the $ value of the item you wish to upgrade. If you do not have enough money to upgrade that element, the button will not be clickable.","instructions");
						GUILayout.Space(5);
						GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label("","helpUpgrade");
						GUILayout.FlexibleSpace();
						GUILayout.EndHorizontal();
						GUILayout.Space(5);
						GUILayout.Label("If you are playing either HARD or CRAZY modes of gameplay, there is a time delay when upgrading your towers. The delay will countdown so you can see how long until the upgrade becomes active.","instructions");
						GUILayout.Space(10);
						
						}
						else if(helpPage==5){
						// showGameKeys opens its own GUILayout area at a fixed rectangle inside
						// the instructions area, so it overlays the page rather than pushing the
						// title below it.
						showGameKeys();
						GUILayout.Label("Controlling The Game","TOWER_NAME");
						GUILayout.Space(5);
						GUILayout.Label("During the game you may pause at any time by pressing the P key.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("You can also use the [ and ] keys to speed up and slow down time, which is great for when you are full upgraded and just want to cause havok on enemy troops.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("If you are playing CRAZY mode, your towers will not be able to shoot through other towers or map elements, so you will need to place your towers very carefully to ensure you can hit enemy troops. ","instructions");
						GUILayout.Space(5);
						GUILayout.Label("You can exit a game at any stage with the option of saving your score by pressing the ESC key.","instructions");
						

						}
						else if(helpPage==6){
						GUILayout.Label("About The Level Editor","TOWER_NAME");
						GUILayout.Space(5);
						GUILayout.Label("The level editor will allow you to create your own levels for Ciruit Defenders, and if you wish, share them with other players. All user created levels are stored on the Quamelin Game server, so you will need to have open access to the internet to be able to store and re-load your levels.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Levels you create will be available to play instantly on save and automatically loaded for you when you next launch Circuit Defenders.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("You are also able to share/unshare your levels at any time.","instructions");
						GUILayout.Space(5);
						GUILayout.Label("Click HELP inside the level editor to get full instructions.","instructions");

						}
						
						GUILayout.EndVertical();
						GUILayout.Space(10);
						GUILayout.EndHorizontal();
					GUILayout.FlexibleSpace();
					GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					// Previous is greyed out on page 1; GUI.enabled stays set until it is assigned
					// again, so it must be reset before the next button.
					if(helpPage>1){
						GUI.enabled = true;
						}
						else{
						GUI.enabled = false;
						}
					
					if(GUILayout.Button("Previous", GUILayout.Width (100))){
					helpPage--;
					// The clamp holds the page at 1 even if the button were clickable on the first
					// page.
					if(helpPage<1){helpPage=1;}
					}
					// Next is greyed out on page 6, the last page with a branch above.
					if(helpPage<6){
						GUI.enabled = true;
						}
						else{
						GUI.enabled = false;
						}
					
					if(GUILayout.Button("Next", GUILayout.Width (100))){
					helpPage++;
					if(helpPage>6){helpPage=6;}
					}
					GUILayout.FlexibleSpace();
					// Re-enables the GUI so that Main Menu, and every control drawn later in this
					// pass, is clickable even on page 6.
					GUI.enabled = true;
					if(GUILayout.Button("Main Menu", GUILayout.Width (120))){
					// "revmenu" clears both screen flags after the fade-out, so the next pass
					// falls through to level selection.
					StartCoroutine( gotoLevel ("revmenu"));
					}
					GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
					GUILayout.Space(5);
					GUILayout.EndVertical();
				GUILayout.EndArea();
			
			}
		
			else{
			
				if(GameManager.opt_gameoptions == true){
				
						// The glow alpha follows the OptFade pulse, and the next assignment
						// restores full alpha so the options box and its controls are not drawn
						// translucent.
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, opt_fader);
						GUI.DrawTexture (new Rect (0,0,Screen.width,Screen.height), menu_background_glow);
					
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);

						GUI.Box (new Rect(Screen.width/2-200,Screen.height/2-240,400,480),new GUIContent("Game Options","Dont Click!"),"D_BOXFRAME_WHITE");
					// The layout area is inset 10 px from each side of the 400x480 box and starts
					// 30 px lower, which leaves room for the box title.
					GUILayout.BeginArea (new Rect(Screen.width/2-190,Screen.height/2-210,380,440));
					GUILayout.BeginVertical();

							GUILayout.BeginHorizontal();
							GUILayout.BeginVertical("D_BOX_SMALL_W",GUILayout.Height(60));
							
							GUILayout.Label("Music & Sound FX","labelC");
							GUILayout.BeginHorizontal("D_BOX_SMALL_W",GUILayout.Height(28));
							
							
							// The left arrow cycles the four sound modes downwards and wraps: 0 -
							// 1 = -1 becomes 3. The mode is saved and applied at once, unlike the
							// toggles below, which are written only by Save and Close.
							if(GUILayout.Button("","D_ARROW_L"))
								{
								GameManager.opt_sound --;
								if(GameManager.opt_sound<0){GameManager.opt_sound=3;}
								PlayerPrefs.SetInt ("opt_sound",GameManager.opt_sound);
								GameManager.instance.setSound();
								}
							
							GUILayout.BeginVertical();
								GUILayout.Space(1);
								// Maps the sound mode to its caption: 0 off, 1 effects only, 2
								// music only, 3 both.
								switch(GameManager.opt_sound)
									{
										case 0:GUILayout.Label("Sound Off","labelC");
										break;

										case 1:GUILayout.Label("Just SFX","labelC");
										break;

										case 2:GUILayout.Label("Just Music","labelC");
										break;

										case 3:GUILayout.Label("Music & SFX","labelC");
										break;

									}
							GUILayout.EndVertical();			 
							
							// The right arrow cycles upwards and wraps from 3 back to 0, saving
							// and applying the mode just as the left arrow does.
							if(GUILayout.Button("","D_ARROW_R"))
								{
								GameManager.opt_sound ++;
								if(GameManager.opt_sound>3){GameManager.opt_sound=0;}
								PlayerPrefs.SetInt ("opt_sound",GameManager.opt_sound);
								GameManager.instance.setSound();
								}

							GUILayout.EndHorizontal();
							GUILayout.EndVertical();
							
							GUILayout.BeginVertical("D_BOX_SMALL_W",GUILayout.Height(78));

							GUILayout.Label("Music Volume","labelC");
							GUILayout.BeginHorizontal("D_BOX_SMALL_W",GUILayout.Height(30));
							GUILayout.Label ("Low",GUILayout.Height(22));
							// The slider returns the possibly changed value on every pass, and
							// music_volume is called every pass, not only when the value moves;
							// the value reaches PlayerPrefs only through Save and Close.
							GameManager.opt_volume = GUILayout.HorizontalSlider (GameManager.opt_volume, 0.0f, 1.0f,GUILayout.Width(120), GUILayout.Height(18));
							GameManager.instance.music_volume(GameManager.opt_volume);  
							GUILayout.Label ("High","labelR",GUILayout.Height(22));
							GUILayout.EndHorizontal();
							GUILayout.EndVertical();
							GUILayout.EndHorizontal();
							
							
							GUILayout.BeginVertical("D_BOX_SMALL_W");
							// Each toggle writes straight into a GameManager static, so a change
							// takes effect in memory at once and is persisted only by the save
							// handler below.
							GameManager.opt_voiceover=GUILayout.Toggle(GameManager.opt_voiceover,"Play Voice Over","D_TOGGLE",GUILayout.Width(170));
							
							GUILayout.EndVertical();
							
							GUILayout.BeginVertical("D_BOX_SMALL_W");
							GUILayout.Label("Game Display & Play Options","labelC");
							GUILayout.BeginVertical("D_BOX_SMALL_W");
							GameManager.opt_dropspeed=GUILayout.Toggle(GameManager.opt_dropspeed,"Drop Speed Multiplier at low FPS","D_TOGGLE",GUILayout.Width(170));
							// The caption includes the current GameManager.fps_threshold value so
							// the player can see the cut-off.
							GameManager.opt_visualfx=GUILayout.Toggle(GameManager.opt_visualfx,"Turn Off VisualFX at low FPS (" + GameManager.fps_threshold+ " fps)","D_TOGGLE",GUILayout.Width(170));
							GameManager.opt_low_spec=GUILayout.Toggle(GameManager.opt_low_spec,"Support Old Hardware (eMac/P4)","D_TOGGLE",GUILayout.Width(170));
							
							GameManager.opt_firstPlay=GUILayout.Toggle(GameManager.opt_firstPlay,"Show First Play Instructions Each Launch","D_TOGGLE",GUILayout.Width(170));
							GameManager.opt_showrank=GUILayout.Toggle(GameManager.opt_showrank,"Show Rank Change Screen [will pause game each time]","D_TOGGLE",GUILayout.Width(170));
							
							GUILayout.EndVertical();
							
							GUILayout.EndVertical();
							
							// The internet-access section is omitted from the layout entirely in
							// the demo build.
							if(GameManager.Demo==false){
								GUILayout.BeginVertical("D_BOX_SMALL_W");
								GUILayout.Label("Internet Access","labelC");
								GUILayout.BeginVertical("D_BOX_SMALL_W");
								GameManager.opt_loaduserlevels=GUILayout.Toggle(GameManager.opt_loaduserlevels,"Load my user levels on launch","D_TOGGLE",GUILayout.Width(170));
								GUILayout.EndVertical();
							
								GUILayout.EndVertical();
							}
							GUILayout.FlexibleSpace();
				
				// Reports the graphics vendor and device name that Unity's SystemInfo gives for
				// the running machine.
				GUILayout.Label("  Graphics vendor - " + SystemInfo.graphicsDeviceVendor + "\n" + "  Graphics Card - " + SystemInfo.graphicsDeviceName);			
							GUILayout.FlexibleSpace();
							GUILayout.BeginHorizontal();
							GUILayout.FlexibleSpace();
							// Each bool is stored in PlayerPrefs as 1 for true and 0 for false,
							// along with the float volume, before the screen fades back to level
							// selection.
							if(GUILayout.Button("Save and Close", GUILayout.Width(150), GUILayout.Height(24))){
								PlayerPrefs.SetInt ("opt_skiprank",(GameManager.opt_showrank == false)?0:1);
								PlayerPrefs.SetInt ("opt_voiceover",(GameManager.opt_voiceover == false)?0:1);
								PlayerPrefs.SetInt ("opt_loaduserlevels",(GameManager.opt_loaduserlevels == false)?0:1);
								PlayerPrefs.SetInt ("opt_visualfx",(GameManager.opt_visualfx == false)?0:1);
								PlayerPrefs.SetInt ("opt_lowspec",(GameManager.opt_lowspec == false)?0:1);
								PlayerPrefs.SetInt ("opt_firstPlay",(GameManager.opt_firstPlay == false)?0:1);
								PlayerPrefs.SetInt ("opt_low_spec",(GameManager.opt_low_spec == false)?0:1);
								PlayerPrefs.SetInt ("opt_dropspeed",(GameManager.opt_dropspeed == false)?0:1);
								
								// GameManager.firstPlay is set to match the saved opt_firstPlay
								// choice.
								if (GameManager.opt_firstPlay == true){
									GameManager.firstPlay = true;
								}else{
									GameManager.firstPlay = false;
								}
								PlayerPrefs.SetFloat ("opt_volume",GameManager.opt_volume);
								StartCoroutine( gotoLevel ("revmenu"));
							}
							
							GUILayout.FlexibleSpace();
							GUILayout.EndHorizontal();
							GUILayout.EndVertical();
					GUILayout.EndArea();	
				}else{
				
				//level selection screen area
					GUI.DrawTexture (new Rect (Screen.width/2-256,Screen.height/2-252,512,64), main_logo);
					
					// With an update reported, three stacked 24 px rows replace the version label:
					// the heading, the server's version text (prefixed "demo " in the demo build)
					// and a pulsing link button.
					if (download == true){
					
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label (new Rect(Screen.width/2-256,Screen.height/2-240,512,24), "New version","labelr");
						if (GameManager.Demo == false) GUI.Label (new Rect(Screen.width/2-256,Screen.height/2-226,512,24), newversionnum,"labelr");
						else GUI.Label (new Rect(Screen.width/2-256,Screen.height/2-226,512,24), "demo " + newversionnum,"labelr");
					
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, opt_fader);
						// The inner if/else is the body of the button's if, so it runs only on a
						// click, and it opens a different page for the demo build than for the
						// full build.
						if (GUI.Button (new Rect(Screen.width/2-256,Screen.height/2-212,512,24), "Click to get","labelr"))
						if (GameManager.Demo == false) Application.OpenURL("http://games.quamelin.example/login.aspx");
						else Application.OpenURL("http://games.quamelin.example/circuitdefenders_demo.aspx");
					}
					else
					{
						// Without an update notice, only the local version is shown, prefixed "v"
						// or "demo v".
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						
						if (GameManager.Demo == true) GUI.Label (new Rect(Screen.width/2-256,Screen.height/2-212,512,24), "demo v" + GameManager.version,"labelr");
						else GUI.Label (new Rect(Screen.width/2-256,Screen.height/2-212,512,24), "v" + GameManager.version,"labelr");

					}
				
					GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
					// The preview texture and an invisible "boxEmpty" button share the same
					// 400x256 rectangle, so clicking the preview is what starts the level.
					GUI.DrawTexture (new Rect (Screen.width/2-256,Screen.height/2-188,400,256), GameManager.instance.menuMAPrt);
						if(GUI.Button (new Rect(Screen.width/2-256,Screen.height/2-188,400,256),"","boxEmpty")){
						// In the demo build only the level at index 0 can be launched; other
						// indexes ignore the click.
						if(GameManager.Demo == false || (GameManager.Demo == true && GameManager.levelToPlay==0)){StartCoroutine( gotoLevel ("sandbox"));}
					}
					
					
					
					
					
					
					
					// The three difficulty tiles share x = centre + 144 and are stacked 86 px
					// apart (tops at -189, -103 and -17). Each unselected tile is a 70%-alpha
					// button with its description labels, and the selected tile is a plain
					// "D_BOX_DIFF" label, so clicking a tile sets gameDifficulty to 0, 1 or 2.
					if(GameManager.gameDifficulty != 0){
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 0.7f);
						if(GUI.Button(new Rect(Screen.width/2+144, Screen.height/2-189,112,87),"","D_BOX_DIFF_BUTTON")) GameManager.gameDifficulty =0;
						
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-182,112,20),"EASY","TOWER_CENTER");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-163,112,20),"Instant Upgrades","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-148,112,20),"Projectiles Pass","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-137,112,20),"Through Towers &","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-126,112,20),"Circuit Elements","diff_text");
					}else{
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-189,112,87),"EASY","D_BOX_DIFF");
					}
					
					
					if(GameManager.gameDifficulty != 1){
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 0.7f);
						if(GUI.Button(new Rect(Screen.width/2+144, Screen.height/2-103,112,87),"","D_BOX_DIFF_BUTTON")) GameManager.gameDifficulty =1;
						
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-96,112,20),"HARD","TOWER_CENTER");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-77,112,20),"Timed Upgrades","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-62,112,20),"Projectiles Pass","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-51,112,20),"Through Towers &","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-40,112,20),"Circuit Elements","diff_text");
					}else if (GameManager.Demo == false){
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-103,112,87),"HARD","D_BOX_DIFF");
					}else{
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-103,112,87),"HARD","D_BOX_DIFF");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-53,112,20),"Not In Demo","diff_text_red");
						
					}
					
					if(GameManager.gameDifficulty != 2){
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 0.7f);
						if(GUI.Button(new Rect(Screen.width/2+144, Screen.height/2-17,112,87),"","D_BOX_DIFF_BUTTON")) GameManager.gameDifficulty =2;
						
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-10,112,20),"CRAZY","TOWER_CENTER");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2+9,112,20),"Timed Upgrades","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2+24,112,20),"Projectiles HIT","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2+35,112,20),"all Towers &","diff_text");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2+46,112,20),"circuit Elements","diff_text");
					}else if (GameManager.Demo == false){
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-17,112,87),"CRAZY","D_BOX_DIFF");
					}else{
						GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2-17,112,87),"CRAZY","D_BOX_DIFF");
						GUI.Label(new Rect(Screen.width/2+144, Screen.height/2+35,112,20),"Not In Demo","diff_text_red");
						
					}
					
					
					
					// The frame is 2 px larger than the preview on every side: it starts at (-258,
					// -190) against (-256, -188) and measures 404x260 against 400x256.
					GUI.Box (new Rect(Screen.width/2-258,Screen.height/2-190,404,260),"", "D_BOX_SQUARE_W");
					// The prompt under the preview pulses with opt_fader, and in the demo build it
					// tells the player when the selected circuit cannot be launched.
					GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, opt_fader);	
						if(GameManager.Demo == false)GUI.Label(new Rect(Screen.width/2-258,Screen.height/2+40,416,20),"CLICK CIRCUIT TO PLAY","TOWER_CENTER_W");
						else if (GameManager.levelToPlay==0) GUI.Label(new Rect(Screen.width/2-258,Screen.height/2+40,416,20),"CLICK CIRCUIT TO PLAY","TOWER_CENTER_W");
						else GUI.Label(new Rect(Screen.width/2-258,Screen.height/2+40,416,20),"CIRCUIT NOT AVAILABLE IN DEMO","TOWER_CENTER_W");
						
				
					GUI.color = new Color (GUI.color.r, GUI.color.g, GUI.color.b, 1);	
					
					// When the level list is empty, a fresh LevelDetails stands in, so the field
					// reads below still have an object to work on.
					LevelDetails currLevel = GameManager.s3Levels.Count>0 ? (LevelDetails)GameManager.s3Levels[GameManager.levelToPlay] : new LevelDetails();					
				
					// A banned level gets a red notice over the preview; the colour is then set
					// back to opaque white for the controls that follow.
					if (currLevel.lBan == true){
						GUI.color = new Color (1, 0, 0, 1);	
						GUI.Label(new Rect(Screen.width/2-258,Screen.height/2-80,416,50),"THIS LEVEL HAS BEEN BANNED\n\nCONTACT GAMES@QUAMELIN.EXAMPLE TO FIND OUT WHY!","TOWER_CENTER_W");
						GUI.color = new Color (1, 1, 1, 1);	

					}
					GUILayout.BeginArea (new Rect(Screen.width/2-284,Screen.height/2+68,572,32));
					GUILayout.BeginVertical();
					
					
					
					if(GameManager.s3Levels.Count>0){
						GUILayout.BeginVertical();
						GUILayout.BeginHorizontal();
						 
						// The left arrow appears only when there is an earlier level. Otherwise an
						// end cap takes its slot so the name box keeps its place. The new index is
						// clamped and saved to PlayerPrefs under "levelToPlay".
						if(GameManager.levelToPlay > 0){
						if(GUILayout.Button("","D_SEL_L")){
						GameManager.levelToPlay--;
						if(GameManager.levelToPlay<0) GameManager.levelToPlay=0;
						PlayerPrefs.SetInt("levelToPlay", GameManager.levelToPlay);
						}
						}else{
						 GUILayout.Label("","D_CAP_L");
						}
						
					    // Levels whose owner equals the fixed owner string are captioned "S3: "
					    // plus the name; all others show the owner's name before the level name.
					    if(currLevel.lOwner == "Quamelin"){
							GUILayout.Label ("S3: " + currLevel.lName,"D_BOX_SEL",GUILayout.Width(504), GUILayout.Height(32));
						}else{
							GUILayout.Label (currLevel.lOwner + ": " + currLevel.lName,"D_BOX_SEL",GUILayout.Width(504), GUILayout.Height(32));
						}
						
						// The right arrow mirrors the left one: with 5 levels it is shown for
						// indexes 0 to 3, and at index 4 the end cap is drawn instead.
						if(GameManager.levelToPlay<(GameManager.s3Levels.Count-1)){
						if(GUILayout.Button("","D_SEL_R")){
						GameManager.levelToPlay++;
						if(GameManager.levelToPlay>(GameManager.s3Levels.Count-1)) GameManager.levelToPlay=GameManager.s3Levels.Count-1;
						PlayerPrefs.SetInt("levelToPlay", GameManager.levelToPlay);
						}
						}else{
						 GUILayout.Label("","D_CAP_R");
						}
						GUILayout.EndHorizontal();
						GUILayout.EndVertical();
					}
					else{
						GUILayout.Label("There are no levels!");
						
					
					}
					

					GUILayout.EndVertical();
					GUILayout.EndArea();
				
					

					GUILayout.BeginArea (new Rect(Screen.width/2-250,Screen.height/2+104,500,150));
					GUILayout.BeginHorizontal();
					GUILayout.BeginVertical();
					if(GUILayout.Button("Instructions",GUILayout.Width(160),GUILayout.Height(30))){
						StartCoroutine( gotoLevel ("instructions"));
						
						}
					if(GUILayout.Button("High Scores",GUILayout.Width(160),GUILayout.Height(30))){
						StartCoroutine( gotoLevel ("scores"));
						
						}
					if(GUILayout.Button("Game Options",GUILayout.Width(160),GUILayout.Height(30))){
						StartCoroutine( gotoLevel ("gameoptions"));
						
						}

					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();

					// Create New Level is greyed out in the web player and in the demo build.
					if(GameManager.iWoz == "WebPlayer" || GameManager.Demo == true){GUI.enabled = false;}
					
					if(GUILayout.Button("Create New Level",GUILayout.Width(160),GUILayout.Height(30))){
						GameManager.levelToEdit = -1;
						StartCoroutine( gotoLevel ("levelbuilder"));
						}
						
					// Edit is enabled only when the level's lSerial equals the "userid" string
					// stored in PlayerPrefs, and only outside the web player and demo build; a
					// level made by another user is therefore shown greyed out.
					if(currLevel.lSerial != PlayerPrefs.GetString("userid") 
					|| GameManager.iWoz == "WebPlayer" || GameManager.Demo == true){GUI.enabled = false;}else{GUI.enabled = true;}
					
					if(GUILayout.Button("Edit This Level",GUILayout.Width(160),GUILayout.Height(30))){
						GameManager.levelToEdit = GameManager.levelToPlay;
						StartCoroutine( gotoLevel ("levelbuilder"));
						}

					
					// This condition is the same as the Edit condition, so when it is false the
					// enabled state set for Edit carries over and Share/Unshare follows the same
					// ownership rule.
					if(currLevel.lSerial != PlayerPrefs.GetString("userid")
					|| GameManager.iWoz == "WebPlayer" || GameManager.Demo == true){GUI.enabled = false;}
					// lUploaded decides which button appears: 0 offers "plus" (share), anything
					// else offers "minus" (unshare).
					if(currLevel.lUploaded==0){
						if(GUILayout.Button("Share This Level",GUILayout.Width(160),GUILayout.Height(30))){
						// The coroutine is started on GameManager.instance, so it runs on that
						// object rather than on this menu.
						GameManager.instance.StartCoroutine( GameManager.instance.doSharing (currLevel.lID,"plus",GameManager.levelToPlay));
						}
					}else{
						if(GUILayout.Button("UnShare This Level",GUILayout.Width(160),GUILayout.Height(30))){
						GameManager.instance.StartCoroutine( GameManager.instance.doSharing (currLevel.lID,"minus",GameManager.levelToPlay));
						}
					}
					
						
					// Restores the enabled state so that Quit and the third column do not inherit
					// the ownership rule.
					GUI.enabled = true;

						// Quit is not offered in the web player.
						if(GameManager.iWoz != "WebPlayer"){
							if(GUILayout.Button("Quit",GUILayout.Width(160),GUILayout.Height(30))){
							Application.Quit();
							}
						}
					GUILayout.EndVertical();
					GUILayout.FlexibleSpace();
					GUILayout.BeginVertical();
						// The gallery button is greyed out while GameManager.onlineLevelNum is
						// above 0.
						if(GameManager.onlineLevelNum>0){GUI.enabled = false;}
						if(GUILayout.Button("User Level Gallery",GUILayout.Width(160),GUILayout.Height(30))){
						StartCoroutine( gotoLevel ("levelgallery"));
						}
						GUI.enabled = true;
						// The all-levels gallery is offered only when running inside the Unity
						// editor and not in the demo build.
						if(Application.isEditor && GameManager.Demo == false){
						  if(GUILayout.Button("All Level Gallery",GUILayout.Width(160),GUILayout.Height(30))){
					      StartCoroutine( gotoLevel ("levelgalleryall"));
						  }
						}
					// Remove is possible only for levels owned neither by this user nor by the
					// fixed owner, and only outside the web player and demo build.
					if(currLevel.lSerial != PlayerPrefs.GetString("userid") && currLevel.lOwner != "Quamelin" 
					&& GameManager.iWoz != "WebPlayer" && GameManager.Demo == false){GUI.enabled = true;}
					else{GUI.enabled = false;}
						
						
						// An lFav value of 1 marks the level as a favourite; removing it calls
						// doFavourites with "minus" for the current index.
						if(currLevel.lFav==1){
							if(GUILayout.Button("Remove User Level",GUILayout.Width(160),GUILayout.Height(30))){
							GameManager.instance.StartCoroutine( GameManager.instance.doFavourites (currLevel.lID,"minus",GameManager.levelToPlay));
							}
						}else if(currLevel.lFav!=1){
							GUI.enabled = false;
							if(GUILayout.Button("Remove User Level",GUILayout.Width(160),GUILayout.Height(30))){
							}
						}
						GUI.enabled = true;
						GUILayout.Label ("(C) 2008 Quamelin Pty Ltd  ","labelr",GUILayout.Width(155));
						GUILayout.Label ("All rights reserved  ","labelr",GUILayout.Width(155));
						// A button drawn in the "labelr" label style acts as a clickable link that
						// opens the site in the system browser.
						if(GUILayout.Button ("www.quamelin.example  ","labelr",GUILayout.Width(155))){
						Application.OpenURL("http://www.quamelin.example");
						}

					GUILayout.EndVertical();
					GUILayout.EndHorizontal();
					
				GUILayout.EndArea();

			}
		
		
		}
	}
	
	
		// Draws the transition layer at alpha fader; while fader is 0 or less nothing is drawn, so
		// the menu is fully visible.
		if(fader > 0){
		GUI.color = new Color (1, 1, 1, fader);
		GUI.DrawTexture (new Rect (0,0,Screen.width,Screen.height), menu_background_glow);
		}
		

	}

/// <summary>
/// "IN" starts fully covered and lowers fader by 2 per second; "OUT" starts clear and raises it.
/// Each loop stops at the first value past its bound, for example 0.02 - 0.033 = -0.013. Any other
/// string changes nothing and yields once.
/// </summary>
public IEnumerator doFader(string dir)
{
if(dir=="IN"){

		fader = 1;
		while(fader > 0) {
			fader -= Time.deltaTime *2;
			yield return null;
		}
	
	}
else if(dir=="OUT"){
	
		fader = 0;
		while(fader < 1) {
			fader += Time.deltaTime *2;
			yield return null;
		}
	}

	yield return null;
}



/// <summary>
/// The fade-out is awaited first, so the screen is covered before a scene loads or the menu flags
/// change. A name matching no case leaves the overlay fully covering the menu.
/// </summary>
public IEnumerator gotoLevel (string level)
{
	
	yield return StartCoroutine( doFader("OUT"));
	
	switch (level)
	{
	
		case "scores":
		// Scene cases load the named scene and never fade back in here; the overlay stays at 1
		// until the new scene replaces this one.
		Application.LoadLevel("_Scores");
	
		break;
		case "menu":
		Application.LoadLevel("_Title");
		
		break;	
		case "levelbuilder":
		Application.LoadLevel("_LevelBuilder");
		
		break;	
		case "levelbuilderMaster":
		Application.LoadLevel("_LevelBuilderMaster");
		
		break;	
		case "levelgallery":
		Application.LoadLevel("_LevelGallery");
		
		break;	
		
		case "levelgalleryall":
		Application.LoadLevel("_LevelGalleryAll");
		
		break;	
		
		case "sandbox":
		Application.LoadLevel("_Sandbox");
		
		break;	
		
		case "gameoptions":
		// The flag is set while the screen is still covered, so the fade-in reveals the options
		// screen and not the old one.
		GameManager.opt_gameoptions = true;
		yield return StartCoroutine( doFader("IN"));
		

		break;	
		case "instructions":
		GameManager.opt_instructions = true;
		yield return StartCoroutine( doFader("IN"));
		

		break;	
		case "revmenu":
		// Clearing both flags sends OnGUI back to the level-selection branch before the overlay
		// fades away.
		GameManager.opt_instructions = false;
		GameManager.opt_gameoptions = false;
		yield return StartCoroutine( doFader("IN"));

		break;	

	
	}


}




/// <summary>
/// Lays out two columns of key badges and descriptions inside a titled 580x175 area. Each row is a
/// small space, a fixed-size badge (20 px wide for single characters, 40 px for longer key names),
/// a 10 px gap and the description, with flexible space after it so the text is left-aligned.
/// </summary>
public void showGameKeys ()
{

GUILayout.BeginArea (new Rect(10,220,580,175),"Game Keyboard Controls", "D_BOXFRAME_WHITE");
GUILayout.Space(30);
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("1", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Heal Selected Tower");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("2", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Upgrade Selected Tower Damage Ability");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();	

				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("3", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Upgrade Selected Tower Fire Frequency");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();	
				
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("4", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Upgrade Selected Tower Target Range");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			
			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
			GUILayout.Space(10);
			GUILayout.Label ("T", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
			GUILayout.Space(10);
			GUILayout.Label ("Manually Target a Tower");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			
			
			
			

			
			
			GUILayout.EndVertical();
			GUILayout.Space(10);
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
				GUILayout.Space(30);
				GUILayout.Label ("P", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Pause / UnPause the current game");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
				GUILayout.Space(5);
				GUILayout.Label ("[", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(5);
				GUILayout.Label ("]", "D_BOX_SQUARE_KB",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Increase/Decrease Game Speed");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("ESC", "D_BOX_SQUARE_KB",GUILayout.Width(40),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Exit current game");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("CTRL", "D_BOX_SQUARE_KB",GUILayout.Width(40),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Zoom in/out of the game circuit");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("SPACE", "D_BOX_SQUARE_KB",GUILayout.Width(40),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Clear Current Selection");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();

			
			
			
			
			
			
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			
			

			
			GUILayout.EndHorizontal();
			
		GUILayout.EndArea();

}

/// <summary>
/// Follows the same row pattern as showGameKeys for the level editor's keys, in a shorter 580x120
/// area placed 60 px lower and using the "D_BOX_SQUARE_LOADER" badge style.
/// </summary>
public void showEditorKeys ()
{

GUILayout.BeginArea (new Rect(10,280,580,120),"Editor Keyboard Controls", "D_BOXFRAME_WHITE");
GUILayout.Space(30);
			GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("R", "D_BOX_SQUARE_LOADER",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Rotate Selected Map Element");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				
				GUILayout.Space(5);
				GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				// A badge and description with blank text, which gives the left column two rows,
				// matching the two rows in the right column.
				GUILayout.Label (" ", "D_BOX_SQUARE_LOADER",GUILayout.Width(20),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label (" ");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				

			GUILayout.EndVertical();
			GUILayout.Space(10);
			GUILayout.BeginVertical();
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("DEL", "D_BOX_SQUARE_LOADER",GUILayout.Width(40),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Delete current Map Element or circuit joint");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.Space(5);
			GUILayout.BeginHorizontal();
				GUILayout.Space(10);
				GUILayout.Label ("SPACE", "D_BOX_SQUARE_LOADER",GUILayout.Width(40),GUILayout.Height(20));
				GUILayout.Space(10);
				GUILayout.Label ("Add new circuit length");
				GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			
			

			
			GUILayout.EndHorizontal();
			
		GUILayout.EndArea();

}
}
