/*
 * Draws and animates the in-game heads-up display for a Unity tower-defence scene using the
 * immediate-mode GUI. It covers the top status bar, the tower purchase panel, the sound options
 * panel, property windows for a selected enemy or tower, and the promotion, countdown, pause and
 * game-over dialogs. FixedUpdate reads the shared GameLogic component and eases the fade, slide
 * and size values that OnGUI later draws with. It also caches the selected object's TowerLogic or
 * EnemyLogic and the purchase panel's stat strings. OnGUI renders and writes button and key
 * results back into GameLogic and GameManager statics, passing enemyWindow and towerWindow to
 * GUI.Window as callbacks, while two coroutines drive the scene fade-in and the first-play button
 * flash.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable]
public class GameGUI : MonoBehaviour
{
    /// <summary>
    /// Shared game state: most drawing reads its fields, and many button handlers write selection,
    /// pause, score and option flags back into it.
    /// </summary>
    public GameLogic GameLogic;
    public GUISkin mySkin;
    public Texture2D menu_background_glow;
    public Texture2D options_minus;
    public Texture2D options_plus;
    /// <summary>
    /// Alpha of the full-screen glow texture drawn last in OnGUI; it starts at 1 so the scene opens
    /// fully covered until doFader("IN") brings it to 0.
    /// </summary>
    private float fader = 1.0f;
    /// <summary>
    /// Logic of the selected tower, fetched by FixedUpdate from GameLogic.mySelectedItem and
    /// cleared when the selection goes away or changes.
    /// </summary>
    public TowerLogic tLogic;
    /// <summary>
    /// Logic of the selected enemy; FixedUpdate's fetch fills only one of eLogic and tLogic, and
    /// OnGUI checks eLogic first when choosing which window to open.
    /// </summary>
    public EnemyLogic eLogic;
    public Transform[] towerObjects;
    public Transform[] towerObjectsLow;
    /// <summary>
    /// Prefab list used for placement, picked in Awake from the normal or low-spec array.
    /// </summary>
    private Transform[] towerObjs;
    public Texture2D[] towerImages;
    public Texture2D[] towerImages128;
    /// <summary>
    /// Variant shown when the tower in the panel is the one currently picked for placement
    /// (GameLogic.myNewItem).
    /// </summary>
    public Texture2D[] towerImages128o;
    /// <summary>
    /// Variant drawn in place of the button when the tower's price is more than the player's money.
    /// </summary>
    public Texture2D[] towerImages128r;
    /// <summary>
    /// Compared against GameLogic.money to decide whether the purchase button is drawn at all.
    /// </summary>
    public int[] towerPrices;
    public Texture2D[] enemyImages;
    public Texture2D strip_all_health;
    public Texture2D strip_all_radar;
    public Texture2D strip_all;
    public Texture2D strip_health;
    public Texture2D target_off;
    public Texture2D target_on;
    public Texture2D info_all;
    public Texture2D info_half;
    public Texture2D info_less;
    public Texture2D indicator_off;
    public Texture2D indicator_dull;
    public Texture2D indicator_bright;
    /// <summary>
    /// Indexed by (int)(myHealthValue / 1.25 + 1) in both property windows.
    /// </summary>
    public Texture2D[] healthImages;
    /// <summary>
    /// Indexed by a tower's damage, rate or radius upgrade pointer, so it needs one more entry than
    /// the longest cost list to show the maxed state.
    /// </summary>
    public Texture2D[] powerImages;
    public Texture2D Tower_Bottom;
    public Texture2D Tower_Bottom_Plus;
    public Texture2D top_background;
    /// <summary>
    /// Indexed by gt_graphicnum, which runs from 0 to 10, so eleven entries are needed.
    /// </summary>
    public Texture2D[] wave_graphic;
    /// <summary>
    /// Indexed by GameLogic.enemiesSucceded.
    /// </summary>
    public Texture2D[] enemy_win;
    public Texture2D black_background;
    /// <summary>
    /// Last selected object seen by FixedUpdate; comparing it to GameLogic.mySelectedItem is how a
    /// new selection is detected.
    /// </summary>
    private Transform myItem;
    /// <summary>
    /// Index of the tower shown in the purchase panel; the arrow handlers keep it between 0 and
    /// towerImages.Length - 1.
    /// </summary>
    private int currentItemNum = 0;
    /// <summary>
    /// Prefab under currentItemNum and its TowerLogic; refreshed only when the index points at a
    /// different prefab, which is also when the stat strings are rebuilt.
    /// </summary>
    private Transform currentItem;
    public TowerLogic currentLogic;
    /// <summary>
    /// Price to heal the selected tower back to full, recomputed every fixed step; 0 makes the
    /// window show MAX instead of a button.
    /// </summary>
    private int health_cost = 0;
    /// <summary>
    /// Stat range strings for the purchase panel; an empty string hides that row in OnGUI.
    /// </summary>
    private string rateString = string.Empty;
    private string radiusString = string.Empty;
    private string damageString = string.Empty;
    /// <summary>
    /// Minutes and seconds of GameLogic.gameTime for the clock label.
    /// </summary>
    private int gt_mins = 0;
    private int gt_secs = 0;
    /// <summary>
    /// Index into wave_graphic: the countdown to the next wave while it is under 10, otherwise
    /// GameLogic.enemyNumCountdown.
    /// </summary>
    public int gt_graphicnum = 10;
    /// <summary>
    /// Alpha of the whole HUD, raised from 0 to 1 once the game starts or during first play.
    /// </summary>
    private float guiFader = 0.0f;
    /// <summary>
    /// Alpha of the first-play help overlays, raised after guiFader is nearly full and lowered once
    /// first play ends.
    /// </summary>
    private float firstPlayFader = 0.0f;
    /// <summary>
    /// Alpha of the flashing overlay on the first-play start button; doFirstPlayFlasher runs it
    /// between 0 and 1.1.
    /// </summary>
    private float firstPlayFlasher = 0.0f;
    /// <summary>
    /// Click count on the tower Destroy button: 0 shows the price, 1 asks for confirmation, 2
    /// destroys the tower and resets to 0.
    /// </summary>
    private int slaughterClicker = 0;
    private string slaughterMessage = string.Empty;
    /// <summary>
    /// Both windows start 225 px from the right edge, leaving a 10 px margin for their 215 px
    /// width; the tower window's height is overwritten each frame from towerPropMover.
    /// </summary>
    private Rect propertyWindowRectEnemy = new Rect(Screen.width - 225, 10, 215, 245);
    private Rect propertyWindowRectTower = new Rect(Screen.width - 225, 10, 215, 400);
    /// <summary>
    /// Running y position of the next row inside the property windows; each row adds 24.
    /// </summary>
    public int posY = 140;
    private bool showGUI = true;
    /// <summary>
    /// Fade and slide state of the options panel. Closed, its top-left corner sits 25 px in from
    /// the bottom-right of the screen, so only the corner holding the 20x20 toggle button shows.
    /// </summary>
    private float mini_options_fader = 0.0f;
    private float mini_options_x = (Screen.width - 25);
    private float mini_options_y = (Screen.height - 25);
    /// <summary>
    /// Fade and slide state of the purchase panel. Closed, x is -375, which leaves 25 px of the 400
    /// px panel visible, where the toggle button at sel_x + 370 sits.
    /// </summary>
    public float sel_fader = 1.0f;
    private float sel_x = 5;
    private float sel_y = (Screen.height - 100);
    /// <summary>
    /// Set by the "Dont show in this game" toggle in the promotion dialog and applied when Continue
    /// is pressed.
    /// </summary>
    private bool dontShowRank = false;
    /// <summary>
    /// Camera whose view is rendered into povTexture and shown in the tower window when it is
    /// parented under the selected tower.
    /// </summary>
    private Transform povCamera;
    public RenderTexture povTexture;
    /// <summary>
    /// Alpha of the tower picture in the tower window; 0 when the window is minimized.
    /// </summary>
    private float towerPropFader = 1.0f;
    /// <summary>
    /// Alpha of the POV camera view in the tower window; only the expanded window of a tower other
    /// than Radar or Health moves it toward 1.
    /// </summary>
    private float towerPropFaderCam = 1.0f;
    /// <summary>
    /// Target and animated height of the tower window, eased toward a per-tower-type value.
    /// </summary>
    private float towerPropMover = 0.0f;
    /// <summary>
    /// Top y of the stat strip in the tower window: 48 minimized, 160 expanded, below the picture.
    /// </summary>
    private float towerPropY = 0.0f;
    /// <summary>
    /// Five times the frame time, used as a Lerp factor; with a 0.02 s fixed step it is 0.1, so
    /// each step closes a tenth of the remaining gap.
    /// </summary>
    private float deltaT { get { return Time.deltaTime * 5; } }
    /// <summary>
    /// Purchase button image chosen in FixedUpdate: the normal or the picked variant.
    /// </summary>
    private Texture2D tImage;

    public void Awake()
    {
        // The scene must contain an object tagged pov_camera, because .transform is read from the
        // result without a check.
        this.povCamera = GameObject.FindWithTag("pov_camera").transform;
        this.currentItem = null;
        this.myItem = null;
        this.sel_fader = 1.0f;
        // Picks the lighter prefab set on low-spec settings; every later placement uses towerObjs.
        if (!GameManager.opt_low_spec)
        {
            this.towerObjs = this.towerObjects;
        }
        else
        {
            this.towerObjs = this.towerObjectsLow;
        }
        // Once both public arrays are cleared, towerObjs is the only prefab list this component
        // still holds.
        this.towerObjects = null;
        this.towerObjectsLow = null;
        // Starts the fade-in coroutine that takes the glow overlay from 1 to 0 over about one
        // second.
        this.StartCoroutine(this.doFader("IN"));
        if (GameManager.firstPlay)
        {
            this.StartCoroutine(this.doFirstPlayFlasher());
        }
        // Presets the animated values to the generic minimized targets, so a minimized window
        // opens at its resting size without animating. That size is height 236, strip at 48, with
        // no picture and no camera view.
        if (GameManager.tower_property_min)
        {
            this.towerPropY = 48;
            this.towerPropFaderCam = 0.0f;
            this.towerPropMover = 236.0f;
            this.towerPropFader = 0.0f;
        }
    }

    /// <summary>
    /// Repeats a pulse while GameManager.firstPlay is true: it waits for the help overlay to be
    /// fully visible, ramps the flash alpha up, holds for 0.5 s, then ramps it back down.
    /// </summary>
    public System.Collections.IEnumerator doFirstPlayFlasher()
    {
        while (GameManager.firstPlay)
        {
            // Waits until FixedUpdate has faded the first-play overlays fully in, or first play
            // ends.
            while ((this.firstPlayFader < 1.0f) && GameManager.firstPlay)
            {
                yield return null;
            }
            this.firstPlayFlasher = 0.0f;
            // At 2 per second, 0 to 1.1 takes about 0.55 s; overshooting 1 keeps the overlay fully
            // opaque for a moment before the hold.
            while (this.firstPlayFlasher <= 1.1f)
            {
                yield return null;
                this.firstPlayFlasher = (this.firstPlayFlasher + (Time.deltaTime * 2));
            }
            yield return new WaitForSeconds(0.5f);
            // Starts the fade-out from a known value, whatever the last frame step left in the
            // field.
            this.firstPlayFlasher = 1.1f;
            while (this.firstPlayFlasher >= 0.0f)
            {
                yield return null;
                this.firstPlayFlasher = (this.firstPlayFlasher - (Time.deltaTime * 2));
            }
        }
        yield break;
    }

    /// <summary>
    /// Runs once per physics step, where Time.deltaTime is the fixed step length. It eases every
    /// HUD animation value and caches selection and purchase-panel data that OnGUI reads, and it
    /// does nothing at all once GameLogic.gameOver is set.
    /// </summary>
    public void FixedUpdate()
    {
        if (!this.GameLogic.gameOver)
        {
            int i;
            // Floating money pickups drift toward (50, Screen.height - 50, 50) and fade. Each step
            // multiplies the fader by (1 - dt), so with a 0.02 s step it falls below 0.05 after
            // about 149 steps, roughly 3 seconds.
            for (i = 0; i < this.GameLogic.monies.length; i = (i + 1))
            {
                money m = (money) this.GameLogic.monies[i];
                m.pos = Vector3.Lerp(m.pos, new Vector3(50, (Screen.height - 50), 50), Time.deltaTime);
                m.fader = Mathf.Lerp(m.fader, 0.0f, Time.deltaTime);
                m.trail.position = m.pos;
                // A faded pickup stops emitting trail particles and is removed from the list.
                // Stepping i back one keeps the loop from skipping the element that slides into
                // the removed slot.
                if (m.fader < 0.05f)
                {
                    ParticleEmitter trailEmitter = (ParticleEmitter) m.trail.GetComponent(typeof(ParticleEmitter));
                    trailEmitter.emit = false;
                    this.GameLogic.monies.RemoveAt(i);
                    i = (i - 1);
                }
            }
            // Both the game-started and first-play branches can raise guiFader in the same step,
            // so during a started first play it fills twice as fast.
            if (this.GameLogic.gameStarted && (this.guiFader < 1.0f))
            {
                this.guiFader = (this.guiFader + Time.deltaTime);
            }
            if (GameManager.firstPlay && (this.guiFader < 1.0f))
            {
                this.guiFader = (this.guiFader + Time.deltaTime);
            }
            else if ((GameManager.firstPlay && (this.guiFader > 0.98f)) && (this.firstPlayFader < 1.0f))
            {
                this.firstPlayFader = (this.firstPlayFader + Time.deltaTime);
            }
            else if (!GameManager.firstPlay && (this.firstPlayFader > 0.0f))
            {
                this.firstPlayFader = (this.firstPlayFader - Time.deltaTime);
            }
            // Rounding to two decimals then truncating maps the counter to a graphic. For example,
            // a counter of 3.456 gives 10 - 3.46 = 6.54, which becomes 6, and a counter of 9.5
            // gives 0.
            if (this.GameLogic.nextWaveCounter < 10)
            {
                this.gt_graphicnum = (int) (10 - (Mathf.Round(this.GameLogic.nextWaveCounter * 100) / 100));
                // Holds the enemy countdown at 10 while the next wave is pending, so the graphic
                // starts from 10 once the wave begins.
                this.GameLogic.enemyNumCountdown = 10;
            }
            else
            {
                this.gt_graphicnum = this.GameLogic.enemyNumCountdown;
            }
            // Fetches the logic component only when a selection exists and neither cache is set,
            // choosing by the object's tag; objects with other tags leave both caches empty.
            if (this.GameLogic.mySelectedItem && (!this.tLogic && !this.eLogic))
            {
                if (this.GameLogic.mySelectedItem.tag == "enemy")
                {
                    this.eLogic = (EnemyLogic) this.GameLogic.mySelectedItem.GetComponent("EnemyLogic");
                }
                else if (this.GameLogic.mySelectedItem.tag == "tower")
                {
                    this.tLogic = (TowerLogic) this.GameLogic.mySelectedItem.GetComponent("TowerLogic");
                }
            }
            else if (!this.GameLogic.mySelectedItem && (this.tLogic || this.eLogic))
            {
                this.tLogic = null;
                this.eLogic = null;
                this.slaughterClicker = 0;
                this.slaughterMessage = string.Empty;
            }
            if (this.tLogic)
            {
                // Integer cost: a tower at 40 of 100 health in wave 3 costs (60 / 10) * 3 = 18. A
                // deficit under 10 rounds to 0, which the window shows as MAX.
                if (this.tLogic._health < this.tLogic._starthealth)
                {
                    this.health_cost = ((this.tLogic._starthealth - this.tLogic._health) / 10) * this.GameLogic.waveNum;
                }
                else
                {
                    this.health_cost = 0;
                }
                // Eases the tower window toward a resting size that depends on tower type and the
                // minimized flag. Radar rests at 140 minimized and 252 expanded, Health at 164 and
                // 275, and other towers at 236 and 451. Each branch runs only while some value
                // still differs from its target, and the first matching branch wins.
                if ((GameManager.tower_property_min && (this.tLogic._name == "Radar")) && ((this.towerPropFader > 0.0f) || (this.towerPropMover != 140) || (this.towerPropY > 48)))
                {
                    this.towerPropMover = Mathf.Lerp(this.towerPropMover, 140.0f, (this.deltaT * 2));
                    this.towerPropFader = Mathf.Lerp(this.towerPropFader, 0.0f, this.deltaT);
                    this.towerPropFaderCam = Mathf.Lerp(this.towerPropFaderCam, 0.0f, this.deltaT);
                    this.towerPropY = Mathf.Lerp(this.towerPropY, 48.0f, this.deltaT);
                }
                else if ((!GameManager.tower_property_min && (this.tLogic._name == "Radar")) && ((this.towerPropFader < 1.0f) || (this.towerPropMover != 252) || (this.towerPropY < 160)))
                {
                    this.towerPropMover = Mathf.Lerp(this.towerPropMover, 252.0f, (this.deltaT * 2));
                    this.towerPropFader = Mathf.Lerp(this.towerPropFader, 1.0f, this.deltaT);
                    this.towerPropFaderCam = Mathf.Lerp(this.towerPropFaderCam, 0.0f, this.deltaT);
                    this.towerPropY = Mathf.Lerp(this.towerPropY, 160, this.deltaT);
                }
                else if ((GameManager.tower_property_min && (this.tLogic._name == "Health")) && ((this.towerPropFader > 0.0f) || (this.towerPropMover != 164) || (this.towerPropY > 48)))
                {
                    this.towerPropMover = Mathf.Lerp(this.towerPropMover, 164.0f, (this.deltaT * 2));
                    this.towerPropFader = Mathf.Lerp(this.towerPropFader, 0.0f, this.deltaT);
                    // In this branch the camera view fades exactly in step with the tower picture.
                    this.towerPropFaderCam = this.towerPropFader;
                    this.towerPropY = Mathf.Lerp(this.towerPropY, 48, this.deltaT);
                }
                else if ((!GameManager.tower_property_min && (this.tLogic._name == "Health")) && ((this.towerPropFader < 1.0f) || (this.towerPropMover != 275) || (this.towerPropY < 160)))
                {
                    this.towerPropMover = Mathf.Lerp(this.towerPropMover, 275, (this.deltaT * 2));
                    this.towerPropFader = Mathf.Lerp(this.towerPropFader, 1.0f, this.deltaT);
                    this.towerPropFaderCam = Mathf.Lerp(this.towerPropFaderCam, 0.0f, this.deltaT);
                    this.towerPropY = Mathf.Lerp(this.towerPropY, 160, this.deltaT);
                }
                else if (GameManager.tower_property_min && ((this.towerPropFader > 0.0f) || (this.towerPropMover != 236) || (this.towerPropY > 48)))
                {
                    this.towerPropMover = Mathf.Lerp(this.towerPropMover, 236.0f, (this.deltaT * 2));
                    this.towerPropFader = Mathf.Lerp(this.towerPropFader, 0.0f, this.deltaT);
                    this.towerPropFaderCam = Mathf.Lerp(this.towerPropFaderCam, 0.0f, this.deltaT);
                    this.towerPropY = Mathf.Lerp(this.towerPropY, 48, this.deltaT);
                }
                else if (!GameManager.tower_property_min && ((this.towerPropFader < 1.0f) || (this.towerPropMover != 451) || (this.towerPropY < 160)))
                {
                    // Only this branch, expanded for a tower other than Radar or Health, brings
                    // the camera view alpha up toward 1.
                    this.towerPropMover = Mathf.Lerp(this.towerPropMover, 451.0f, (this.deltaT * 2));
                    this.towerPropFader = Mathf.Lerp(this.towerPropFader, 1.0f, this.deltaT);
                    this.towerPropFaderCam = Mathf.Lerp(this.towerPropFaderCam, 1.0f, this.deltaT);
                    this.towerPropY = Mathf.Lerp(this.towerPropY, 160, this.deltaT);
                }
            }
            // Opening the options panel slides it to 155 px left of and 100 px above the
            // bottom-right corner while it fades in; closing reverses both.
            if (this.GameLogic.mini_options && (this.mini_options_fader < 1.0f))
            {
                this.mini_options_fader = (this.mini_options_fader + Time.deltaTime);
                this.mini_options_x = Mathf.Lerp(this.mini_options_x, (Screen.width - 155), (Time.deltaTime * 5));
                this.mini_options_y = Mathf.Lerp(this.mini_options_y, (Screen.height - 100), (Time.deltaTime * 5));
            }
            else if (!this.GameLogic.mini_options && (this.mini_options_fader > 0.0f))
            {
                this.mini_options_fader = (this.mini_options_fader - Time.deltaTime);
                this.mini_options_x = Mathf.Lerp(this.mini_options_x, (Screen.width - 25), (Time.deltaTime * 5));
                this.mini_options_y = Mathf.Lerp(this.mini_options_y, (Screen.height - 25), (Time.deltaTime * 5));
            }
            // The purchase panel slides in to x = 5 or out to x = -375; the fade uses the fixed
            // step length, so it takes about one second either way.
            if (this.GameLogic.sel && (this.sel_fader < 1.0f))
            {
                this.sel_fader = (this.sel_fader + Time.deltaTime);
                this.sel_x = Mathf.Lerp(this.sel_x, 5, (Time.deltaTime * 5));
                this.sel_y = Mathf.Lerp(this.sel_y, (Screen.height - 100), (Time.deltaTime * 5));
            }
            else if (!this.GameLogic.sel && (this.sel_fader > 0.0f))
            {
                this.sel_fader = (this.sel_fader - Time.deltaTime);
                this.sel_x = Mathf.Lerp(this.sel_x, -375, (Time.deltaTime * 5));
                this.sel_y = Mathf.Lerp(this.sel_y, (Screen.height - 25), (Time.deltaTime * 5));
            }
            if (this.GameLogic.gameTime > 60)
            {
                // For example, a gameTime of 125.7 gives 2 minutes, then 125.7 - 120 = 5 seconds.
                this.gt_mins = (int) (this.GameLogic.gameTime / 60);
            }
            this.gt_secs = (int) (this.GameLogic.gameTime - (this.gt_mins * 60));
            // A new selection clears both cached logic components and the destroy confirmation.
            // The fetch block above runs earlier in the step, so the new component is picked up on
            // the next fixed step.
            if ((this.myItem != this.GameLogic.mySelectedItem) && this.GameLogic.mySelectedItem)
            {
                this.myItem = this.GameLogic.mySelectedItem;
                this.tLogic = null;
                this.eLogic = null;
                this.slaughterClicker = 0;
                this.slaughterMessage = string.Empty;
            }
            // Shows the picked variant of the panel image when the tower under currentItemNum is
            // the one set for placement.
            if (this.GameLogic.myNewItem != this.towerObjs[RuntimeServices.NormalizeArrayIndex(this.towerObjs, this.currentItemNum)])
            {
                this.tImage = this.towerImages128[RuntimeServices.NormalizeArrayIndex(this.towerImages128, this.currentItemNum)];
            }
            else
            {
                this.tImage = this.towerImages128o[RuntimeServices.NormalizeArrayIndex(this.towerImages128o, this.currentItemNum)];
            }
            // Reads the tower's TowerLogic and rebuilds the stat strings only when the panel moves
            // to a different prefab.
            if (this.currentItem != this.towerObjs[RuntimeServices.NormalizeArrayIndex(this.towerObjs, this.currentItemNum)])
            {
                this.currentItem = this.towerObjs[RuntimeServices.NormalizeArrayIndex(this.towerObjs, this.currentItemNum)];
                this.currentLogic = (TowerLogic) this.currentItem.GetComponent("TowerLogic");
                if (this.currentLogic._name == "Radar")
                {
                    // Rates are seconds between shots, shown as shots per minute from the start
                    // rate to the rate after every upgrade. For example, a start rate of 2 with 4
                    // upgrades of 0.25 gives "30.0p/m..60.0p/m". Radar shows no radius or damage
                    // row.
                    this.rateString = ((60 / this.currentLogic._startrate).ToString("#.0") + "p/m..") + (60 / (this.currentLogic._startrate - (this.currentLogic.rateCosts.Length * this.currentLogic.rateInc))).ToString("#.0") + "p/m";
                    this.radiusString = string.Empty;
                    this.damageString = string.Empty;
                }
                else if (this.currentLogic._name == "Health")
                {
                    this.rateString = ((60 / this.currentLogic._startrate).ToString("#.0") + "p/m..") + (60 / (this.currentLogic._startrate - (this.currentLogic.rateCosts.Length * this.currentLogic.rateInc))).ToString("#.0") + "p/m";
                    // Radius runs from the start value to the value after every radius upgrade;
                    // for example, start 10 with 3 upgrades of 5 gives "10u..25u".
                    this.radiusString = this.currentLogic._startradius + "u.." + (this.currentLogic._startradius + (this.currentLogic.radiusCosts.Length * this.currentLogic.radiusInc)) + "u";
                    this.damageString = string.Empty;
                }
                else
                {
                    this.rateString = ((60 / this.currentLogic._startrate).ToString("#.0") + "p/m..") + (60 / (this.currentLogic._startrate - (this.currentLogic.rateCosts.Length * this.currentLogic.rateInc))).ToString("#.0") + "p/m";
                    this.radiusString = this.currentLogic._startradius + "u.." + (this.currentLogic._startradius + (this.currentLogic.radiusCosts.Length * this.currentLogic.radiusInc)) + "u";
                    // Damage range is built the same way as the radius; only towers other than
                    // Radar and Health show all three rows.
                    this.damageString = this.currentLogic._startdamage + "hp.." + (this.currentLogic._startdamage + (this.currentLogic.damageCosts.Length * this.currentLogic.damageInc)) + "hp";
                }
            }
        }
    }

    /// <summary>
    /// Draws one immediate-mode GUI pass. The promotion dialog comes first, then exactly one of the
    /// countdown, the end-of-game dialog or the in-game HUD and pause screen. The glow fade overlay
    /// is drawn last so it covers everything else.
    /// </summary>
    public void OnGUI()
    {
        GUI.skin = this.mySkin;
        // The promotion dialog is drawn in addition to whichever branch below applies; the HUD
        // branch skips its own content while gameStage is set.
        if (this.GameLogic.gameStage)
        {
            GUI.Box(new Rect((Screen.width / 2) - 170, (Screen.height / 2) - 90, 340, 180), string.Empty, "D_BOXFRAME_WHITE");
            GUILayout.BeginArea(new Rect((Screen.width / 2) - 170, (Screen.height / 2) - 90, 340, 180), "Congratulations!", "D_BOXFRAME_WHITE");
            GUILayout.Space(25);
            GUILayout.FlexibleSpace();
            GUILayout.Label(("You Have killed " + this.GameLogic.enemiesDestroyed) + " enemies !!", "TOWER_CENTER_W", GUILayout.Width(330));
            GUILayout.Space(5);
            GUILayout.Label("You have been promoted to", "TOWER_CENTER_W", GUILayout.Width(300));
            GUILayout.Space(10);
            GUILayout.Label(this.GameLogic.rankNames[RuntimeServices.NormalizeArrayIndex(this.GameLogic.rankNames, this.GameLogic.myRank)], "TOWER_CENTER", GUILayout.Width(300));
            GUILayout.Space(10);
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.FlexibleSpace();
            // Continue closes the dialog and restores Time.timeScale to the chosen game speed.
            if (GUILayout.Button("Continue", new GUILayoutOption[] { GUILayout.Width(100), GUILayout.Height(22) }))
            {
                this.GameLogic.gameStage = false;
                Time.timeScale = this.GameLogic.gameTimeMultiplyer;
                // With the toggle on, rank promotions stop showing for this run, and the current
                // opt_firstPlay flag is written to preferences as 0 or 1.
                if (this.dontShowRank)
                {
                    GameManager.opt_showrank = false;
                    PlayerPrefs.SetInt("opt_firstPlay", !GameManager.opt_firstPlay ? 0 : 1);
                }
            }
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            GUILayout.FlexibleSpace();
            this.dontShowRank = GUILayout.Toggle(this.dontShowRank, "Dont show in this game", "D_TOGGLE", new GUILayoutOption[] { GUILayout.Width(140) });
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.EndArea();
        }
        // Before the game starts, outside first play and before game over, only the countdown text
        // over a half-transparent strip is drawn.
        if ((!this.GameLogic.gameStarted && !GameManager.firstPlay))
        {
            if (!this.GameLogic.gameOver)
            {
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
                GUI.DrawTexture(new Rect((Screen.width / 2) - 100, (Screen.height / 2) - 20, 200, 40), this.black_background);
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
                GUI.Label(new Rect((Screen.width / 2) - 100, (Screen.height / 2) - 10, 200, 20), this.GameLogic.countdown, "TOWER_CENTER_W");
            }
        }
        else if (this.GameLogic.gameScore > 0)
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.black_background);
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
            if (GameManager.wanttoquit)
            {
                GUI.Box(new Rect((Screen.width / 2) - 150, (Screen.height / 2) - 100, 300, 250), new GUIContent("W A N T  T O  Q U I T ?", "Dont Click!"), "D_BOXFRAME_WHITE");
            }
            else
            {
                GUI.Box(new Rect((Screen.width / 2) - 150, (Screen.height / 2) - 100, 300, 250), new GUIContent("G A M E  O V E R !", "Dont Click!"), "D_BOXFRAME_WHITE");
            }
            GUILayout.BeginArea(new Rect((Screen.width / 2) - 140, (Screen.height / 2) - 90, 280, 230));
            if (this.GameLogic.gameScore == 1)
            {
                GUILayout.BeginVertical(new GUILayoutOption[0]);
                GUILayout.Space(20);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Label("SCORE: ", "TOP_TEXT", GUILayout.Width(60));
                GUILayout.Label(this.GameLogic.score.ToString(), "TOP_TEXT_W");
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Label("Rank: ", "TOP_TEXT", GUILayout.Width(60));
                GUILayout.Label(this.GameLogic.rankNames[RuntimeServices.NormalizeArrayIndex(this.GameLogic.rankNames, this.GameLogic.myRank)], "TOP_TEXT_W");
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Label("Wave: ", "TOP_TEXT", GUILayout.Width(60));
                GUILayout.Label(this.GameLogic.waveNum.ToString(), "TOP_TEXT_W");
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Label("Bank: ", "TOP_TEXT", GUILayout.Width(60));
                GUILayout.Label("$" + this.GameLogic.money.ToString(), "TOP_TEXT_W");
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                // The player name is editable only after at least one wave; before that it is
                // shown as plain text.
                if (this.GameLogic.waveNum > 0)
                {
                    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                    GUILayout.Label("Name: ", "TOP_TEXT", GUILayout.Width(55));
                    GameManager.uname = GUILayout.TextField(GameManager.uname, GUILayout.Width(130));
                    GUILayout.EndHorizontal();
                }
                else
                {
                    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                    GUILayout.Label("Name: ", "TOP_TEXT", GUILayout.Width(55));
                    GUILayout.Label(GameManager.uname, "TOP_TEXT_W");
                    GUILayout.EndHorizontal();
                }
                GUI.enabled = true;
                GUILayout.FlexibleSpace();
                GUILayout.Label(this.GameLogic.saveMessage, "labelC_small_red");
                GUILayout.FlexibleSpace();
                // Saving is offered only with a positive score, and never in demo builds.
                if (this.GameLogic.score > 0)
                {
                    GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                    GUILayout.FlexibleSpace();
                    if (!GameManager.Demo)
                    {
                        // Stores the name in preferences, sets gameScore to 5 so this panel is no
                        // longer drawn, and runs GameLogic.saveScore as a coroutine on GameLogic.
                        if (GUILayout.Button("Save Score & EXIT", new GUILayoutOption[] { GUILayout.Width(180) }))
                        {
                            PlayerPrefs.SetString("uname", GameManager.uname);
                            this.GameLogic.gameScore = 5;
                            this.GameLogic.StartCoroutine(this.GameLogic.saveScore());
                        }
                    }
                    else
                    {
                        GUILayout.Label("Score Saving Disabled in demo");
                    }
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                }
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                // Offered only in the quit dialog: clearing gameScore and gameOver returns to the
                // running game, and the time scale is restored.
                if (GameManager.wanttoquit && GUILayout.Button("Continue Game", new GUILayoutOption[] { GUILayout.Width(180) }))
                {
                    this.GameLogic.gameScore = 0;
                    this.GameLogic.gameOver = false;
                    GameManager.wanttoquit = false;
                    Time.timeScale = this.GameLogic.gameTimeMultiplyer;
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                // Setting gameScore to 3 before loading the title scene means the score panel is
                // no longer drawn for the rest of this frame.
                if (GUILayout.Button("Main Menu", new GUILayoutOption[] { GUILayout.Width(180) }))
                {
                    this.GameLogic.gameScore = 3;
                    GameManager.instance.playMusicTrack("menu");
                    Application.LoadLevel("_Title");
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
            }
            else if (this.GameLogic.gameScore == 2)
            {
                GUILayout.BeginVertical(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.Label("There has been a problem saving your score. The Quamelin games server could not be reached.", new GUILayoutOption[0]);
                GUILayout.Space(10);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Continue", new GUILayoutOption[0]))
                {
                    GameManager.instance.playMusicTrack("menu");
                    Application.LoadLevel("_Title");
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
            }
            GUILayout.EndArea();
        }
        else if ((this.GameLogic.gameStarted && !this.GameLogic.gameOver) || GameManager.firstPlay)
        {
            if (this.showGUI && !this.GameLogic.gamePause)
            {
                if (!this.GameLogic.gameStage)
                {
                    // The first-play screen draws three help images plus a start button, then
                    // repeats the same button with the flashing overlay style. Either click clears
                    // both item selections and ends first play, and writes firstPlay = 0 to
                    // preferences unless opt_firstPlay is set.
                    if (GameManager.firstPlay)
                    {
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.firstPlayFader);
                        GUI.Label(new Rect(80, 75, 544, 192), string.Empty, "firstTop");
                        GUI.Label(new Rect(20, (Screen.height - 310), 461, 196), string.Empty, "firstBottom");
                        GUI.Label(new Rect((Screen.width - 280), (Screen.height - 180), 254, 152), string.Empty, "firstOptions");
                        if (GUI.Button(new Rect(500, (Screen.height - 310), 240, 110), string.Empty, "firstStart"))
                        {
                            this.GameLogic.myNewItem = null;
                            this.GameLogic.mySelectedItem = null;
                            if (!GameManager.opt_firstPlay)
                            {
                                PlayerPrefs.SetInt("firstPlay", 0);
                            }
                            GameManager.firstPlay = false;
                        }
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.firstPlayFlasher);
                        if (GUI.Button(new Rect(500, (Screen.height - 310), 240, 110), string.Empty, "firstStartOver"))
                        {
                            this.GameLogic.myNewItem = null;
                            this.GameLogic.mySelectedItem = null;
                            if (!GameManager.opt_firstPlay)
                            {
                                PlayerPrefs.SetInt("firstPlay", 0);
                            }
                            GameManager.firstPlay = false;
                        }
                    }
                    // The options toggle crossfades two textures: the plus image at HUD alpha, and
                    // the minus image on top at the panel's own fade.
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.guiFader);
                    GUI.DrawTexture(new Rect(this.mini_options_x, this.mini_options_y, 150, 100), this.options_plus);
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.mini_options_fader);
                    GUI.DrawTexture(new Rect(this.mini_options_x, this.mini_options_y, 150, 100), this.options_minus);
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.guiFader);
                    // Clicking the corner toggles the options panel and clears the item picked for
                    // placement. Closing the panel also saves the voice-over and volume settings,
                    // which are not saved as they change.
                    if (GUI.Button(new Rect(this.mini_options_x, this.mini_options_y, 20, 20), new GUIContent(string.Empty, "Don't Click"), "boxEmpty"))
                    {
                        if (this.GameLogic.mini_options)
                        {
                            PlayerPrefs.SetInt("opt_voiceover", !GameManager.opt_voiceover ? 0 : 1);
                            PlayerPrefs.SetFloat("opt_volume", GameManager.opt_volume);
                            this.GameLogic.myNewItem = null;
                        }
                        else
                        {
                            this.GameLogic.myNewItem = null;
                        }
                        this.GameLogic.mini_options = !this.GameLogic.mini_options;
                    }
                    if (this.GameLogic.mini_options)
                    {
                        GUI.BeginGroup(new Rect(this.mini_options_x, this.mini_options_y, 150, 100), new GUIContent(string.Empty, "Dont Click!"));
                        GUI.Label(new Rect(80, 5, 60, 18), GameManager.instance.fps_string, "labelR");
                        // The sound mode cycles through 0 to 3 in both directions, wrapping at
                        // each end; it is saved and applied at once.
                        if (GUI.Button(new Rect(5, 27, 14, 14), string.Empty, "D_ARROW_L"))
                        {
                            GameManager.opt_sound = (GameManager.opt_sound - 1);
                            if (GameManager.opt_sound < 0)
                            {
                                GameManager.opt_sound = 3;
                            }
                            PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
                            GameManager.instance.setSound();
                        }
                        switch (GameManager.opt_sound)
                        {
                            case 0:
                                GUI.Label(new Rect(21, 25, 112, 20), "Sound Off", "labelC");
                                break;
                            case 1:
                                GUI.Label(new Rect(21, 25, 112, 20), "Just SFX", "labelC");
                                break;
                            case 2:
                                GUI.Label(new Rect(21, 25, 112, 20), "Just Music", "labelC");
                                break;
                            case 3:
                                GUI.Label(new Rect(21, 25, 112, 20), "Music & SFX", "labelC");
                                break;
                        }
                        if (GUI.Button(new Rect(131, 27, 14, 14), string.Empty, "D_ARROW_R"))
                        {
                            GameManager.opt_sound = (GameManager.opt_sound + 1);
                            if (GameManager.opt_sound > 3)
                            {
                                GameManager.opt_sound = 0;
                            }
                            PlayerPrefs.SetInt("opt_sound", GameManager.opt_sound);
                            GameManager.instance.setSound();
                        }
                        GUI.Label(new Rect(5, 50, 14, 20), "L", "labelC");
                        // Volume is pushed to the music player every frame the panel is open, but
                        // it is written to preferences only when the panel is closed.
                        GameManager.opt_volume = GUI.HorizontalSlider(new Rect(21, 50, 105, 14), GameManager.opt_volume, 0.0f, 1f);
                        GameManager.instance.music_volume(GameManager.opt_volume);
                        GUI.Label(new Rect(131, 50, 14, 20), "H", "labelC");
                        GameManager.opt_voiceover = GUI.Toggle(new Rect(20, 75, 145, 20), GameManager.opt_voiceover, "Play Voice Over", "D_TOGGLE");
                        GUI.EndGroup();
                    }
                    // Hands the hovered control's tooltip to GameLogic. Controls here carry
                    // non-empty tooltips such as "Dont Click", so the value is non-empty while the
                    // pointer is over one of them.
                    this.GameLogic.guiHover = GUI.tooltip;
                    GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.guiFader);
                    GUI.DrawTexture(new Rect(5, 5, 333, 70), this.top_background);
                    GUI.Label(new Rect(9, 25, 60, 26), this.GameLogic.waveNum.ToString(), "TOWER_CENTER_W");
                    GUI.Label(new Rect(74, 0, 100, 26), this.GameLogic.score.ToString(), "TOP_TEXT");
                    GUI.Label(new Rect(150, 0, 100, 26), "$" + this.GameLogic.money.ToString(), "TOP_TEXT");
                    GUI.Label(new Rect(126, 50, 40, 26), Time.timeScale.ToString("f1"), "TOP_TEXT_SM");
                    // Minutes are padded to three digits and seconds to two, so 2 minutes 5
                    // seconds reads "002:05".
                    GUI.Label(new Rect(180, 50, 80, 26), (this.gt_mins.ToString().PadLeft(3, '0') + ":") + this.gt_secs.ToString().PadLeft(2, '0'), "TOP_TEXT");
                    GUI.Label(new Rect(74, 25, 100, 26), this.GameLogic.rankNames[RuntimeServices.NormalizeArrayIndex(this.GameLogic.rankNames, this.GameLogic.myRank)], "TOP_TEXT_SM");
                    GUI.Label(new Rect(242, 0, 30, 26), this.GameLogic.numTowers.ToString() + "/" + this.GameLogic.numTowersAll.ToString(), "TOP_TEXT_SM");
                    GUI.Label(new Rect(289, 0, 30, 26), this.GameLogic.enemiesDestroyed.ToString(), "TOP_TEXT_SM");
                    GUI.DrawTexture(new Rect(5, 5, 68, 68), this.wave_graphic[RuntimeServices.NormalizeArrayIndex(this.wave_graphic, this.gt_graphicnum)]);
                    GUI.DrawTexture(new Rect(5, 75, 70, 142), this.enemy_win[RuntimeServices.NormalizeArrayIndex(this.enemy_win, this.GameLogic.enemiesSucceded)]);
                    // The next-wave button is drawn only with fewer than two enemy spawners and no
                    // promotion dialog. It is evaluated before the first-play check, so it still
                    // appears but does nothing during first play.
                    if (((this.GameLogic.numEnemySpawners < 2) && !this.GameLogic.gameStage) && (GUI.Button(new Rect(66, 55, 18, 18), new GUIContent(string.Empty, "Dont Click"), "NEXT_WAVE") && !GameManager.firstPlay))
                    {
                        this.GameLogic.enemyNumCountdown = 10;
                        this.GameLogic.doNextWave();
                    }
                    // The purchase panel needs at least one prefab and one image. Its frame
                    // crossfades like the options toggle, with the toggle button at the panel's
                    // right end.
                    if (this.towerObjs.Length > 0 && this.towerImages.Length > 0)
                    {
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.guiFader);
                        GUI.DrawTexture(new Rect(this.sel_x, this.sel_y, 400, 100), this.Tower_Bottom_Plus);
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.sel_fader);
                        GUI.DrawTexture(new Rect(this.sel_x, this.sel_y, 400, 100), this.Tower_Bottom);
                        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.guiFader);
                        if (GUI.Button(new Rect((this.sel_x + 370), this.sel_y, 25, 25), new GUIContent(string.Empty, "Don't Click"), "boxEmpty"))
                        {
                            this.GameLogic.sel = !this.GameLogic.sel;
                        }
                        if (this.GameLogic.sel)
                        {
                            // The group starts 28 px above the panel, so the 128 px tower button
                            // can stick out above the 100 px panel frame.
                            GUI.BeginGroup(new Rect(this.sel_x, this.sel_y - 28, 400, 128), new GUIContent(string.Empty, "Dont Click!"));
                            if (this.currentItemNum > 0)
                            {
                                // The left button and the Left arrow key only work while the
                                // button is drawn, that is, when an earlier tower exists and the
                                // panel is open. Moving clears the item picked for placement.
                                if (GUI.Button(new Rect(0, 28, 20, 26), string.Empty, "TOWER_BUTTON_LEFT") || (Event.current.keyCode == KeyCode.LeftArrow && (Event.current.type == EventType.KeyDown)))
                                {
                                    this.GameLogic.myNewItem = null;
                                    this.currentItemNum = (this.currentItemNum - 1);
                                    if (this.currentItemNum < 0)
                                    {
                                        this.currentItemNum = 0;
                                    }
                                }
                            }
                            // Mirrors the left button, stopping at the last index of towerImages.
                            if (this.currentItemNum < (this.towerImages.Length - 1))
                            {
                                if (GUI.Button(new Rect(129, 28, 20, 26), string.Empty, "TOWER_BUTTON_RIGHT") || (Event.current.keyCode == KeyCode.RightArrow && (Event.current.type == EventType.KeyDown)))
                                {
                                    this.GameLogic.myNewItem = null;
                                    this.currentItemNum = (this.currentItemNum + 1);
                                    if (this.currentItemNum > (this.towerImages.Length - 1))
                                    {
                                        this.currentItemNum = (this.towerImages.Length - 1);
                                    }
                                }
                            }
                            // An unaffordable tower shows the red image with no button. Otherwise
                            // the button, or the Up or Down key, toggles the tower between picked
                            // for placement and not picked.
                            if (this.towerPrices[RuntimeServices.NormalizeArrayIndex(this.towerPrices, this.currentItemNum)] > this.GameLogic.money)
                            {
                                GUI.DrawTexture(new Rect(10, 0, 128, 128), this.towerImages128r[RuntimeServices.NormalizeArrayIndex(this.towerImages128r, this.currentItemNum)]);
                            }
                            else if (GUI.Button(new Rect(10, 0, 128, 128), new GUIContent(this.tImage, "Dont Click!"), "TOWER_BUTTON") || ((Event.current.keyCode == KeyCode.UpArrow || Event.current.keyCode == KeyCode.DownArrow) && (Event.current.type == EventType.KeyDown)))
                            {
                                if (this.GameLogic.myNewItem != this.towerObjs[RuntimeServices.NormalizeArrayIndex(this.towerObjs, this.currentItemNum)])
                                {
                                    this.GameLogic.myNewItem = this.towerObjs[RuntimeServices.NormalizeArrayIndex(this.towerObjs, this.currentItemNum)];
                                }
                                else
                                {
                                    this.GameLogic.myNewItem = null;
                                }
                            }
                            // Text and stat rows come from currentLogic, which FixedUpdate fills.
                            // The background picks a half or smaller info strip for Radar and
                            // Health, which show fewer stat rows.
                            if (this.currentLogic)
                            {
                                GUI.Label(new Rect(155, 26, 100, 26), this.currentLogic._name, "TOWER_NAME");
                                GUI.Label(new Rect(290, 26, 70, 26), "$" + this.currentLogic._cost, "TOWER_PRICE");
                                GUI.Label(new Rect(140, 53, 255, 75), this.currentLogic._desc);
                                if (this.currentLogic._name == "Radar")
                                {
                                    GUI.DrawTexture(new Rect(142, 90, 254, 34), this.info_half);
                                }
                                else if (this.currentLogic._name == "Health")
                                {
                                    GUI.DrawTexture(new Rect(142, 90, 254, 34), this.info_less);
                                }
                                else
                                {
                                    GUI.DrawTexture(new Rect(142, 90, 254, 34), this.info_all);
                                }
                                GUI.Label(new Rect(162, 90, 70, 16), this.currentLogic._starthealth + "hp", "info");
                                // Rows whose string FixedUpdate left empty are skipped, which is
                                // how Radar hides radius and damage and Health hides damage.
                                if (this.radiusString != string.Empty)
                                {
                                    GUI.Label(new Rect(162, 108, 70, 16), this.radiusString, "info");
                                }
                                if (this.rateString != string.Empty)
                                {
                                    GUI.Label(new Rect(309, 90, 85, 16), this.rateString, "info");
                                }
                                if (this.damageString != string.Empty)
                                {
                                    GUI.Label(new Rect(309, 108, 85, 16), this.damageString, "info");
                                }
                            }
                            GUI.EndGroup();
                            this.GameLogic.guiHover = GUI.tooltip;
                        }
                    }
                    // Only one property window is shown: the enemy window when an enemy logic is
                    // cached, otherwise the tower window. Each has its own window id.
                    GUI.depth = 2;
                    if (this.GameLogic.mySelectedItem && this.eLogic)
                    {
                        this.propertyWindowRectEnemy = GUI.Window(0, this.propertyWindowRectEnemy, new GUI.WindowFunction(this.enemyWindow), new GUIContent(string.Empty + this.eLogic._name, "Dont Click!"));
                    }
                    else if (this.GameLogic.mySelectedItem && this.tLogic)
                    {
                        // The height animated in FixedUpdate is copied in before GUI.Window so the
                        // window grows and shrinks with it.
                        this.propertyWindowRectTower.height = this.towerPropMover;
                        this.propertyWindowRectTower = GUI.Window(1, this.propertyWindowRectTower, new GUI.WindowFunction(this.towerWindow), new GUIContent(string.Empty + this.tLogic._name, "Dont Click!"));
                        // Keeps the tower window in front so its buttons and number keys keep
                        // receiving input.
                        GUI.FocusWindow(1);
                    }
                }
            }
            else if (this.showGUI)
            {
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 0.5f);
                GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.black_background);
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
                GUILayout.BeginArea(new Rect((Screen.width / 2) - 165, (Screen.height / 2) - 210, 330, 420), "Keyboard Controls", "D_BOXFRAME_WHITE");
                GUILayout.Space(30);
                GUILayout.BeginVertical(new GUILayoutOption[0]);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.Label("G A M E  P A U S E D", "TOWER_CENTER", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(15);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("1", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Heal Selected Tower", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("2", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Upgrade Selected Tower Damage Ability", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("3", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Upgrade Selected Tower Fire Frequency", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("4", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Upgrade Selected Tower Target Range", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.Label("Note: Tower upgrades only if funds available.", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(20);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("P", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Pause / UnPause the current game", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("[", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Decrease Game Speed", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(30);
                GUILayout.Label("]", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(20), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Increase Game Speed", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(10);
                GUILayout.Label("ESC", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(40), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Exit current game", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(10);
                GUILayout.Label("CTRL", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(40), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Zoom in / out of game circuit", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(5);
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.Space(10);
                GUILayout.Label("SPACE", "D_BOX_SQUARE_LOADER", new GUILayoutOption[] { GUILayout.Width(40), GUILayout.Height(20) });
                GUILayout.Space(10);
                GUILayout.Label("Clear Selection", new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.BeginHorizontal(new GUILayoutOption[0]);
                GUILayout.FlexibleSpace();
                if (GUILayout.Button("Continue Game", new GUILayoutOption[] { GUILayout.Width(150) }))
                {
                    this.GameLogic.gamePause = false;
                    Time.timeScale = this.GameLogic.gameTimeMultiplyer;
                }
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.Space(10);
                GUILayout.EndVertical();
                GUILayout.EndArea();
            }
        }
        // The glow overlay is drawn last and only while its alpha is above 0, so it covers every
        // element drawn above.
        if (this.fader > 0.0f)
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.fader);
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), this.menu_background_glow);
        }
    }

    /// <summary>
    /// "IN" lowers fader from 1 to 0 at 1 per second, "OUT" raises it from 0 to 1 at 2 per second,
    /// and any other string ends at once. The value can overshoot past 0 or 1 by one frame's step.
    /// </summary>
    public System.Collections.IEnumerator doFader(string dir)
    {
        if (dir == "IN")
        {
            this.fader = 1.0f;
            while (this.fader > 0.0f)
            {
                this.fader = (this.fader - Time.deltaTime);
                yield return null;
            }
        }
        else if (dir == "OUT")
        {
            this.fader = 0.0f;
            while (this.fader < 1.0f)
            {
                this.fader = (this.fader + (Time.deltaTime * 2));
                yield return null;
            }
        }
        yield break;
    }

    /// <summary>
    /// Window callback for a selected enemy, drawing its picture, description and a health row at
    /// the fixed y of 210.
    /// </summary>
    public void enemyWindow(int windowID)
    {
        this.posY = 210;
        GUI.depth = 2;
        GUI.Label(new Rect(5, 15, 213, 213), this.enemyImages[RuntimeServices.NormalizeArrayIndex(this.enemyImages, this.eLogic.enemyNum)]);
        GUI.Label(new Rect(0, 25, 213, 20), new GUIContent(this.eLogic._desc, "Dont Click!"), "labelC_small_red");
        GUI.DrawTexture(new Rect(2, this.posY, 213, 18), this.strip_health);
        GUI.Label(new Rect(34, this.posY + 1, 68, 16), new GUIContent(this.eLogic.myHealth + " hp ", "Dont Click!"), "upgrade");
        // The bar image index for a health value of 10 is (int)(10 / 1.25 + 1) = 9, and for 0 it
        // is 1.
        GUI.DrawTexture(new Rect(103, this.posY + 2, 72, 14), this.healthImages[RuntimeServices.NormalizeArrayIndex(this.healthImages, (int) ((this.eLogic.myHealthValue / 1.25f) + 1))]);
        // The window is draggable by its 30 px title strip only while it lies more than 1 px
        // inside the screen. Once it reaches an edge, it is pushed back 10 px inside. For example,
        // on a 1024 px wide screen, an x above 807 becomes 799.
        if ((((this.propertyWindowRectEnemy.x > 1) && (this.propertyWindowRectEnemy.x < ((Screen.width - this.propertyWindowRectEnemy.width) - 1))) && (this.propertyWindowRectEnemy.y > 1)) && (this.propertyWindowRectEnemy.y < ((Screen.height - this.propertyWindowRectEnemy.height) - 1)))
        {
            GUI.DragWindow(new Rect(0, 0, 215, 30));
        }
        else
        {
            if (this.propertyWindowRectEnemy.x < 2)
            {
                this.propertyWindowRectEnemy.x = 10;
            }
            if (this.propertyWindowRectEnemy.y < 2)
            {
                this.propertyWindowRectEnemy.y = 10;
            }
            if (this.propertyWindowRectEnemy.x > ((Screen.width - this.propertyWindowRectEnemy.width) - 2))
            {
                this.propertyWindowRectEnemy.x = ((Screen.width - this.propertyWindowRectEnemy.width) - 10);
            }
            if (this.propertyWindowRectEnemy.y > ((Screen.height - this.propertyWindowRectEnemy.height) - 2))
            {
                this.propertyWindowRectEnemy.y = ((Screen.height - this.propertyWindowRectEnemy.height) - 10);
            }
        }
        this.GameLogic.guiHover = GUI.tooltip;
    }

    /// <summary>
    /// Window callback for a selected tower. It draws the minimize button, an optional picture, the
    /// type-specific strip, then value, health, damage, rate and radius rows 24 px apart, plus
    /// counters and the camera view, starting from towerPropY.
    /// </summary>
    public void towerWindow(int windowID)
    {
        GUI.depth = 2;
        // The plus or minus button flips GameManager.tower_property_min, and the current flag is
        // written to preferences on every call, whether or not it changed. FixedUpdate then
        // animates toward the new layout.
        if (!GameManager.tower_property_min)
        {
            this.posY = (int) this.towerPropY;
            if (GUI.Button(new Rect(190, -2, 26, 26), string.Empty, "icon_minus"))
            {
                GameManager.tower_property_min = true;
            }
            PlayerPrefs.SetInt("tower_property_min", !GameManager.tower_property_min ? 0 : 1);
        }
        else
        {
            this.posY = (int) this.towerPropY;
            if (GUI.Button(new Rect(190, -2, 26, 26), string.Empty, "icon_plus"))
            {
                GameManager.tower_property_min = false;
            }
            PlayerPrefs.SetInt("tower_property_min", !GameManager.tower_property_min ? 0 : 1);
        }
        // The tower picture fades with towerPropFader, and full alpha is restored before the strip
        // so the rest of the window is opaque.
        if (this.towerPropFader > 0.0f)
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.towerPropFader);
            GUI.DrawTexture(new Rect(45, 30, 128, 128), this.towerImages128[RuntimeServices.NormalizeArrayIndex(this.towerImages128, this.tLogic.towerNum)]);
        }
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
        if (this.tLogic._name == "Radar")
        {
            GUI.DrawTexture(new Rect(2, this.posY, 213, 166), this.strip_all_radar);
        }
        else if (this.tLogic._name == "Health")
        {
            GUI.DrawTexture(new Rect(2, this.posY, 213, 166), this.strip_all_health);
        }
        else
        {
            GUI.DrawTexture(new Rect(2, this.posY, 213, 166), this.strip_all);
            // Types other than Radar, Health and Lightning get a button that flips
            // GameLogic.retargeting; Lightning shows the inactive target image instead.
            if (this.tLogic._name != "Lightning")
            {
                if (!this.GameLogic.retargeting)
                {
                    if (GUI.Button(new Rect(167, this.posY + 120, 46, 46), string.Empty, "target"))
                    {
                        this.GameLogic.retargeting = true;
                    }
                }
                else if (GUI.Button(new Rect(167, this.posY + 120, 46, 46), string.Empty, "target"))
                {
                    this.GameLogic.retargeting = false;
                }
            }
            else
            {
                GUI.DrawTexture(new Rect(167, this.posY + 120, 46, 46), this.target_off);
            }
        }
        GUI.Label(new Rect(4, this.posY + 1, 100, 20), "Value $" + this.tLogic._value, "non_upgrade");
        GUI.Label(new Rect(102, this.posY + 1, 73, 20), "Destroy", "upgrade_c");
        // Destroying costs a fifth of the tower's value, rounded. For a value of 120 the cost is
        // 24, and the button is enabled only when that cost is positive and no more than the
        // player's money.
        if (!(Mathf.Round(this.tLogic._value / 5) > this.GameLogic.money) && Mathf.Round(this.tLogic._value / 5) > 0)
        {
            GUI.enabled = true;
        }
        else
        {
            GUI.enabled = false;
        }
        if (this.slaughterClicker == 0)
        {
            this.slaughterMessage = "$" + Mathf.Round(this.tLogic._value / 5);
        }
        else if (this.slaughterClicker == 1)
        {
            this.slaughterMessage = "Sure?";
        }
        // The first click switches the label to "Sure?"; the second calls slaughter with the cost
        // and resets the confirmation. FixedUpdate also resets it when the selection changes.
        if (GUI.Button(new Rect(175, this.posY + 1, 38, 20), this.slaughterMessage, "upgrade"))
        {
            this.slaughterClicker = (this.slaughterClicker + 1);
            if (this.slaughterClicker == 2)
            {
                this.tLogic.slaughter((int) Mathf.Round(this.tLogic._value / 5));
                this.slaughterClicker = 0;
                this.slaughterMessage = string.Empty;
            }
        }
        // Re-enables the GUI so later rows start from an enabled state before setting their own.
        GUI.enabled = true;
        this.posY = (this.posY + 24);
        GUI.Label(new Rect(34, this.posY + 1, 68, 20), this.tLogic._health + " hp ", "upgrade");
        GUI.DrawTexture(new Rect(103, this.posY + 2, 72, 18), this.healthImages[RuntimeServices.NormalizeArrayIndex(this.healthImages, (int) ((this.tLogic.myHealthValue / 1.25f) + 1))]);
        // The heal button is disabled when the cost exceeds money. Pressing the 1 key also
        // triggers it, because the key test is separate from the button.
        if (this.health_cost > 0)
        {
            if (!(this.health_cost > this.GameLogic.money))
            {
                GUI.enabled = true;
            }
            else
            {
                GUI.enabled = false;
            }
            if (GUI.Button(new Rect(175, this.posY + 1, 38, 20), new GUIContent("$" + this.health_cost, "Press 1 to upgrade this"), "upgrade") || ((Event.current.type == EventType.KeyDown) && (Event.current.character == '1')))
            {
                this.tLogic.addHealth(this.health_cost);
            }
            GUI.enabled = true;
        }
        else
        {
            GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent("MAX", "Dont Click!"), "upgrade");
        }
        // Damage upgrades are not shown for Health, Radar or Dropships towers.
        if (((this.tLogic._name != "Health") && (this.tLogic._name != "Radar")) && (this.tLogic._name != "Dropships"))
        {
            this.posY = (this.posY + 24);
            GUI.Label(new Rect(34, this.posY + 1, 68, 20), this.tLogic._damage + " hp ", "upgrade");
            GUI.DrawTexture(new Rect(103, this.posY + 2, 72, 18), this.powerImages[RuntimeServices.NormalizeArrayIndex(this.powerImages, this.tLogic.damagePointer)]);
            // A running countdown replaces the button with the seconds left. Otherwise the next
            // cost in damageCosts is offered until the pointer reaches the list length, after
            // which MAX is shown. The 2 key also starts addDamage.
            if (this.tLogic.damage_countdown == 0)
            {
                if (this.tLogic.damagePointer < this.tLogic.damageCosts.Length)
                {
                    if (!(this.tLogic.damageCosts[RuntimeServices.NormalizeArrayIndex(this.tLogic.damageCosts, this.tLogic.damagePointer)] > this.GameLogic.money))
                    {
                        GUI.enabled = true;
                    }
                    else
                    {
                        GUI.enabled = false;
                    }
                    if (GUI.Button(new Rect(175, this.posY + 1, 38, 20), new GUIContent("$" + this.tLogic.damageCosts[RuntimeServices.NormalizeArrayIndex(this.tLogic.damageCosts, this.tLogic.damagePointer)], "Press 2 to upgrade this"), "upgrade") || ((Event.current.type == EventType.KeyDown) && (Event.current.character == '2')))
                    {
                        this.tLogic.StartCoroutine(this.tLogic.addDamage());
                    }
                    GUI.enabled = true;
                }
                else
                {
                    GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent("MAX", "Dont Click!"), "upgrade");
                }
            }
            else
            {
                GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent(this.tLogic.damage_countdown + " sec", "Dont Click!"), "upgrade");
            }
        }
        this.posY = (this.posY + 24);
        // The current rate is shown as shots per minute; for example, a rate of 1.5 seconds gives
        // "40.0 p/m".
        GUI.Label(new Rect(34, this.posY + 1, 68, 20), (60 / this.tLogic._rate).ToString("#.0") + " p/m ", "upgrade");
        GUI.DrawTexture(new Rect(103, this.posY + 2, 72, 18), this.powerImages[RuntimeServices.NormalizeArrayIndex(this.powerImages, this.tLogic.ratePointer)]);
        // Same pattern as the damage row, using rateCosts, the rate countdown and the 3 key.
        if (this.tLogic.rate_countdown == 0)
        {
            if (this.tLogic.ratePointer < this.tLogic.rateCosts.Length)
            {
                if (!(this.tLogic.rateCosts[RuntimeServices.NormalizeArrayIndex(this.tLogic.rateCosts, this.tLogic.ratePointer)] > this.GameLogic.money))
                {
                    GUI.enabled = true;
                }
                else
                {
                    GUI.enabled = false;
                }
                if (GUI.Button(new Rect(175, this.posY + 1, 38, 20), new GUIContent("$" + this.tLogic.rateCosts[RuntimeServices.NormalizeArrayIndex(this.tLogic.rateCosts, this.tLogic.ratePointer)], "Press 3 to upgrade this"), "upgrade") || ((Event.current.type == EventType.KeyDown) && (Event.current.character == '3')))
                {
                    this.tLogic.StartCoroutine(this.tLogic.addRate());
                }
                GUI.enabled = true;
            }
            else
            {
                GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent("MAX", "Dont Click!"), "upgrade");
            }
        }
        else
        {
            GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent(this.tLogic.rate_countdown + " sec", "Dont Click!"), "upgrade");
        }
        // The radius row is shown for every type except Radar and Dropships, and follows the same
        // pattern with the 4 key.
        if ((this.tLogic._name != "Radar") && (this.tLogic._name != "Dropships"))
        {
            this.posY = (this.posY + 24);
            GUI.Label(new Rect(34, this.posY + 1, 68, 20), this.tLogic._radius + " units ", "upgrade");
            GUI.DrawTexture(new Rect(103, this.posY + 2, 72, 18), this.powerImages[RuntimeServices.NormalizeArrayIndex(this.powerImages, this.tLogic.radiusPointer)]);
            if (this.tLogic.radius_countdown == 0)
            {
                if (this.tLogic.radiusPointer < this.tLogic.radiusCosts.Length)
                {
                    if (!(this.tLogic.radiusCosts[RuntimeServices.NormalizeArrayIndex(this.tLogic.radiusCosts, this.tLogic.radiusPointer)] > this.GameLogic.money))
                    {
                        GUI.enabled = true;
                    }
                    else
                    {
                        GUI.enabled = false;
                    }
                    if (GUI.Button(new Rect(175, this.posY + 1, 38, 20), new GUIContent("$" + this.tLogic.radiusCosts[RuntimeServices.NormalizeArrayIndex(this.tLogic.radiusCosts, this.tLogic.radiusPointer)], "Press 4 to upgrade this"), "upgrade") || ((Event.current.type == EventType.KeyDown) && (Event.current.character == '4')))
                    {
                        this.tLogic.StartCoroutine(this.tLogic.addRadius());
                    }
                    GUI.enabled = true;
                }
                else
                {
                    GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent("MAX", "Dont Click!"), "upgrade");
                }
            }
            else
            {
                GUI.Label(new Rect(175, this.posY + 1, 38, 20), new GUIContent(this.tLogic.radius_countdown + " sec", "Dont Click!"), "upgrade");
            }
        }
        // Shot and kill counters appear only for the same types that have a damage row.
        if (((this.tLogic._name != "Health") && (this.tLogic._name != "Radar")) && (this.tLogic._name != "Dropships"))
        {
            this.posY = (this.posY + 24);
            GUI.Label(new Rect(36, this.posY + 1, 106, 20), this.tLogic._shots + " shots fired", "non_upgrade");
            this.posY = (this.posY + 24);
            GUI.Label(new Rect(36, this.posY + 1, 106, 20), this.tLogic._kills + " kills", "non_upgrade");
        }
        if (this.towerPropFaderCam > 0.0f)
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, this.towerPropFaderCam);
            // The camera view is drawn only when the POV camera is parented somewhere under the
            // selected tower's hierarchy, so it shows that tower's view.
            if ((this.GameLogic.mySelectedItem && this.povCamera.parent) && (this.povCamera.parent.root == this.GameLogic.mySelectedItem))
            {
                this.posY = (this.posY + 24);
                GUI.DrawTexture(new Rect(2, this.posY, 211, 110), this.povTexture);
            }
        }
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1.0f);
        // Tooltips containing "Press" belong to the upgrade buttons and are shown in a strip under
        // the header, at a different y for the minimized and expanded layouts.
        if (GUI.tooltip.IndexOf("Press") > -1)
        {
            if (!GameManager.tower_property_min)
            {
                GUI.Label(new Rect(2, 138, 211, 20), GUI.tooltip, "tooltip");
            }
            else
            {
                GUI.Label(new Rect(2, 26, 211, 20), GUI.tooltip, "tooltip");
            }
        }
        // Uses the same edge clamp as the enemy window, but with this window's current animated
        // height.
        if ((((this.propertyWindowRectTower.x > 1) && (this.propertyWindowRectTower.x < ((Screen.width - this.propertyWindowRectTower.width) - 1))) && (this.propertyWindowRectTower.y > 1)) && (this.propertyWindowRectTower.y < ((Screen.height - this.propertyWindowRectTower.height) - 1)))
        {
            GUI.DragWindow(new Rect(0, 0, 215, 30));
        }
        else
        {
            if (this.propertyWindowRectTower.x < 2)
            {
                this.propertyWindowRectTower.x = 10;
            }
            if (this.propertyWindowRectTower.y < 2)
            {
                this.propertyWindowRectTower.y = 10;
            }
            if (this.propertyWindowRectTower.x > ((Screen.width - this.propertyWindowRectTower.width) - 2))
            {
                this.propertyWindowRectTower.x = ((Screen.width - this.propertyWindowRectTower.width) - 10);
            }
            if (this.propertyWindowRectTower.y > ((Screen.height - this.propertyWindowRectTower.height) - 2))
            {
                this.propertyWindowRectTower.y = ((Screen.height - this.propertyWindowRectTower.height) - 10);
            }
        }
        // Passes the tooltip hovered inside this window to GameLogic, as OnGUI does for the main
        // HUD.
        this.GameLogic.guiHover = GUI.tooltip;
    }
}
