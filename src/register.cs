/*
 * Runs a game activation screen as a state machine keyed on status. OnGUI draws one window per
 * status value and, when the player submits, starts one of two coroutines. validateSerial posts
 * the space-stripped serial, gameID and a value from SetupHS.SetUpTheHS to a web endpoint. It then
 * either stores the returned user id and reloads the _Setup scene, or turns a one-character reply
 * into a new status. validateRegistration posts the same fields plus the player's details and
 * treats a 47-character reply as the new user id. Both coroutines talk back to OnGUI through the
 * owner's fields: validating and validatingtext swap the submit button for progress text, and
 * message carries errors into the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class register : MonoBehaviour
{
	public GUISkin mySkin;

	/// <summary>
	/// Sent as txtGameId by both coroutines; the constructor fixes it at 5.
	/// </summary>
	private int gameID;

	private string first_name;

	private string last_name;

	private string email;

	private string password;

	private string nickname;

	/// <summary>
	/// Typed on the status 0 window and stripped of spaces before validation, then sent by both
	/// coroutines and shown read-only on the status 3 window.
	/// </summary>
	private string serial;

	private string licensename;

	/// <summary>
	/// Picks the window OnGUI draws: 0 serial entry, 1 corrupt serial, 2 high score name, 3 full
	/// registration, 4 no free licenses, 5 blacklisted, 99 license mismatch, 101 registered; any
	/// other value draws nothing. Apart from 99, which the serial coroutine sets itself, non-zero
	/// values come only from parsing one-character server replies.
	/// </summary>
	private int status;

	/// <summary>
	/// Counts presses of the validate button, including presses rejected locally; once it reaches 5
	/// the entry box and button give way to a Quit button.
	/// </summary>
	private int num_tries;

	/// <summary>
	/// Shown in the messagelbl label of most windows; OnGUI's local checks and both coroutines
	/// write it.
	/// </summary>
	private string message;

	/// <summary>
	/// While true, the status 0 window shows validatingtext instead of the validate button, so no
	/// second request starts from there; the coroutines set it and clear it on an error or a short
	/// reply.
	/// </summary>
	private bool validating;

	private string validatingtext;

	public register()
	{
		gameID = 5;
		first_name = string.Empty;
		last_name = string.Empty;
		email = string.Empty;
		password = string.Empty;
		nickname = string.Empty;
		serial = string.Empty;
		licensename = string.Empty;
		status = 0;
		num_tries = 0;
		message = string.Empty;
		validating = false;
		validatingtext = string.Empty;
	}

	/// <summary>
	/// Loads the stored user id so the serial coroutine can compare the server's reply with it;
	/// validating is cleared so the button is visible at start.
	/// </summary>
	public void Awake()
	{
		GameManager.userid = PlayerPrefs.GetString("userid");
		validating = false;
	}

	/// <summary>
	/// Unity can call OnGUI several times per frame for layout and repaint, so every branch must
	/// make matching Begin/End layout calls each time, and assignments made here repeat on each
	/// call.
	/// </summary>
	public void OnGUI()
	{
		register self = this;
		GUI.skin = mySkin;
		if (status == 0)
		{
			// Centres a 400x360 window; on a 1280x720 screen its top-left corner is at (440, 180).
			GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 180), (float)400, (float)360), "Register Your Game", "window");
			GUILayout.BeginVertical();
			GUILayout.Space((float)10);
			GUILayout.Label("Thank you for purchasing Circuit Defenders", "labelC");
			GUILayout.Label("To play this game, you will be required to activate it. This only happens the first time you try to play it on a computer.", "labelC");
			GUILayout.Label("Please ensure you are not behind a password protected proxy server or firewall, and that you do not have any 3rd party internet blocking programs running.", "labelC");
			GUILayout.Label("Please type in or copy & paste the serial number you received when you purchased this game in the box below.", "labelC");
			if (num_tries < 5)
			{
				GUILayout.BeginVertical("box");
				GUILayout.BeginHorizontal();
				GUILayout.Label("Serial Number");
				GUI.SetNextControlName("ser");
				serial = GUILayout.TextField(serial, GUILayout.Width((float)260), GUILayout.Height((float)20));
				// Called on every pass, so keyboard focus keeps returning to the control named
				// "ser" by SetNextControlName.
				GUI.FocusControl("ser");
				GUILayout.EndHorizontal();
				GUILayout.EndVertical();
			}
			GUILayout.FlexibleSpace();
			GUILayout.Label(message, "messagelbl");
			GUILayout.FlexibleSpace();
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			if (num_tries < 5)
			{
				if (!validating)
				{
					if (GUILayout.Button("Validate Serial Number", GUILayout.Width((float)150), GUILayout.Height((float)25)))
					{
						// The attempt is counted before any check, so an empty or wrong-length
						// entry still uses up one of the five tries.
						num_tries++;
						message = string.Empty;
						// "ABCD EFGH" becomes "ABCDEFGH"; only the stripped text is tested against
						// the length of 32.
						serial = serial.Replace(" ", string.Empty);
						bool flag = true;
						if (Extensions.get_length(serial) == 0)
						{
							message = "Please enter your Serial Number!";
							flag = false;
						}
						else
						{
							if (Extensions.get_length(serial) != 32)
							{
								message = "Your Serial Number is an invalid length!\n\nIf you are copying & pasting, please make sure there are NO spaces,\nor just try typing it in.";
								flag = false;
							}
						}
						// Only a non-empty 32-character serial reaches the server; the coroutine
						// sets validating, which hides this button from the next pass on.
						if (flag)
						{
							StartCoroutine(self.validateSerial());
						}
					}
				}
				else
				{
					GUILayout.Label(validatingtext);
				}
			}
			else
			{
				// Rewritten on every pass once the tries are used up, replacing any earlier
				// message.
				message = "Sorry, you have run out of attempts!";
				if (GUILayout.Button("Quit", GUILayout.Width((float)100), GUILayout.Height((float)25)))
				{
					Application.Quit();
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.Space((float)10);
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		else
		{
			if (status == 1)
			{
				GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), (float)400, (float)300), "Authentication Problem!", "window");
				GUILayout.BeginVertical();
				GUILayout.Label("We have encountered a problem when trying to authenticating your License. Your serial number is possible corrupt.", "labelC");
				GUILayout.Label(message, "messagelbl");
				GUILayout.Label("If you believe this is incorrect, please email us at GAMES@QUAMELIN.EXAMPLE.", "labelC");
				GUILayout.EndVertical();
				GUILayout.EndArea();
				if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 100), (float)150, (float)30), "Quit"))
				{
					Application.Quit();
				}
			}
			else
			{
				if (status == 2)
				{
					GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), (float)400, (float)300), "Your License Details", "window");
					GUILayout.BeginVertical();
					GUILayout.Space((float)10);
					GUILayout.Label("Thanks, your serial number is valid and it seems you have a spare license available that you can use to activate this game.", "labelC");
					GUILayout.Label("Please enter the name you would like to use for your\nHigh Score Name.", "labelC");
					GUILayout.BeginVertical("Box");
					GUILayout.BeginHorizontal();
					GUILayout.Label("High Score Name");
					// The maxLength of 16 caps the high score name on this window.
					nickname = GUILayout.TextField(nickname, 16, GUILayout.Width((float)150), GUILayout.Height((float)20));
					GUILayout.EndHorizontal();
					GUILayout.EndVertical();
					GUILayout.Label(message, "messagelbl");
					GUILayout.EndVertical();
					GUILayout.EndArea();
					if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 100), (float)150, (float)30), "Activate License"))
					{
						// Only emptiness is checked here; validateRegistration sends the name as
						// txtPlayerName.
						if (Extensions.get_length(nickname) < 1)
						{
							message = "Please enter your High Score Name.";
						}
						else
						{
							StartCoroutine(self.validateRegistration());
						}
					}
				}
				else
				{
					if (status == 3)
					{
						GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 200), (float)400, (float)400), "Your License Details", "window");
						GUILayout.BeginVertical();
						GUILayout.Label("You have purchased this game through a 3rd party vendor!", "labelC");
						GUILayout.Label("Please enter your details below to finalise our registration process.", "labelC");
						GUILayout.Label("Please make sure your email address is correct or we will blacklist your serial number, preventing you from playing.", "labelC");
						GUILayout.Label("You will be using your email address and password to login and download future updates of this game, so please make sure your email is valid and your password isnt something silly.", "labelC");
						GUILayout.BeginVertical("Box");
						GUILayout.BeginHorizontal();
						GUILayout.Label("First Name", GUILayout.Width((float)100));
						first_name = GUILayout.TextField(first_name, GUILayout.Width((float)160), GUILayout.Height((float)20));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
						GUILayout.Label("Last Name", GUILayout.Width((float)100));
						last_name = GUILayout.TextField(last_name, GUILayout.Width((float)160), GUILayout.Height((float)20));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
						GUILayout.Label("Email Address", GUILayout.Width((float)100));
						email = GUILayout.TextField(email, GUILayout.Width((float)160), GUILayout.Height((float)20));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
						GUILayout.Label("Password", GUILayout.Width((float)100));
						password = GUILayout.TextField(password, GUILayout.Width((float)160), GUILayout.Height((float)20));
						GUILayout.EndHorizontal();
						GUILayout.BeginHorizontal();
						GUILayout.Label("Highscore Name", GUILayout.Width((float)100));
						// This field has no length cap, unlike the one on the status 2 window.
						nickname = GUILayout.TextField(nickname, GUILayout.Width((float)160), GUILayout.Height((float)20));
						GUILayout.EndHorizontal();
						GUILayout.EndVertical();
						GUILayout.BeginVertical("Box");
						GUILayout.BeginHorizontal();
						GUILayout.Label(RuntimeServices.op_Addition("Serial Number: ", serial), "labelc");
						GUILayout.EndHorizontal();
						GUILayout.EndVertical();
						GUILayout.Label(message, "messagelbl");
						GUILayout.EndVertical();
						GUILayout.EndArea();
						if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 150), (float)150, (float)30), "Register"))
						{
							// Collects the names of empty fields, each followed by ", ".
							string text = string.Empty;
							if (Extensions.get_length(first_name) < 1)
							{
								text = RuntimeServices.op_Addition(text, "First Name, ");
							}
							if (Extensions.get_length(last_name) < 1)
							{
								text = RuntimeServices.op_Addition(text, " Last Name, ");
							}
							if (Extensions.get_length(email) < 1)
							{
								text = RuntimeServices.op_Addition(text, "Email Address, ");
							}
							if (Extensions.get_length(password) < 1)
							{
								text = RuntimeServices.op_Addition(text, "Password, ");
							}
							if (Extensions.get_length(nickname) < 1)
							{
								text = RuntimeServices.op_Addition(text, " Highscore Name, ");
							}
							if (text != string.Empty)
							{
								// Drops the trailing ", " and adds a full stop: with First Name
								// and Password empty, "First Name, Password, " becomes "Please
								// enter your First Name, Password."
								text = text.Substring(0, Extensions.get_length(text) - 2);
								text = RuntimeServices.op_Addition(text, ".");
								message = RuntimeServices.op_Addition("Please enter your ", text);
							}
							else
							{
								// Reached when all five fields are non-empty; their contents are
								// not checked further.
								StartCoroutine(self.validateRegistration());
							}
						}
					}
					else
					{
						if (status == 4)
						{
							GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), (float)400, (float)300), "Activate Game", "window");
							GUILayout.BeginVertical();
							GUILayout.Label("We are sorry but there are no free licenses available for that Serial Number.", "messagelbl");
							GUILayout.Label("If you believe this is incorrect, please email us at GAMES@QUAMELIN.EXAMPLE.", "labelC");
							GUILayout.EndVertical();
							GUILayout.EndArea();
							if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 100), (float)150, (float)30), "Quit"))
							{
								Application.Quit();
							}
						}
						else
						{
							if (status == 5)
							{
								GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), (float)400, (float)300), "Authentication Problem!", "window");
								GUILayout.BeginVertical();
								GUILayout.Label("Our license server says this Serial has been BLACKLISTED.", "labelC");
								GUILayout.Label(message, "messagelbl");
								GUILayout.Label("If you believe this is incorrect, please email us at GAMES@QUAMELIN.EXAMPLE.", "labelC");
								GUILayout.EndVertical();
								GUILayout.EndArea();
								if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 100), (float)150, (float)30), "Quit"))
								{
									Application.Quit();
								}
							}
							else
							{
								if (status == 99)
								{
									GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), (float)400, (float)300), "Authentication Problem!", "window");
									GUILayout.BeginVertical();
									GUILayout.Label("We have encountered a problem when trying to authenticating your License.", "labelC");
									GUILayout.Label(message, "messagelbl");
									GUILayout.Label("If you believe this is incorrect, please email us at GAMES@QUAMELIN.EXAMPLE.", "labelC");
									GUILayout.EndVertical();
									GUILayout.EndArea();
									if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 100), (float)150, (float)30), "Quit"))
									{
										Application.Quit();
									}
								}
								else
								{
									// Reached only when a coroutine parses a reply of 101 into
									// status.
									if (status == 101)
									{
										GUILayout.BeginArea(new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), (float)400, (float)300), "Thanks for registering!", "window");
										GUILayout.BeginVertical();
										GUILayout.Space((float)10);
										GUILayout.Label("You are now registered.\n\nPlease quit and restart to begin playing.", "labelC");
										GUILayout.EndVertical();
										GUILayout.EndArea();
										if (GUI.Button(new Rect((float)(Screen.width / 2 - 75), (float)(Screen.height / 2 + 100), (float)150, (float)30), "Quit"))
										{
											Application.Quit();
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Wraps the serial check so that each GetEnumerator call returns a fresh state machine bound
	/// to the same owner.
	/// </summary>
	[System.Serializable]
	internal sealed class ValidateSerialGenerator : Boo.Lang.GenericGenerator<System.Object>
	{
		internal register owner;

		public ValidateSerialGenerator(register self_)
		{
			owner = self_;
		}

		public override IEnumerator<object> GetEnumerator()
		{
			return new ValidateSerialEnumerator(owner);
		}

		[Serializable]
		internal sealed class ValidateSerialEnumerator : Boo.Lang.GenericGeneratorEnumerator<object>, IEnumerator
		{
			/// <summary>
			/// These fields keep the request state between MoveNext calls, because a step's locals
			/// are lost at each yield.
			/// </summary>
			internal string mac;

			internal string url;

			internal WWWForm form;

			internal WWW www;

			internal register owner;

			public ValidateSerialEnumerator(register self_)
			{
				owner = self_;
			}

			/// <summary>
			/// Unity calls MoveNext again once the yielded wait or request finishes. _state selects
			/// the step: default on the first call, 2 after the one-second pause, 3 after the
			/// request, 4 after the success pause, and 1 when finished. Returning true makes Unity
			/// wait on the yielded value; returning false ends the coroutine.
			/// </summary>
			public override bool MoveNext()
			{
				bool flag = default(bool);
				switch (_state)
				{
					default:
						owner.validating = true;
						owner.message = string.Empty;
						owner.validatingtext = "Connecting to Quamelin Server...";
						// Shows the connecting text for one second before any request is made.
						flag = Yield(2, new WaitForSeconds((float)1));
						break;
					case 2:
						owner.validating = true;
						// Dashes are removed before the value is sent as txtMac.
						mac = SetupHS.SetUpTheHS();
						mac = mac.Replace("-", string.Empty);
						url = "http://games.quamelin.example/register/validateserial.ashx";
						form = new WWWForm();
						form.AddField("txtSerial", owner.serial);
						form.AddField("txtGameId", owner.gameID);
						form.AddField("txtMac", mac);
						// Passing a WWWForm makes WWW send a POST with these fields.
						www = new WWW(url, form);
						owner.validatingtext = "Validating your Serial Number...";
						flag = Yield(3, www);
						break;
					case 3:
						// On a network error only validating is cleared, so the button comes back
						// and the player can retry while tries remain; message stays empty.
						if (www.error != null)
						{
							Debug.Log(www.error);
							owner.validating = false;
						}
						else
						{
							// A reply longer than one character is treated as a user id;
							// one-character replies fall through to the status branch.
							if (www.isDone && Extensions.get_length(www.data) > 1)
							{
								// A reply equal to the stored user id means this machine already
								// holds that id.
								if (www.data != GameManager.userid)
								{
									// A different id is accepted only if DHS.GetMac returns
									// non-zero for it together with the SetupHS value; zero
									// switches to status 99 with the reset message.
									if (DHS.GetMac(www.data, SetupHS.SetUpTheHS(), string.Empty) != 0)
									{
										GameManager.userid = www.data;
										PlayerPrefs.SetString("userid", GameManager.userid);
										PlayerPrefs.SetString("iWoz", owner.serial);
										GameManager.iWoz = owner.serial;
										// Destroying the GameManager object leaves its static
										// fields as they are, so the userid and iWoz values set
										// above survive the scene load.
										UnityEngine.Object.Destroy(GameManager.instance.gameObject);
										Application.LoadLevel("_Setup");
									}
									else
									{
										owner.status = 99;
										owner.validatingtext = string.Empty;
										owner.message = "Error: Your license information doesnt match. Please login to your account on the Quamelin Website and reset your license. \n\nYou will need the email address and the password you chose when you purchased or registered your game the first time.";
									}
								}
								else
								{
									owner.validatingtext = "Serial Number Valid";
									if (owner.serial != GameManager.iWoz)
									{
										PlayerPrefs.SetString("iWoz", owner.serial);
										GameManager.iWoz = owner.serial;
									}
									// Shows "Serial Number Valid" for one second before step 4
									// reloads; the break here skips the cleanup below, so flag
									// stays true and Unity waits.
									flag = Yield(4, new WaitForSeconds((float)1));
									break;
								}
							}
							else
							{
								// A reply of "5" sets status 5, and on its next pass OnGUI draws
								// the blacklisted window.
								owner.status = UnityBuiltins.parseInt(www.data);
								owner.validating = false;
							}
						}
						// Every other outcome of step 3 ends here with flag still false, so the
						// coroutine stops; state 1 makes any later MoveNext return false.
						form = null;
						www = null;
						Yield(1, null);
						break;
					case 4:
						// Same reload as the new-id path in step 3, reached after the one-second
						// pause.
						UnityEngine.Object.Destroy(GameManager.instance.gameObject);
						Application.LoadLevel("_Setup");
						form = null;
						www = null;
						Yield(1, null);
						break;
					case 1:
						break;
				}
				return flag;
			}
		}
	}

	[Serializable]
	internal sealed class ValidateRegistrationGenerator : Boo.Lang.GenericGenerator<WWW>
	{
		internal register owner;

		public ValidateRegistrationGenerator(register self_)
		{
			owner = self_;
		}

		public override IEnumerator<WWW> GetEnumerator()
		{
			return new ValidateRegistrationEnumerator(owner);
		}

		[Serializable]
		internal sealed class ValidateRegistrationEnumerator : Boo.Lang.GenericGeneratorEnumerator<WWW>, IEnumerator
		{
			internal string mac;

			internal string url;

			internal WWWForm form;

			internal WWW www;

			internal register owner;

			public ValidateRegistrationEnumerator(register self_)
			{
				owner = self_;
			}

			/// <summary>
			/// Two steps: the default case builds and posts the form, and case 2 handles the reply.
			/// </summary>
			public override bool MoveNext()
			{
				bool flag = default(bool);
				switch (_state)
				{
					default:
						owner.message = string.Empty;
						owner.validating = true;
						mac = SetupHS.SetUpTheHS();
						mac = mac.Replace("-", string.Empty);
						url = "http://games.quamelin.example/register/register.ashx";
						form = new WWWForm();
						form.AddField("txtSerial", owner.serial);
						form.AddField("txtGameId", owner.gameID);
						form.AddField("txtMac", mac);
						form.AddField("txtFirstName", owner.first_name);
						form.AddField("txtLastName", owner.last_name);
						form.AddField("txtEmail", owner.email);
						form.AddField("txtPassword", owner.password);
						form.AddField("txtPlayerName", owner.nickname);
						// Any platform other than WindowsPlayer, including the editor, is reported
						// as osx.
						if (Application.platform == RuntimePlatform.WindowsPlayer)
						{
							form.AddField("txtPlatform", "windows");
						}
						else
						{
							form.AddField("txtPlatform", "osx");
						}
						www = new WWW(url, form);
						flag = Yield(2, www);
						break;
					case 2:
						if (www.error != null)
						{
							Debug.Log(www.error);
							owner.validating = false;
						}
						else if (Extensions.get_length(www.data) > 1)
						{
							// Only a reply of exactly 47 characters counts as success. The reply
							// becomes userid, and the nickname and serial are saved to PlayerPrefs
							// and GameManager before _Setup loads.
							if (Extensions.get_length(www.data) == 47)
							{
								PlayerPrefs.SetString("userid", www.data);
								PlayerPrefs.SetString("uname", owner.nickname);
								PlayerPrefs.SetString("iWoz", owner.serial);
								GameManager.iWoz = owner.serial;
								GameManager.uname = owner.nickname;
								GameManager.userid = www.data;
								UnityEngine.Object.Destroy(GameManager.instance.gameObject);
								Application.LoadLevel("_Setup");
							}
							else
							{
								// Any other multi-character reply only clears validating; status
								// and message stay unchanged, so the current window remains on
								// screen.
								owner.validating = false;
							}
						}
						else
						{
							// A one-character reply becomes the status; "4" switches OnGUI to the
							// no-free-licenses window.
							owner.status = UnityBuiltins.parseInt(www.data);
							owner.validating = false;
						}
						form = null;
						www = null;
						Yield(1, null);
						break;
					case 1:
						break;
				}
				return flag;
			}
		}
	}

	/// <summary>
	/// OnGUI passes the result to StartCoroutine, which drives the enumerator's MoveNext.
	/// </summary>
	public IEnumerator validateSerial()
	{
		return new ValidateSerialGenerator(this).GetEnumerator();
	}

	public IEnumerator validateRegistration()
	{
		return new ValidateRegistrationGenerator(this).GetEnumerator();
	}

	public void Main()
	{
	}
}
