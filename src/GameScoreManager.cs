/*
 * Shows a paged, filterable high score table fetched from a scores server and redrawn every frame
 * with Unity's immediate-mode GUI. Start runs GetScores, which builds its request through
 * WhichScores from the page offset, the difficulty filter and the shared player-only flag, then
 * fills myScore, cur and recs from the reply. OnGUI draws from those fields, and its buttons
 * change the offset or filters and rerun GetScores. doFader drives a full-screen overlay alpha,
 * and the outward fade loads the title scene once it finishes.
 */
using UnityEngine;
using System;
using System.Collections;

[System.Serializable]
public class GameScoreManager : MonoBehaviour
{
	// our gui skin
	public GUISkin mySkin;
	
	// our menu background image
	public Texture2D menu_background;
	public Texture2D menu_background_glow;
	public Texture2D main_logo;
	
	// our scores server side data strings
	string myRank = string.Empty;
	string myScore = string.Empty;
	string myStat = string.Empty;

	int cur = 0;
	int recs = 0;

	bool readyPage = false;

	int filterNumber = 0;
	string filterText = string.Empty;

	string[] filterDText = {"Diff All", "Easy", "Hard", "Crazy"};
	/// <summary>
	/// 0 means all difficulties; 1 to 3 index filterDText and are sent as difficulty filterDNum-1.
	/// It starts one above GameManager.gameDifficulty.
	/// </summary>
	int filterDNum = GameManager.gameDifficulty+1;

	float tm = 0f;
	float fader = 1.0f;

	public void Awake ()
	{
		if (GameManager.opt_filterHS) filterText = "My Scores"; else filterText = "All Scores";
	}

	public void Start ()
	{
		// show our top 'n' scores
		StartCoroutine(GetScores());
		StartCoroutine(doFader("IN"));
	}

	// fade the screen in or out
	public IEnumerator doFader (string dir)
	{
		if (dir == "IN")
		{
			fader = 1.0f;
			while (fader > 0.0f)
			{
				// At 2 per second, a full fade takes about half a second. fader may end just below
				// 0, which OnGUI treats as no overlay.
				fader -= Time.deltaTime*2;
				yield return null;
			}
		}
		else
		if (dir == "OUT")
		{
			fader = 0;
			while (fader < 1f)
			{
				fader += Time.deltaTime*2;
				yield return null;
			}

			Application.LoadLevel("_Title");

		}
	}
	
	// create our menu
	public void OnGUI ()
	{
		// set our skin
		GUI.skin = mySkin;
		
		// draw our backdrop
		GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), menu_background);
		
		// draw the logo
		GUI.DrawTexture (new Rect (Screen.width/2-256, Screen.height/2-222, 512, 64), main_logo);
		
		// draw the version number
		GUI.Label (new Rect (Screen.width/2-256, Screen.height/2-182, 512, 24), "v"+GameManager.version, "labelr");

		GUI.Box(new Rect(Screen.width/2-300, Screen.height/2-160, 600, 350), "High Score List", "D_BOXFRAME_WHITE");
		GUILayout.BeginArea(new Rect(Screen.width/2-300, Screen.height/2-150, 600, 380));
		GUILayout.BeginVertical();
		
		GUILayout.Space(25);
		if (readyPage)
		{
			if (filterDNum == 0)
				GUILayout.Label("    # Name          Level                     Diff   Rank                 Enemies  Wave     Score", "scoresfont_y" );
			else
				GUILayout.Label("    # Name          Level                     Rank                 Enemies  Wave     Score", "scoresfont_y" );
		}
		else
		{
			GUILayout.Label(" ", "scoresfont_y" );
		}
		GUILayout.Space(2);

		GUILayout.Label(myScore, "scoresfont", GUILayout.Height(306));
		
		GUILayout.BeginHorizontal();

		if (readyPage) GUI.enabled = true; else GUI.enabled = false;
		// This second assignment decides the state: Previous is enabled only on a later page and
		// only once data has loaded.
		if (filterNumber > 0 && readyPage) GUI.enabled = true; else GUI.enabled = false;

		if (GUILayout.Button("Previous", GUILayout.Width(90), GUILayout.Height(30)))
		{
			// Pages hold 26 rows and filterNumber is the row offset, so going back from offset 52
			// requests offset 26.
			filterNumber -= 26;
			StartCoroutine(GetScores());
		}

		// Next stays enabled while the server's cur value is below its total recs.
		if (cur < recs && readyPage) GUI.enabled = true;
		else GUI.enabled = false;

		if (GUILayout.Button("Next", GUILayout.Width(90), GUILayout.Height(30)))
		{
			filterNumber += 26;
			StartCoroutine(GetScores());
		}

		GUI.enabled = true;

		GUILayout.FlexibleSpace();

		if (GUILayout.Button(filterDText[filterDNum], GUILayout.Width(100), GUILayout.Height(30)))
		{
			filterDNum++;
			// Cycles 0, 1, 2, 3 and then wraps back to Diff All.
			if (filterDNum > 3) filterDNum = 0;
			StartCoroutine(GetScores());
		}

		if (!GameManager.Demo)
		{
			GUILayout.Space(15);

			if (GUILayout.Button(filterText, GUILayout.Width(100), GUILayout.Height(30)))
			{
				GameManager.opt_filterHS = !GameManager.opt_filterHS;
				if (GameManager.opt_filterHS) filterText = "My Scores"; else filterText = "All Scores";
				// Switching between all scores and the player's own scores restarts the list at
				// offset 0.
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
		}

		GUILayout.FlexibleSpace();

		if (GUILayout.Button("MAIN MENU", GUILayout.Width(100), GUILayout.Height(30)))
		{
			StartCoroutine(doFader("OUT"));

		}

		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUILayout.EndArea();

		// Drawn last so the overlay covers everything, with fader used as its alpha.
		if (fader > 0f)
		{
			Color fadeColor = GUI.color;
			fadeColor.a = fader;
			GUI.color = fadeColor;
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), menu_background_glow);
		}
	}

	// create our highscore list from the server
	public IEnumerator GetScores ()
	{
		// While the request is pending, the header is blank and the paging buttons are disabled.
		readyPage = false;
		myScore = "Loading scores, please wait...\n";
		
		WWW item = new WWW (WhichScores());
		
		yield return item;
		
		// The fetch fails on a transport error or on a reply containing "ERROR".
		if (item.error != null || item.data.IndexOf("ERROR") > -1)
		{
			myScore = "Unable to connect to the scores server";
		}
		else
		{
			// After unescaping, the reply has three '@'-separated parts: the preformatted score
			// text, cur and recs.
			string[] scoreParts = WWW.UnEscapeURL(item.data).Split('@');

			myScore = scoreParts[0];
			cur = int.Parse (scoreParts[1]);
			recs = int.Parse (scoreParts[2]);

			readyPage = true;

			item = null;
		}
	}

	public string WhichScores()
	{
		// For example, offset 26 with own scores and filterDNum 2 gives
		// "?num=26&userid=...&diff=1".
		string query = "?num="+filterNumber;

		if (GameManager.opt_filterHS) query += "&userid="+WWW.EscapeURL(PlayerPrefs.GetString("userid"));

		if (filterDNum > 0)
		{
			query += "&diff="+ (filterDNum-1);
		}

		return "http://scores.example/circuitdefenders/get_score_15.asp"+query;
	}

	public void Main () {}
}
