/*
 * Runs the player craft of a vertically scrolling shooter. It turns touch, on-screen button,
 * virtual stick or device tilt input into sideways motion and forward scroll, burns and refills
 * fuel, and keeps lives, score, an extra-life counter and kill counts for the run and for the
 * current map area. The private state field decides what Update does: ReadyToFly and WaitForTap
 * wait for input to call TakeOff, Flying moves the craft and burns fuel, Destroyed waits
 * WaitAfterCrash and then restarts the level or ends the game, and EndLiteVersion slows the craft
 * to a stop. NewGameOrder has to run before play, CloseOrder saves and hides everything, and
 * PauseGame and ResumeGame turn the component off and on. Physics trigger callbacks decide whether
 * a contact refuels, closes a map area or crashes the craft.
 */
using UnityEngine;
using System.Collections;

public class Plain : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so main returns the instance whose Awake ran last, and it is null before any
    /// Awake has run.
    /// </summary>
    private static Plain refrence;
    public static Plain main {get{return refrence;}}
    
    public PlainState State{get{return state;}}
    
    /// <summary>
    /// When true, achievements are reported, the classic PlayerPrefs keys are used and the craft is
    /// yellow in single player. When false, which the code calls fantasy mode, the craft cycles
    /// through random inverted FantasyColors.
    /// </summary>
    public bool ClassicMode = true;
    /// <summary>
    /// Crash returns at once while this is set.
    /// </summary>
    public bool ForceNoCrash = false;
    /// <summary>
    /// Stops only the fuel burn. Refuelling still adds fuel.
    /// </summary>
    public bool ForceNoFeulDecrease = false;
    
    /// <summary>
    /// Half the travel of the fuel gauge. With 120, empty puts the marker at x = -120, half full at
    /// 0 and full at +120.
    /// </summary>
    public float IndcDeltaX = 120f;
    public bool FireBulletOnTakeOff = false;
    
    /// <summary>
    /// EndFeulTime is the number of seconds to burn from full to empty, and FillFeulTime the number
    /// of seconds to fill from empty. With the defaults, fuel drops 10 per second and rises 50 per
    /// second.
    /// </summary>
    public float MaxFeul = 100;
    public float EndFeulTime = 10;
    public float FillFeulTime = 2;

    public float WaitAfterCrash = 1f;
    public float BulletSpeed = 1.0f;
    public float IdleSpeed = 10;
    /// <summary>
    /// x is the sideways speed when sx is 1. y is the scroll added to or taken from IdleSpeed when
    /// sy is 1 or -1, so the defaults scroll between 0 and 20 units per second.
    /// </summary>
    public Vector2 PlainSpeed = new Vector2(5, 10);
    public Vector2 AccSpeed = new Vector2(2, 3);
    /// <summary>
    /// Tilt readings are clamped to plus or minus MaxClamp and then divided by it, giving -1..1.
    /// With x = 0.5, a reading of 0.25 gives sx = 0.5 and a reading of 0.8 gives sx = 1.
    /// </summary>
    public Vector2 MaxClamp;
    public Vector3 StartPosition = new Vector3( 0f,-150f, 0);
    public Vector3 StartBullet = new Vector3(0, 0, 1f);
    
    public float ThripleBulletAngle = 30f;
    /// <summary>
    /// Used by ResetPlainPositionWithAnim. The parent starts this far below its target and slides
    /// up over RestartAnimTime seconds.
    /// </summary>
    public float RestartAnimHeight = 300;
    public float RestartAnimTime = 1f;
    public int StartLife = 3;
    /// <summary>
    /// Fuel level at or below which the red gauge blink and alarm loop start while flying, and
    /// above which refuelling clears them.
    /// </summary>
    public float FeulAlarm = 40f;
    /// <summary>
    /// Points needed since the last extra life before the Score setter adds one.
    /// </summary>
    public int ExtraLifeScore = 10000;
    
    public float MoveControlSensitivity = 2f;
    public float FantasyColorsStayTime = 1.0f;
    public float FantasyColorsLerpTime = 0.5f;
    
    public Color[] FantasyColors;
    public Material[] IceMaterials;
    
    /// <summary>
    /// Run statistics for the end screen. ResetPlayerParams sets them back to zero.
    /// </summary>
    [System.NonSerialized]
    public float PlayTime = 0;
    [System.NonSerialized]
    public float FlyDistance = 0;
    [System.NonSerialized]
    public float FeulBurned = 0;
    private int _DestroyedShips = 0;
    public int DestroyedShips {get{return _DestroyedShips;}}
    /// <summary>
    /// Raises the run total and the per-area count. In classic mode it adds the stored lifetime
    /// total, and on every 25th kill up to 1000 it reports progress to two achievements. At 50
    /// kills it reports 50 and 5.
    /// </summary>
    public void DestroyedShipsPlusPlus()
    {
        _DestroyedShips++;
        this.ships_in_map_destroyed++;
        if (ClassicMode)
        {
            // The lifetime total comes from the menu statistics. This method's own count covers
            // only the current run.
            int all = AirFoxUIMenu.main.Statistics_TotalShips + _DestroyedShips;
            if (all % 25 == 0 && all <= 1000) {
                Debug.Log("Count Ships: " + all);
                Acheivements.main.ReportAhievement(AchievementIDs.Shoot100Ships, (int)(all / 100.0f * 100f));
                Acheivements.main.ReportAhievement(AchievementIDs.Shoot1000Ships, (int)(all / 1000.0f * 100f));
            }
        }
    }
    private int _DestroyedHelis = 0;
    public int DestroyedHelis { get { return _DestroyedHelis; } }
    public void DestroyedHelisPlusPlus()
    {
        _DestroyedHelis++;
        this.helis_in_map_destroyed++;
        if (ClassicMode) {
            int all = AirFoxUIMenu.main.Statistics_TotalHelis + _DestroyedHelis;
            if (all % 25 == 0 && all <= 1000) {
                Acheivements.main.ReportAhievement(AchievementIDs.Shoot100Helis, (int)(all / 100.0f * 100f));
                Acheivements.main.ReportAhievement(AchievementIDs.Shoot1000Helis, (int)(all / 1000.0f * 100f));
            }
        }
    }
    private int _DestroyedJet = 0;
    public int DestroyedJet {  get {return _DestroyedJet;} }
    /// <summary>
    /// Same pattern as ships, but it stops at 100 and the first achievement scales by 50. At 25
    /// kills it reports 50 and 25, and at 50 kills it reports 100 and 50.
    /// </summary>
    public void DestroyedJetPlusPlus()
    {
        _DestroyedJet++;
        this.aero_in_map_destroyed++;
        if (ClassicMode) {
            int all = AirFoxUIMenu.main.Statistics_TotalAero + _DestroyedJet;
            if (all % 25 == 0 && all <= 100) {
                Acheivements.main.ReportAhievement(AchievementIDs.Shoot50Aero, (int)(all / 50.0f * 100f));
                Acheivements.main.ReportAhievement(AchievementIDs.Shoot100Aero, (int)(all / 100.0f * 100f));
            }
        }
    }
    private int _DestroyedFeul = 0;
    public int DestroyedFeul { get { return _DestroyedFeul; }}
    /// <summary>
    /// Fuel tank kills add to the run and area counts but report no achievement.
    /// </summary>
    public void DestroyedFuelPluPlus()
    {
        _DestroyedFeul++;
        this.fuel_in_map_destroyed++;
    }
    /// <summary>
    /// Current fuel, kept between 0 and MaxFeul by the refuel cap and the empty check in Update.
    /// </summary>
    private float feul = 0f;
    /// <summary>
    /// Time.time of the crash, read by the Destroyed case. It is set to float.MaxValue to stop the
    /// game-over coroutine from being started again.
    /// </summary>
    private float destroytime = 0f;
    /// <summary>
    /// Unrounded scroll position. ParentMove gets only its integer part each frame, so this field
    /// keeps the fractions that would otherwise be lost.
    /// </summary>
    private float yTemp = 0f;
    /// <summary>
    /// Goes from 1 down to 0 over three seconds in EndLiteVersion. Motion there is scaled by its
    /// square.
    /// </summary>
    private float stop_flow = 0f;// Trial circle

    /// <summary>
    /// Per-area figures read at the end of a map. markNewMapBegan sets them back to zero when a
    /// Match Line is crossed.
    /// </summary>
    public float RefuelEmountInLastArea { get { return fuel_in_map; } }
    public int FuelTanksDestroyedInLastArea { get { return fuel_in_map_destroyed; } }
    public int EnemiesDestroyedInLastArea { get { return ships_in_map_destroyed + helis_in_map_destroyed + aero_in_map_destroyed; } }
    
    public FSprite PlainSprite;
    public Bullet MyBullet;
    public BulletTr TrBullet1, TrBullet0;
    
    public Transform FeulIndc;
    public Transform ParentMove;
    public GOAnimator ParentAnimator;

    public bool isFlying { get { return state == PlainState.Flying;}}
    private PlainState state = PlainState.Closed;
    
    /// <summary>
    /// The setter shows the life count on LifeMesh, never below 0, so a game-over value of -1 shows
    /// as 0.
    /// </summary>
    private int life = 0;
    public int Life
    {
        get{ return this.life;}
        set
        {
            this.life = value;
            LifeMesh.text = Mathf.Max(life, 0).ToString();
        }
    }
    
    /// <summary>
    /// The setter adds the change to extrascore. Once that reaches ExtraLifeScore it adds a life
    /// and sets extrascore to zero without carrying the rest. At 9900 plus 200, extrascore is
    /// 10100, a life is added and 100 points are dropped. Then it updates whichever score meshes
    /// the current mode shows.
    /// </summary>
    private int score = 0;
    public int Score
    {
        get { return this.score; }
        set
        {
            // Setting a lower score makes this sum go down, which is why ResetPlayerParams zeroes
            // extrascore after setting Score to 0.
            this.extrascore+= value - score;
            this.score = value;
            if (extrascore >= ExtraLifeScore) { this.Life++; this.extrascore = 0; }
            if (!Multiplayer.main.isMultiplayer)
            {
                this.ScoreMesh.text = score.ToString();
            }
            else
            {
                this.ScoreEndMultiMesh.text = score.ToString();
                this.ScoreMultiMesh.text = score.ToString();
            }
            if (ClassicMode) {
                Acheivements.main.CheckAchievement(AchievementCheck.CheckScore);
            }
        }
    }
    
    private int extrascore = 0;
    public TextMesh ScoreMesh;
    public TextMesh LifeMesh;
    
    public TextMesh ScoreMultiMesh;
    public TextMesh ScoreRemoteMesh;
    public TextMesh ScoreEndMultiMesh;
    public TextMesh ScoreRemoteEndMesh;
    public GameObject GameUI;
    
    public NSpriteBase FeulAlarmSpr;
    public NSpriteBase ControlRetroHandle;
    public GameObject ControlRetroRoot;
    public GameObject ControlMoveRoot;
    public float RetroHandleRatio = 300;
    public NSpriteBase Arrow;
    public Transform ArrowTransform;
    /// <summary>
    /// The tank the craft is inside, or null after OnTriggerExit.
    /// </summary>
    public Target CurrentFeulTank = null;
    /// <summary>
    /// refeuling is true while inside a tank and not firing. firing follows touch state. refreshing
    /// is true during the multiplayer blink after a crash, and it blocks refuelling, trigger
    /// crashes and fuel burn.
    /// </summary>
    private bool refeuling = false;
    private bool firing = false;
    private bool refreshing = false;
    
    public Transform MyTransform;
    
    // old control
    private Vector3 retro_center = Vector3.zero;
    // new Control
    private float sx = 0, sy = 0;
    
    /// <summary>
    /// PlayerPrefs keys. Classic and fantasy modes keep separate saved score, life and level.
    /// </summary>
    public static string PPScore = "ScoreClassic";
    public static string PPLife = "LifeClassic";
    public static string PPLevel = "LevelClassic";
    
    public static string PPFantesyScore = "ScoreFantesy";
    public static string PPFantesyLife = "LifeFantesy";
    public static string PPFantesyLevel = "LevelFantesy";
    
    private float fuel_in_map = 0f;
    private int fuel_in_map_destroyed = 0;
    private int ships_in_map_destroyed = 0;
    private int helis_in_map_destroyed = 0;
    private int aero_in_map_destroyed = 0;
    
    /// <summary>
    /// The Match Line collider handled last. OnTriggerStay calls OnTriggerEnter every physics step,
    /// so without this the same area end would be marked many times.
    /// </summary>
    private Collider last_triggered_for_matchline = null;

    void Awake()
    {
        refrence = this;
    }
    
    // Use this for initialization
    void Start ()
    {
        // Screen touches are routed to the fire-button logic. Button and stick controls reach this
        // class through the public C methods.
        FingerManager.main.OnScreenTouchEvent += (TouchEvent e, TouchData t) =>
        {
            if (e == TouchEvent.Touched) this.handleTouch(t.World2DPos, t.ID);
            else if (e == TouchEvent.Detouched) this.handleDetouch(t.World2DPos, t.ID);
        };
        
        // HUD, area codes, sprite and game UI stay hidden until NewGameOrder shows them.
        this.ScoreMesh.renderer.enabled = false;
        this.LifeMesh.renderer.enabled = false;
        
        MapBridge.main.AreaCode0.renderer.enabled = false;
        MapBridge.main.AreaCode1.renderer.enabled = false;
        
        this.PlainSprite.gameObject.SetActiveRecursively(false);
        this.GameUI.SetActiveRecursively(false);
        
        this.MyTransform = this.transform;
    }
    
    /// <summary>
    /// Acts on the collider's tag. A Feul contact starts refuelling only while Flying and not
    /// blinking, and it switches the sound only on the first contact. A Match Line ends the map
    /// area once per collider. Any other tag except Bullet calls Crash. Crash acts only in Flying
    /// or EndLiteVersion, so contacts while waiting on the runway do nothing.
    /// </summary>
    public void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Feul")
        {
            if (state == PlainState.Flying && refreshing == false)
            {
                if (refeuling == false) {
                    SetSoundState(SoundState.Refeuling);
                }
                this.CurrentFeulTank = c.GetComponent<Target>();
                this.refeuling = true;
            }
        }
        else if (c.gameObject.tag == "Match Line")
        {
            if (this.last_triggered_for_matchline != c)
            {
                Debug.Log("End of this map: ");
                this.last_triggered_for_matchline = c;
                MapManager.main.MarkMapTraveled(c as BoxCollider);
                this.markNewMapBegan();
            }
        }
        else if (c.gameObject.tag != "Bullet" && refreshing == false)
        {
            this.Crash();
        }
    }
    
    private void markNewMapBegan()
    {
        fuel_in_map = 0f;
        fuel_in_map_destroyed = 0;
        ships_in_map_destroyed = 0;
        helis_in_map_destroyed = 0;
        aero_in_map_destroyed = 0;
    }
    /// <summary>
    /// Running the enter logic every step lets refuelling start again on the next physics step
    /// after firing has cancelled it. The Refeuling sound comes back with it, because refeuling was
    /// false.
    /// </summary>
    private void OnTriggerStay(Collider c)
    {
        this.OnTriggerEnter(c);
    }
    
    public void OnTriggerExit(Collider c)
    {
        if (c.gameObject.tag == "Feul")
        {
            // Leaving the tank always ends refuelling, even if the sound is not changed.
            this.CurrentFeulTank = null;
            // The engine sound comes back only when a refuel in flight ends.
            if (this.refeuling && state == PlainState.Flying && refreshing == false)
                SetSoundState(SoundState.Engine);
            this.refeuling = false;
        }
    }
    
    /// <summary>
    /// Ignores touches while a menu is open or its background is still visible. Only touches less
    /// than 200 units above ParentMove's local y can fire. With the parent at 1000, a touch at 1150
    /// fires and one at 1250 does not. In tilt mode the whole screen width fires. Otherwise only
    /// the half opposite the controls fires: x &gt; 0 when left-handed, x &lt; 0 when not.
    /// </summary>
    private void handleTouch(Vector3 pos, int index)
    {
        if (UIMenu.main.isMenuOpen || UIMenu.main.MenuBackground.VertexColor.a > 0)
            return;
        
        if (pos.y - ParentMove.localPosition.y < 200f)
        {
            
            if (OptionsWnd.main.Mode == ControlMode.Tilt)
            {
                this.firing = true;
            }
            else
            {
                if (OptionsWnd.main.LeftHanded == true)
                {
                    if (pos.x > 0)
                        this.firing = true;
                }
                else
                {
                    if (pos.x < 0)
                        this.firing = true;
                }
            }
        }
    }
    
    /// <summary>
    /// Only a release on the fire side stops firing. Lifting a finger from the control side leaves
    /// firing on. In tilt mode any release stops it.
    /// </summary>
    private void handleDetouch(Vector3 pos, int index)
    {
        if (UIMenu.main.isMenuOpen)
            return;
        if (this.firing) {
            if (OptionsWnd.main.Mode == ControlMode.Tilt)
            {
                this.firing = false;
            }
            else
            {
                if (OptionsWnd.main.LeftHanded == true)
                {
                    if (pos.x > 0)
                        this.firing = false;
                }
                else
                {
                    if (pos.x < 0)
                        this.firing = false;
                }
            }
        }
    }
    
    private void updateFeulIndc()
    {
        // The marker moves linearly with the fuel fraction. At feul 25 of 100 with IndcDeltaX 120,
        // x = -120 + 240 * 0.25 = -60.
        this.FeulIndc.localPosition = new Vector3(-IndcDeltaX + 2 * IndcDeltaX * (this.feul / MaxFeul),-5, 1f);
    }
    
    /// <summary>
    /// Puts back start-of-life conditions: start position, frame 0, full fuel and all action flags
    /// cleared. It then redraws the gauge and reapplies the mode colours.
    /// </summary>
    private void resetFlyParams()
    {
        this.MyTransform.localPosition = this.StartPosition;
        this.PlainSprite.CurrentFrame = 0;
        this.feul = MaxFeul;
        this.refeuling = false;
        this.firing = false;
        this.refreshing = false;
        
        this.updateFeulIndc();
        
        this.MyBullet.MakeSafe(false);
        
        this.UpdateScreenUI();
    }
    
    /// <summary>
    /// Single player uses yellow and the single score mesh. Multiplayer colours the craft and
    /// bullets with PlayerColors[MyID], tints the multiplayer score mesh to match and shows both
    /// the local and remote score meshes.
    /// </summary>
    public void UpdateScreenUI()
    {
        if (!Multiplayer.main.isMultiplayer)
        {
            this.PlainSprite.VertexColor = Color.yellow;
            foreach (NSpriteBase spr in this.MyBullet.BulletSprs)
                spr.VertexColor = Color.yellow;
            this.ScoreMesh.gameObject.active = true;
            this.ScoreMultiMesh.gameObject.active = false;
            this.ScoreRemoteMesh.gameObject.active = false;
        }
        else
        {
            this.PlainSprite.VertexColor = Multiplayer.main.PlayerColors[Multiplayer.main.MyID];
            foreach (NSpriteBase spr in this.MyBullet.BulletSprs)
                spr.VertexColor = Multiplayer.main.PlayerColors[Multiplayer.main.MyID];
            
            this.ScoreMultiMesh.renderer.material.color = this.PlainSprite.VertexColor;
            this.ScoreMesh.gameObject.active = false;
            this.ScoreMultiMesh.gameObject.active = true;
            this.ScoreRemoteMesh.gameObject.active = true;
        }
    }
    
    /// <summary>
    /// Forms a loop with RndVertexColor(false). After each colour fade ends, this waits
    /// FantasyColorsStayTime and starts the next fade. It stops once the craft is not flying, and
    /// TakeOff starts it again.
    /// </summary>
    private IEnumerator waitAndRecolor()
    {
        yield return new WaitForSeconds(FantasyColorsStayTime);
        if (isFlying)
            this.RndVertexColor(false);
    }
    
    private Color _makeInvert(Color c)
    {
        return new Color(1 - c.r, 1 - c.g, 1 - c.b, c.a);
    }
    
    /// <summary>
    /// In fantasy mode it picks a random FantasyColors entry and shows its inverse: at once when
    /// makenew is true, or faded in with the loop above when it is false. Ice materials get the
    /// inverse of the colour in place at that moment. Classic single player forces yellow and grey
    /// ice. Classic multiplayer keeps the player colour from UpdateScreenUI. Bullets always copy
    /// the craft colour.
    /// </summary>
    private void RndVertexColor(bool makenew)
    {
        if (!this.ClassicMode) // No classic mode means fantasy
        {
            if (makenew)
                this.PlainSprite.VertexColor = this._makeInvert(this.FantasyColors[Random.Range(0, this.FantasyColors.Length)]);
            else
                this.PlainSprite.animator.VertexColorTo(this._makeInvert(this.FantasyColors[Random.Range(0, this.FantasyColors.Length)]),
                ActionSetting.ParamsAnimator(FantasyColorsLerpTime, 1, false, EaseMode.CubicIn, AnimatorEndAct.Nothing,
                (Animator anim, AnimatorEvent ev) => 
                {
                    if (ev == AnimatorEvent.EndPlay)
                        this.StartCoroutine(waitAndRecolor());
                }));
            
            for (int k = 0; k < this.IceMaterials.Length; k++)
            {
                this.IceMaterials[k].color = this._makeInvert(this.PlainSprite.VertexColor);
            }
        }
        else if (!Multiplayer.main.isMultiplayer)
        {
            this.PlainSprite.VertexColor = Color.yellow;
            this.PlainSprite.animator.StopColoring();
            for (int k = 0; k < this.IceMaterials.Length; k++)
            {
                this.IceMaterials[k].color = Color.gray;
            }
        }
        
        // both classic & fantatsy turn bullet color the same plain color
        for (int i=0;i< this.MyBullet.BulletSprs.Length; i++)
        {
            this.MyBullet.BulletSprs[i].VertexColor = this.PlainSprite.VertexColor;
        }
    }
    
    /// <summary>
    /// Each state plays its looped sounds and stops the others among ids 5, 6, 8 and 9. FeulAlarm
    /// keeps 5 if it is already playing and adds 6. Silent stops all four.
    /// </summary>
    private void SetSoundState(SoundState s)
    {
        switch (s)
        {
        case SoundState.Engine:
            SoundManager.main.PlaySFXSound(5, true);
            SoundManager.main.StopSFXSound(6);
            SoundManager.main.StopSFXSound(8);
            SoundManager.main.StopSFXSound(9);
            
            break;
        case SoundState.Silent:
            SoundManager.main.StopSFXSound(5);
            SoundManager.main.StopSFXSound(6);
            SoundManager.main.StopSFXSound(8);
            SoundManager.main.StopSFXSound(9);
            break;
        case SoundState.FeulAlarm:
            if (SoundManager.main.isPlayingSFX(5) == false) 
                SoundManager.main.PlaySFXSound(5, true);
            SoundManager.main.PlaySFXSound(6, true);
            SoundManager.main.StopSFXSound(8);
            SoundManager.main.StopSFXSound(9);
            break;
        case SoundState.OverFeuling:
            SoundManager.main.StopSFXSound(5);
            SoundManager.main.StopSFXSound(6);
            SoundManager.main.StopSFXSound(8);
            SoundManager.main.PlaySFXSound(9, true);
            break;
        case SoundState.Refeuling:
            SoundManager.main.StopSFXSound(5);
            SoundManager.main.StopSFXSound(6);
            SoundManager.main.PlaySFXSound(8, true);
            SoundManager.main.StopSFXSound(9);
            break;
        }
    }
    
    /// <summary>
    /// Arrow-button input: each press sets one axis. A press made while waiting on the runway also
    /// takes off.
    /// </summary>
    public void CMoveLeft()
    {
        this.sx = -1f;
        if (State == PlainState.ReadyToFly || State == PlainState.WaitForTap)
            this.TakeOff();
    }
    
    public void CMoveRight()
    {
        this.sx = 1f;
        if (State == PlainState.ReadyToFly || State == PlainState.WaitForTap)
            this.TakeOff();
    }
    
    public void CAccelerate()
    {
        this.sy = 1f;
        if (State == PlainState.ReadyToFly || State == PlainState.WaitForTap)
            this.TakeOff();
    }
    
    public void CBrake()
    {
        this.sy = -1f;
        if (State == PlainState.ReadyToFly || State == PlainState.WaitForTap)
            this.TakeOff();
    }
    
    /// <summary>
    /// Called on button release, so the axis returns to rest and the sprite goes back to frame 0.
    /// </summary>
    public void CMHorizontalReset()
    {
        this.sx = 0f;
    }
    public void CMVerticalReset()
    {
        this.sy = 0f;
    }
    
    public void CRetroTouch(Vector3 pos)
    {
        // Stick input is the direction from the control center, scaled by distance capped at
        // RetroHandleRatio. A touch 150 units right of center with ratio 300 gives sx = 0.5. A
        // touch exactly at the center gives no direction, so the stick stays at rest.
        Vector2 dir = pos - ControlRetroRoot.transform.position;
        float len = dir.magnitude;
        this.sx = len == 0f ? 0f : dir.x / len;
        this.sy = len == 0f ? 0f : dir.y / len;
        len = Mathf.Min(len, RetroHandleRatio);
        this.sx *= len / RetroHandleRatio;
        this.sy *= len / RetroHandleRatio;
        if (State == PlainState.ReadyToFly || State == PlainState.WaitForTap)
            this.TakeOff();
        else
        {
            // The handle is drawn at the unit direction times len squared over RetroHandleRatio. A
            // touch 150 units out with ratio 300 gives sx = 0.5 and a handle at 75. At the 300 cap
            // both reach their full value. On a take-off touch the handle does not move.
            this.ControlRetroHandle.transform.localPosition = new Vector3(this.sx * len, this.sy * len, -0.1f);
        }
    }
    
    /// <summary>
    /// Lifting the finger stops all motion at once, while the handle slides back to the centre over
    /// 0.25 s.
    /// </summary>
    public void CRetroDetouch()
    {
        this.sx = this.sy = 0f;
        this.ControlRetroHandle.animator.MoveTo(new Vector3(0,0,-0.1f),
            ActionSetting.ParamsAnimator(0.25f, 1, false, EaseMode.CubicOut));
    }
    
    /// <summary>
    /// Sets the sprite frame from the sideways input with a dead zone of plus or minus 0.15: frame
    /// 1 at 0.15 or more, frame 2 at -0.15 or less, frame 0 in between. Crash uses frame 3.
    /// </summary>
    private void updateFrameWithHorizontalMove()
    {
        if (this.sx >= 0.15) {
            if (PlainSprite.CurrentFrame != 1)
            {
                this.PlainSprite.CurrentFrame = 1;
            }
        }
        else if (this.sx <= -0.15)
        {
            if (PlainSprite.CurrentFrame != 2)
            {
                this.PlainSprite.CurrentFrame = 2;
            }
        }
        else
        {
            if (PlainSprite.CurrentFrame != 0)
            {
                this.PlainSprite.CurrentFrame = 0;
            }
        }
    }
    
    void Update()
    {
        // Sends the local craft state every frame in any state but Closed. PauseGame turns the
        // component off, so nothing is sent while paused.
        if (Multiplayer.main.isMultiplayer && main.State != PlainState.Closed) {
            Multiplayer.main.SendPlainData();
            Multiplayer.main.UpdateShadowArrows();
        }
        
        switch (state)
        {
        case PlainState.Flying:
            
            if (!ClassicMode) // Fantasy
            {
                // in case the bullet is mark themselves not same color, or vertexcolor change without player control.
                for (int i=0;i< this.MyBullet.BulletSprs.Length; i++)
                {
                    this.MyBullet.BulletSprs[i].VertexColor = this.PlainSprite.VertexColor;
                }
                for (int i = 0 ;i < this.IceMaterials.Length; i++)
                {
                    this.IceMaterials[i].color = this._makeInvert(this.PlainSprite.VertexColor);
                }
            }
            if (OptionsWnd.main.Mode == ControlMode.Tilt)
            {
                // Tilt overwrites any stick or button values each frame. Other modes keep whatever
                // the C methods last set.
                this.sx = Mathf.Clamp(DeviceManager.main.getAcceleration().x, -MaxClamp.x, MaxClamp.x) * 1f / MaxClamp.x;
                this.sy = Mathf.Clamp(DeviceManager.main.getAcceleration().y, -MaxClamp.y, MaxClamp.y) * 1f / MaxClamp.y;
            }
            
            this.updateFrameWithHorizontalMove();
            
            // Motion uses a time step capped at 0.02 s, so a 0.05 s frame moves the craft as if
            // 0.02 s had passed. PlayTime and the fuel figures use the real deltaTime. Sideways
            // position is then clamped to plus or minus 440.
            this.MyTransform.localPosition += new Vector3(sx * PlainSpeed.x * Mathf.Min(Time.deltaTime, 0.02f), 0, 0);
            this.MyTransform.localPosition = new Vector3(Mathf.Clamp(MyTransform.localPosition.x, -440, 440), MyTransform.localPosition.y, MyTransform.localPosition.z);
            this.yTemp += (IdleSpeed + sy * PlainSpeed.y) * Mathf.Min(Time.deltaTime, 0.02f);
            this.FlyDistance += (IdleSpeed + sy * PlainSpeed.y) * Mathf.Min(Time.deltaTime, 0.02f);
            this.PlayTime += Time.deltaTime;
            this.FeulBurned += Time.deltaTime * MaxFeul / EndFeulTime;
            this.ParentMove.localPosition = new Vector3(this.ParentMove.localPosition.x, (int)yTemp, this.ParentMove.localPosition.z);
            // Engine pitch follows the forward input. With the defaults, (10 + 20 + 10 * sy) / 30
            // gives about 1.33 at full speed, 1 at rest and 0.67 when braking.
            SoundManager.main.SFXSound(5).pitch = (this.IdleSpeed + 2 * this.PlainSpeed.y + sy * this.PlainSpeed.y) / (this.IdleSpeed + 2 * this.PlainSpeed.y);
            // Only one bullet can be in flight. Firing also cancels refuelling, which
            // OnTriggerStay starts again on the next physics step if the craft is still in the
            // tank.
            if (firing && !this.MyBullet.isFired)
            {
                this.MyBullet.Fire();
                if (this.refeuling) {
                    this.refeuling = false;
                    SetSoundState(SoundState.Engine);
                }
            }
            
            if (refeuling)
            {
                this.feul += Time.deltaTime * MaxFeul / FillFeulTime;
                this.fuel_in_map += Time.deltaTime * MaxFeul / FillFeulTime;
                
                if (this.feul >= FeulAlarm)
                {
                    FeulAlarmSpr.animator.StopColoring();
                    FeulAlarmSpr.SetColor(Color.white);
                }
                // The switch to the OverFeuling sound happens only while sound 8 is playing, so it
                // runs once per fill and not every frame at full.
                if (this.feul >= MaxFeul) {
                    this.feul = MaxFeul;
                    
                    if (SoundManager.main.isPlayingSFX(8)){//overfeul
                        this.SetSoundState(SoundState.OverFeuling);
                    }
                }
            }
            else if (!ForceNoFeulDecrease && !refreshing)
            {
                this.feul -= Time.deltaTime * MaxFeul / EndFeulTime;
                // Running dry counts as a crash. Fuel is clamped to 0 first so the gauge marker
                // does not go past its left end.
                if (this.feul <= 0)
                {
                    this.feul = 0f;
                    this.Crash();
                }
                else if (this.feul <= FeulAlarm && !SoundManager.main.isPlayingSFX(6))
                {
                    FeulAlarmSpr.animator.VertexColorTo(Color.red, ActionSetting.ParamsAnimator(0.75f, -1, true));
                    SetSoundState(SoundState.FeulAlarm);
                }
            }
            this.updateFeulIndc();
            
            break;
        case PlainState.ReadyToFly:
        case PlainState.WaitForTap:
            // The first fire tap only takes off. firing is cleared so no shot leaves unless
            // FireBulletOnTakeOff is set.
            if (this.firing)
            {
                this.firing = false;
                this.TakeOff();
                if (this.FireBulletOnTakeOff)
                    this.MyBullet.Fire();
            }
            break;
            
        case PlainState.EndLiteVersion:
            // The craft coasts to a stop over three seconds, steered by tilt whatever the control
            // mode. Forward input is fixed at -0.5 while refuelling. With stop_flow at 0.5, all
            // movement runs at 0.25 speed. The check on frame 3 freezes everything once a crash
            // here has happened.
            if (stop_flow > 0 && PlainSprite.CurrentFrame != 3)
            {
                this.sx = Mathf.Clamp(DeviceManager.main.getAcceleration().x, -MaxClamp.x, MaxClamp.x) * 1f / MaxClamp.x;
                this.sy = refeuling ? -0.5f : Mathf.Clamp(DeviceManager.main.getAcceleration().y, -MaxClamp.y, MaxClamp.y) * 1f / MaxClamp.y;
                
                if (this.sx >= 0.15)
                {
                    if (PlainSprite.CurrentFrame != 1)
                    {
                        this.PlainSprite.CurrentFrame = 1;
                    }
                }
                else if (this.sx <= -0.15)
                {
                    if (PlainSprite.CurrentFrame != 2)
                    {
                        this.PlainSprite.CurrentFrame = 2;
                    }
                }
                else
                {
                    if (PlainSprite.CurrentFrame != 0)
                    {
                        this.PlainSprite.CurrentFrame = 0;
                    }
                }
                stop_flow -= Time.deltaTime * 1f/3f;
                stop_flow = Mathf.Max(stop_flow, 0);
                
                MyTransform.localPosition += new Vector3(sx * PlainSpeed.x * Time.deltaTime * stop_flow * stop_flow, 0, 0);
        
                this.yTemp += (IdleSpeed + sy * PlainSpeed.y) * Time.deltaTime * stop_flow * stop_flow;
                this.ParentMove.localPosition = new Vector3(this.ParentMove.localPosition.x, (int)yTemp, this.ParentMove.localPosition.z);
                SoundManager.main.SFXSound(5).pitch = (this.IdleSpeed + 2 * this.PlainSpeed.y + sy * this.PlainSpeed.y) / (this.IdleSpeed + 2 * this.PlainSpeed.y) * stop_flow * stop_flow;
                if (firing && !this.MyBullet.isFired)
                {
                    this.MyBullet.Fire();
                    if (this.refeuling) {
                        this.refeuling = false;
                        SetSoundState(SoundState.Engine);
                    }
                }
                for (int i = 0 ;i < this.IceMaterials.Length; i++)
                {
                    // Ice goes from mid grey to white as the craft slows: stop_flow 1 gives 0.5
                    // and stop_flow 0 gives 1.0.
                    this.IceMaterials[i].color = new Color ((1 - stop_flow) / 2 + 0.5f, (1 - stop_flow) / 2 + 0.5f, (1 - stop_flow) / 2 + 0.5f, 1);
                }
                
                // Runs once, on the frame stop_flow reaches 0, because the stop_flow > 0 guard
                // skips this whole block on later frames.
                if (stop_flow == 0f)
                {
                    AirFoxUIMenu.main.ETState = ExtraTrailState.WaitForRespond;
                    AirFoxUIMenu.main.SetBestScore(this.Score, MapManager.main.CurrentLevel, false);
                }
            }
            break;
        case PlainState.Destroyed:
            if (Time.time - destroytime >= WaitAfterCrash)
            {
                if (Life == -1)
                {
                    // Moving destroytime on starts EndGameScreen once, not on each frame of its 1 s wait.
                    this.destroytime = float.MaxValue;
                    this.StartCoroutine(EndGameScreen());
                }
                else
                {
                    this.RestartLevel();
                }
            }
            break;
        }
    }
    
    /// <summary>
    /// Waits one second, reads the level, then closes the game. With life at -1, CloseOrder saves
    /// zeroed progress. Single player gets the end text as five lines: score, level, ships, helis
    /// and jets.
    /// </summary>
    private IEnumerator EndGameScreen()
    {
        yield return new WaitForSeconds(1.0f);
        int level = MapManager.main.CurrentLevel;
        CloseOrder();
        if (Multiplayer.main.isMultiplayer)
        {
            UIMenu.main.OpenMenu("End Game Multi");
        }
        else
        {
            UIMenu.main.OpenMenu("End Game Single");
            UIMenu.main.EndResult = Score.ToString() + "\n" + level.ToString() + "\n" + DestroyedShips.ToString() +
                "\n" + DestroyedHelis.ToString() + "\n" + DestroyedJet.ToString();
        }
        if (ClassicMode) {
            Acheivements.main.CheckAchievement(AchievementCheck.CheckControlModes);
        }
    }
    
    /// <summary>
    /// Sets the field directly, so LifeMesh is not redrawn, but SaveCurrentGame still sees -1 and
    /// clears saved progress.
    /// </summary>
    public void EndGameFromTrailFreeze()
    {
        this.life = -1;
        this.SetSoundState(SoundState.Silent);
        this.StartCoroutine(EndGameScreen());
    }
    
    public void ResumeGameFromTrailFreeze()
    {
        XcodeBridge.main.ShowMessageBox(XcodeMessageType.OK, "Enjoy it !", string.Empty, null);
        for (int i = 0 ;i < this.IceMaterials.Length; i++)
        {
            this.IceMaterials[i].color = Color.gray;
        }
        // WaitForTap makes the next input take off again. stop_flow is already 0, so the
        // EndLiteVersion case would do nothing if it were reached again.
        state = PlainState.WaitForTap;
    }
    
    /// <summary>
    /// Acts only from Destroyed. It hides the sprite, clears the fuel alarm, restores full fuel and
    /// the start position, then hands the restart animation to the map manager while in
    /// WaitForRestart.
    /// </summary>
    private void RestartLevel()
    {
        if (state == PlainState.Destroyed)
        {
            this.PlainSprite.Visible = false;
            this.FeulAlarmSpr.animator.StopColoring();
            this.FeulAlarmSpr.SetColor(Color.white);
            
            this.resetFlyParams();
            state = PlainState.WaitForRestart;
            MapManager.main.RestartCurrentMapWithAnim();
        }
    }
    
    /// <summary>
    /// The sound follows the refuel state. When not refuelling it ends in Engine, which stops the
    /// alarm loop, but Update starts the alarm again on the next frame if fuel is at or below
    /// FeulAlarm.
    /// </summary>
    private void TakeOff()
    {
        this.state = PlainState.Flying;
        if (this.refeuling == false)
        {
            if (this.feul < FeulAlarm)
                this.SetSoundState(SoundState.FeulAlarm);
            this.SetSoundState(SoundState.Engine);
        }
        else
        {
            if (this.feul == MaxFeul)
                this.SetSoundState(SoundState.OverFeuling);
            else
                this.SetSoundState(SoundState.Refeuling);
        }
        
        // Picks up the scroll from wherever the parent now sits, since reset and restart
        // animations move ParentMove.
        this.yTemp = this.ParentMove.localPosition.y;

        if (!main.ClassicMode) {
            this.RndVertexColor(false);
        }
        if (Multiplayer.main.isMultiplayer){
            Multiplayer.main.SendEvent(MultiplayerEvent.PlainTakeOff, Multiplayer.main.MyID);
        }
    }
    
    /// <summary>
    /// Takes a life through the setter, never going below -1. In single player, or on the last life
    /// in multiplayer, the craft becomes Destroyed and the Update timer begins. With lives left in
    /// multiplayer it blinks instead: refreshing blocks crashes and fuel burn until the fade ends,
    /// then fuel is refilled and the engine sound comes back. From 0 lives a crash gives -1, which
    /// is game over once the wait ends.
    /// </summary>
    private void Crash()
    {
        if (!ForceNoCrash)
        {
            if (state == PlainState.Flying)
            {
                Life -= 1;
                if (Life < 0)
                    Life = -1;

                
                if (!Multiplayer.main.isMultiplayer || life < 0)
                {
                    this.state = PlainState.Destroyed;
                    this.destroytime =  Time.time;
                    this.PlainSprite.CurrentFrame = 3;
                    this.SetSoundState(SoundState.Silent);
                    this.PlayCrashSound();
                    if (Multiplayer.main.isMultiplayer)
                    {
                        Multiplayer.main.SendEvent(MultiplayerEvent.PlainCrash, Multiplayer.main.MyID);
                    }
                }
                else
                {
                    this.refreshing = true;
                    this.SetSoundState(SoundState.Silent);
                    this.PlayCrashSound();
                    this.PlainSprite.SetAlpha(1f);
                    this.PlainSprite.animator.FadeTo(0,
                        ActionSetting.ParamsAnimator(0.05f, 32, true, EaseMode.CubicOut, AnimatorEndAct.Nothing,
                    (Animator a, AnimatorEvent e) => 
                    {
                        if (e == AnimatorEvent.EndPlay)
                        {
                            this.feul = this.MaxFeul;
                            this.refreshing = false;
                            this.PlainSprite.SetAlpha(1f);
                            this.SetSoundState(SoundState.Engine);
                        }
                    }));
                    Multiplayer.main.SendEvent(MultiplayerEvent.PlainFlashCrash, Multiplayer.main.MyID);
                }
                
            }
            else if (state == PlainState.EndLiteVersion)
            {
                // The frame check keeps repeated trigger contacts from ending the game more than
                // once.
                if (PlainSprite.CurrentFrame != 3)
                {
                    this.SetSoundState(SoundState.Silent);
                    this.PlainSprite.CurrentFrame = 3;
                    this.EndGameFromTrailFreeze();
                    this.PlayCrashSound();
                }
            }
        }
    }
    
    /// <summary>
    /// Score is set before extrascore is cleared because the setter changes extrascore.
    /// </summary>
    private void ResetPlayerParams()
    {
        this.Score = 0;
        this.extrascore = 0;
        this.Life = this.StartLife;
        this._DestroyedHelis = this._DestroyedFeul = this._DestroyedJet = this._DestroyedShips = 0;
        this.FeulBurned = this.PlayTime = this.FlyDistance = 0;
    }
    
    /// <summary>
    /// Puts the parent so the craft sits relative to the map's PivotDOWN. With the craft's local y
    /// at -150, p.y is the pivot's y plus 200. The x offset comes from
    /// getStartPositionXForCurrentMap, and its y part is 0 in both branches.
    /// </summary>
    private void ResetPlainPosition()
    {
        Vector3 p = MapManager.main.CurrentMap.PivotDOWN.position;
        p.y -= this.MyTransform.localPosition.y - 50;
        this.PlainSprite.Visible = true;
        this.MyTransform.localPosition = new Vector3 (this.getStartPositionXForCurrentMap().x,
            this.MyTransform.localPosition.y + this.getStartPositionXForCurrentMap().y, 
            this.MyTransform.localPosition.z);
        this.ParentMove.position = new Vector3 (0, p.y, -50f);
    }
    
    /// <summary>
    /// Does nothing unless the game manager reports the trail version. Otherwise it starts the
    /// three-second coast-down in EndLiteVersion.
    /// </summary>
    public void TrailCrash()
    {
        if (GameManager.main.isTrailVersion)
        {
            stop_flow = 1f;
            SetSoundState(SoundState.Engine);
            refeuling = false;
            state = PlainState.EndLiteVersion;
        }
    }
    
    public Vector2 getStartPositionXForCurrentMap()
    {
        if (!Multiplayer.main.isMultiplayer)
            return new Vector2 (0, 0);
        else
            return new Vector2 (35 - Multiplayer.main.MyID % 2 * 70, 0);
        
    }
    
    /// <summary>
    /// Same placement as ResetPlainPosition, but the parent starts RestartAnimHeight lower and
    /// slides up. The sprite stays hidden and input is ignored in WaitForRestart until the move
    /// ends, then the state becomes ReadyToFly.
    /// </summary>
    public void ResetPlainPositionWithAnim()
    {
        Vector3 p = MapManager.main.CurrentMap.PivotDOWN.position;
        p.y -= this.MyTransform.localPosition.y - 50;
        this.PlainSprite.Visible = false;
        this.ParentMove.position = new Vector3 (0, p.y - RestartAnimHeight, -50f);
        state = PlainState.WaitForRestart;
        this.MyTransform.localPosition = new Vector3 (this.getStartPositionXForCurrentMap().x,
            this.MyTransform.localPosition.y + this.getStartPositionXForCurrentMap().y, 
            this.MyTransform.localPosition.z);
        this.ParentAnimator.MoveTo(new Vector3 (0, p.y, -50f), 
            ActionSetting.ParamsGOAnimator(RestartAnimTime, 1, false, EaseMode.CubicIn, AnimatorEndAct.Nothing,
            (GOAnimator a, AnimatorEvent e) => 
            {
                if (e == AnimatorEvent.EndPlay)
                {
                    this.PlainSprite.Visible = true;
                    state = PlainState.ReadyToFly;
                }
            }));
        this.RndVertexColor(true);
    }
    
    
    /// <summary>
    /// Shows only the root for the current mode, and neither in tilt mode. Both roots are put on
    /// the left (negative x) when left-handed and on the right otherwise, opposite the fire half
    /// used in handleTouch.
    /// </summary>
    private void UpdateUIControlMode()
    {
        this.ControlMoveRoot.SetActiveRecursively(OptionsWnd.main.Mode == ControlMode.Arrow);
        this.ControlRetroRoot.SetActiveRecursively(OptionsWnd.main.Mode == ControlMode.Retro);
        
        Transform t;
        t = ControlMoveRoot.transform;
        int d = OptionsWnd.main.LeftHanded ? -1 : 1;
        t.localPosition = new Vector3(Mathf.Abs(t.localPosition.x) * d, t.localPosition.y, t.localPosition.z);
        t = ControlRetroRoot.transform;
        t.localPosition = new Vector3(Mathf.Abs(t.localPosition.x) * d, t.localPosition.y, t.localPosition.z);
    }
    
    /// <summary>
    /// Turns the component on and shows the game, resets run and flight values, and when continuing
    /// loads the saved level, score and life for the current mode. A missing key gives 0. It then
    /// builds the map, places the craft, sets its colour and after one second allows take-off.
    /// </summary>
    public void NewGameOrder(bool newgame)
    {
        this.enabled = true;
        this.MyBullet.enabled = true;
        this.PlainSprite.gameObject.SetActiveRecursively(true);
        this.GameUI.SetActiveRecursively(true);
        
        ResetPlayerParams();
        resetFlyParams();
        this.SetSoundState(SoundState.Silent);
        
        FeulAlarmSpr.animator.StopColoring();
        FeulAlarmSpr.SetColor(Color.white);

        this.UpdateUIControlMode();
        
        int level = 0;
        if (!newgame)
        {
            if (ClassicMode)
            {
                level = PlayerPrefs.GetInt(PPLevel, 0);
                // Goes through the setter, so the loaded score also counts towards the next extra
                // life.
                Score = PlayerPrefs.GetInt(PPScore, 0);
                Life = PlayerPrefs.GetInt(PPLife, 0);
            }
            else
            {
                level = PlayerPrefs.GetInt(PPFantesyLevel, 0);
                Score = PlayerPrefs.GetInt(PPFantesyScore, 0);
                Life = PlayerPrefs.GetInt(PPFantesyLife, 0);
            }
        }
        
        this.ScoreMesh.renderer.enabled = true;
        this.LifeMesh.renderer.enabled = true;

        MapBridge.main.AreaCode0.renderer.enabled = true;
        MapBridge.main.AreaCode1.renderer.enabled = true;
        
        MapManager.main.NewMapOrder(level);
        ResetPlainPosition();
        
        this.RndVertexColor(true);
        this.StartCoroutine(waitAndReadyToFly());
    }
    
    private IEnumerator waitAndReadyToFly()
    {
        yield return new WaitForSeconds(1.0f);
        this.state = PlainState.ReadyToFly;
    }
    
    /// <summary>
    /// The state check lets a second call do nothing. Progress is saved and the best score recorded
    /// before the map is closed.
    /// </summary>
    public void CloseOrder()
    {
        if (state != PlainState.Closed)
        {
            this.state = PlainState.Closed;
            
            SaveCurrentGame();
            for (int i = 0 ;i < this.IceMaterials.Length; i++)
            {
                this.IceMaterials[i].color = Color.gray;
            }
            
            AirFoxUIMenu.main.SetBestScore(Score, MapManager.main.CurrentLevel, true);
            
            this.ScoreMesh.renderer.enabled = false;
            this.LifeMesh.renderer.enabled = false;
    
            MapBridge.main.AreaCode0.renderer.enabled = false;
            MapBridge.main.AreaCode1.renderer.enabled = false;
            
            this.PlainSprite.gameObject.SetActiveRecursively(false);
            this.GameUI.SetActiveRecursively(false);
            
            MapManager.main.CloseOrder();
            
            SetSoundState(SoundState.Silent);
            for (int i = 0 ;i < this.IceMaterials.Length; i++)
            {
                this.IceMaterials[i].color = Color.gray;
            }
        }
    }
    
    /// <summary>
    /// Turning off the component stops Update and fuel burn. A paused crash is kept as
    /// PausedOnCrash so that ResumeGame can restart the crash wait.
    /// </summary>
    public void PauseGame()
    {
        this.enabled = false;
        this.MyBullet.enabled = false;
        
        this.ScoreMesh.renderer.enabled = false;
        this.LifeMesh.renderer.enabled = false;
        
        this.GameUI.SetActiveRecursively(false);
        
        MapBridge.main.AreaCode0.renderer.enabled = false;
        MapBridge.main.AreaCode1.renderer.enabled = false;
        
        this.SetSoundState(SoundState.Silent);
        
        if (state == PlainState.Destroyed)
            state = PlainState.PausedOnCrash;
        else
            state = PlainState.Paused;
    }
    
    public void SaveCurrentGame()
    {
        // A negative life means game over, so the saved score, life and level are set to zero and
        // a continue starts from level 0.
        if (life >= 0)
        {
            if (main.ClassicMode) {
                PlayerPrefs.SetInt(PPLife, Life);
                PlayerPrefs.SetInt(PPScore, Score);
                PlayerPrefs.SetInt(PPLevel, MapManager.main.CurrentLevel);
            }
            else {
                PlayerPrefs.SetInt(PPFantesyLife, Life);
                PlayerPrefs.SetInt(PPFantesyScore, Score);
                PlayerPrefs.SetInt(PPFantesyLevel, MapManager.main.CurrentLevel);
            }
        }
        else {
            if (main.ClassicMode) {
                PlayerPrefs.SetInt(PPLife, 0);
                PlayerPrefs.SetInt(PPScore, 0);
                PlayerPrefs.SetInt(PPLevel, 0);
            }
            else {
                PlayerPrefs.SetInt(PPFantesyLife, 0);
                PlayerPrefs.SetInt(PPFantesyScore, 0);
                PlayerPrefs.SetInt(PPFantesyLevel, 0);
            }
        }
    }
    
    public void ResumeGame()
    {
        this.enabled = true;
        this.MyBullet.enabled = true;
        this.ScoreMesh.renderer.enabled = true;
        this.LifeMesh.renderer.enabled = true;
        
        MapBridge.main.AreaCode0.renderer.enabled = true;
        MapBridge.main.AreaCode1.renderer.enabled = true; 
        
        this.GameUI.SetActiveRecursively(true);
        this.UpdateUIControlMode();
        this.UpdateScreenUI();
        
        // Any pause outside a crash resumes as WaitForTap, so the next input takes off. After a
        // crash the wait is measured again from the time of resuming.
        if (state == PlainState.Paused)
            state = PlainState.WaitForTap;
        else if (state == PlainState.PausedOnCrash)
        {
            destroytime = Time.time;
            state = PlainState.Destroyed;
        }
    }
    
    public void RestartGame()
    {
        this.CloseOrder();
        this.NewGameOrder(true);
    }
    
    /// <summary>
    /// Plays once the first of sounds 0 to 3 that is playing now, or else sound 4. If 2 and 3 are
    /// playing, 2 is played.
    /// </summary>
    public void PlayCrashSound()
    {
        for (int i = 0; i < 5; i++)
        {
            if (SoundManager.main.isPlayingSFX(i) || i == 4)
            {
                SoundManager.main.PlaySFXOneShot(i);
                break;
            }
        }
    }
    
}
