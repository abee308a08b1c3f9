/*
 * Runs a swipe-to-kick scoring match and the menus around it from one component whose own
 * transform is the moving viewpoint. Start loads saved state and shows the Play menu. Update
 * either orbits the menu view or turns touch swipes into Kick calls and places the ball shadows.
 * SetupGame switches between the menu scene (mode 0) and a match. In a match, SpawnBall and
 * SpawnBallOpp place each ball at the spot for that side's score, Kick and KickOpp launch them,
 * and DetectResult and DetectResultOpp score them and respawn, while Countdown, RunTimer and
 * GameOver bound the match. Opponent kicks come from SimKickOpp in single play, from SimMatch
 * replaying a recorded action string, or from peer messages (ReceiveKickOpp, OpponentScore,
 * SetFire, SetNames); ButtonWasPressed routes menu buttons to the Show* screens, purchases and
 * upgrades.
 */
using System.Collections;
using System.Collections.Generic;

using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Serialized MonoBehaviour whose transform is moved and aimed directly by Update, SpawnBall,
/// ResetCamera and CameraTrack, so it has to sit on the object that acts as the viewpoint.
/// </summary>
[System.Serializable]
public class Game : MonoBehaviour
{
	/// <summary>
	/// Shared handles to the Menus and Sports components on this same object. They are static so
	/// they can be reached without a Game reference, and they stay null until Start assigns them,
	/// so nothing that uses them may run earlier.
	/// </summary>
	[System.NonSerialized]
	public static Menus Menu;
	[System.NonSerialized]
	public static Sports Sport;
	
	//Gamecontrol
    public GameObject Ball;

    public GameObject BallOpp;
	
	public Transform Shadow;
	
	public Transform ShadowOpp;
 
    /// <summary>
    /// Fire effect for your side. Its active flag doubles as the "on fire" state that DetectResult
    /// checks before turning it on or off.
    /// </summary>
    public GameObject YourFire;

    /// <summary>
    /// Opponent fire effect. DetectResultOpp toggles it in single or sim play, and SetFire toggles
    /// it from peer messages.
    /// </summary>
    public GameObject OppFire;
	
	public GameObject FlareObject;
	
	public Material ShadowMat;
	
	public Material ShadowMatOpp;
	
	public Material BallMat;
	
	public Material BallOppMat;

    public Material YourTrailMat;
	
	public Material OppTrailMat;
	
	/// <summary>
	/// Indexed by ball Type in ChooseBall, so it needs an entry for every Type that can reach it,
	/// including Type 5.
	/// </summary>
	public Texture[] TrailTextures;
	
	public GameObject Popup;
	
	public GUITexture PopupExit;
	
	public GUITexture[] HUDResult;

    /// <summary>
    /// Menu drawers slid by ExecuteDrawers. Start reads the x position of element 0 as the open
    /// position and the x position of element 1 as the closed position.
    /// </summary>
    public GUITexture[] Drawers;

    public GUITexture DrawerTickerLeft;

    public GUITexture DrawerTickerRight;

    /// <summary>
    /// Closed and open x insets shared by every drawer, read once in Start. ExecuteDrawers clamps
    /// between them, so the closed value must be the smaller one.
    /// </summary>
    int DrawerClosed;

    int DrawerOpen;
    
    //Store
    public GUIText StorePrizeTimer;

    //Playoffs
    public GUIText PlayoffsRound;

    public GUIText PlayoffsPrizeAmount;

    //Achievements
    public GUIText AchievementsAllTrophies;

    public GUIText AchievementsAllProgress;

    public GUITexture AchievementsArrowLeft;

    public GUITexture AchievementsArrowRight;

    public GUIText[] AchievementsDescriptions;

    public GUIText[] AchievementsTitles;

    public GUITexture[] AchievementsCoins;

    public GUIText[] AchievmentsPayouts;

    public GUIText[] AchievementsProgresses;

    public GUITexture[] AchievementsTrophies;

    Texture2D[] Trophies;

    int AchievementsPage;
	
	//Equipment
    public GUIText EquipmentName;

    public GUIText[] EquipmentStatNames;

    public GUIText[] EquipmentStatValues;

    public GUIText[] EquipmentStatUpgradeValues;

    public GUITexture[] EquipmentUpgradeArrows;

    public GUITexture[] EquipmentFills;

    public GUITexture[] EquipmentUpgrades;

    public GUIText[] EquipmentUpgradeValues;

    public GUITexture[] EquipmentUpgradeOverlays;

    public GUITexture[] EquipmentUpgradeCoins;

    public GUIText[] EquipmentUpgradeCosts;

    public GUITexture[] EquipmentUpgradeDarks;

    public GUITexture[] EquipmentUpgradeFills;

    public GUITexture EquipmentUnlock;

    public GUITexture EquipmentUnlockCoin;

    public GUIText EquipmentUnlockCost;

    public GUITexture EquipmentUnlockDrawer;
	
	//GameOver
    public GUITexture GameOverVideoMenu;

    public GUIText GameOverVideoValue;

    /// <summary>
    /// Starting material color of GameOverVideoValue, captured in Start so that Update always lerps
    /// from the same base toward white and does not drift.
    /// </summary>
    Color GameOverVideoCurrencyColor;

    /// <summary>
    /// Phase in radians for the pulsing video offer. Update advances it by 4 per second.
    /// </summary>
    float GameOverVideoFlash;

    /// <summary>
    /// Coins a completed rewarded video pays. GameOver sets it before the Doubler is applied, so
    /// the video pays the undoubled total.
    /// </summary>
    int GameOverVideoCoins;
	
    public GUITexture SeasonROppImage;

    public GUIText SeasonRWeek;

    public GUIText SeasonRPrizeAmount;

    public GUIText SeasonROppRecord;

    public GUIText[] SeasonRStandingsDivisions;

    public GUIText[] SeasonRStandingsTeams;

    public GUIText[] SeasonRStandingsRecords;
	
	//Ticker
	public GUIText TickerCurrency;

    public GUIText TickerLevel;

    public GUITexture TickerLevelFill;

    public GUIText TickerFriends;
	
	public GUIText TickerPopularity;

    public GUIText PlayBoxBody;

    public GUIText ScoreFontLeft;

    public GUIText ScoreFontRight;

    public GUIText Store0Price;

    public GUIText Store1Price;

    public GUIText Store2Price;

    public GUIText Store3Price;

    public GUIText Store4Price;

    public GUIText StoreProPackPrice;

    public GUITexture StoreProPack;

    public GUITexture StoreDoubler;

    public GUIText NameFontLeft;

    public GUIText NameFontRight;

    /// <summary>
    /// Point at ScoreFontLeft or ScoreFontRight depending on the side you play, chosen in
    /// SetupGame. IncrementScore and OpponentScore write through them, so they must be set before
    /// any goal is scored.
    /// </summary>
    GUIText ScoreFontYou;

    GUIText ScoreFontOpp;

    /// <summary>
    /// Shows the countdown digits, GO, the seconds left, O.T. during a tie, or 00.
    /// </summary>
    public TextMesh ShotClock;

    public AudioSource KickSource;

    public AudioSource CrowdSource;

    public AudioSource MusicSource;
	
	public AudioClip[] FireworksSounds;
	
	public AudioClip[] KickSounds;
	
	public AudioClip CrowdCheer;
	
	public AudioClip CrowdBoo;

    public AudioClip FireLight;

    public AudioClip Swish;

    public AudioClip BeepLow;

    public AudioClip BeepHigh;

    /// <summary>
    /// Per-ball particle effects. ChooseBall turns on at most one of them, picked by ball Type, and
    /// SetupGame switches their simulation space.
    /// </summary>
    public GameObject[] BallParticlesYou;
	
	public GameObject[] BallParticlesOpp;
	
	public GameObject YourFlair;
	
	public GameObject OppFlair;

    public ParticleEmitter[] Fireworks;

    public ParticleAnimator[] FireworksAnimator;

    /// <summary>
    /// Three flair colors, indexed by FlairType - 1 in ApplyParticles.
    /// </summary>
    Color[] FlairColors;

    public TrailRenderer YourTrail;

    public TrailRenderer OppTrail;

    public Cloth Net = null;
	
	//Internal variables;
    bool Kicked;

    /// <summary>
    /// True from a touch's Began phase until no touch is down. Only while it is true do moves count
    /// toward a kick.
    /// </summary>
    bool MidSwipe;

    /// <summary>
    /// Where the current swipe started. The upward distance from this point decides whether a kick
    /// fires.
    /// </summary>
    Vector2 TouchStart;

    /// <summary>
    /// Touch position from the previous frame, so Kick can receive the last frame's vertical
    /// change.
    /// </summary>
    Vector2 LastTouchPosition;

    /// <summary>
    /// True while the opponent ball is in flight. If a new kick arrives then, KickOpp drops the old
    /// flight and respawns the ball.
    /// </summary>
    bool OpponentBallKicked;

    /// <summary>
    /// Gate between spawning and kicking the opponent ball. SpawnBallOpp opens it, and KickOpp
    /// waits for it and closes it, so queued kicks go out one per spawn.
    /// </summary>
    bool AcceptOppKick;

    /// <summary>
    /// Your kick spots as (x, z) pairs, filled in Start and indexed by your score, so each goal
    /// moves the next kick to the next spot. There are 26 spots, and a score of 26 ends the match.
    /// </summary>
    Vector2[] WorldPositions;

    Quaternion TargetRotation;

    /// <summary>
    /// Two independent phases for the menu orbit. They advance at different rates, so the path
    /// takes a long time to repeat.
    /// </summary>
    Vector2 CycleValue;

    /// <summary>
    /// Whether the menu ball is currently shown. SlideBall uses it to ignore requests for the state
    /// it is already in.
    /// </summary>
    bool BallIsIn;

    /// <summary>
    /// Set by a negative SetupGame mode. When true, SimKickOpp kicks the opponent ball instead of
    /// network messages.
    /// </summary>
    bool IsSingle;

    bool IsOTQuit;

    int YourScore;

    int OppScore;

    /// <summary>
    /// Seconds left in the match as computed by RunTimer. It goes negative once time is up.
    /// </summary>
    float TimeRemaining;

    /// <summary>
    /// Guards the halfway marker in RunTimer so it is written only once per match.
    /// </summary>
    bool IsHalfWay;

    /// <summary>
    /// Blocks swipes and the first simulated opponent kick until Countdown finishes. It is true
    /// from construction and is set true again by ResetVariables.
    /// </summary>
    bool HoldAction;

    string YourName;

    string OppName;

    /// <summary>
    /// Goals in a row for each side. A side's fourth straight goal lights its fire, and a miss
    /// resets its count.
    /// </summary>
    int ConsecutiveMakesYou;

    int ConsecutiveMakesOpp;

    /// <summary>
    /// Your goals and misses this match, used for the accuracy bonus in GameOver.
    /// </summary>
    int Makes;

    int Misses;

    /// <summary>
    /// Multiplier on the sideways part of your kick. SetEquipment derives it from the ball's stats,
    /// and 1 means no damping.
    /// </summary>
    float YourResistance;

    float OppResistance;

    /// <summary>
    /// Opponent skill used by SimKickOpp and SpawnBallOpp, 1 by default. Higher values mean smaller
    /// aim error and a shorter delay before kicking.
    /// </summary>
    float OppDifficulty;
	
	//In-App Extras
	public Texture2D ProPackTexture;
	
	public AudioClip CoinSound;
	
	/// <summary>
	/// Coin sound source added in Start. It is kept separate from KickSource so its volume can be
	/// set on its own.
	/// </summary>
	AudioSource CoinAudio;

    //Equipment Menu
    int EquipmentKind;

    /// <summary>
    /// Item index shown for each equipment kind. It starts from the saved current equipment, and
    /// the arrow buttons wrap it around the item list.
    /// </summary>
    int[] EquipmentVisible;

    /// <summary>
    /// Upgrade category waiting for a second tap to buy it, or -1 when none is highlighted.
    /// </summary>
    int EquipmentUpgradeHighlighted;

    //Misi 
    bool ResultIsIn;

    /// <summary>
    /// IsSeason and IsPlayoffs record which match type was picked from the Play menu. GameOver,
    /// SetupGame and the menu screens branch on them.
    /// </summary>
    bool IsSeason;

    bool IsPlayoffs;

    /// <summary>
    /// Opponent's popularity, read from their match prefix and subtracted from yours in the
    /// popularity bonus.
    /// </summary>
    int OpponentPopularity;

    /// <summary>
    /// Result of the last match. SetupGame uses it on return to the menu when deciding whether to
    /// show the rate prompt.
    /// </summary>
    bool WonLastGame;

    /// <summary>
    /// Index of the first division shown in the standings. It is always a multiple of
    /// SeasonVisibleDivisions.
    /// </summary>
    int SeasonStandingsPage;

    /// <summary>
    /// Divisions shown per standings page: 1 when a division has more than 4 teams, otherwise 2.
    /// </summary>
    int SeasonVisibleDivisions;
	
	//Others
	float LastFire;
	
	/// <summary>
	/// Set when GameOver offers the rewarded video, so that returning to the menu skips the return
	/// ad.
	/// </summary>
	bool OfferVideoGold;
	
	/// <summary>
	/// Defaults set before Start: full kick power, full opponent skill, no upgrade highlighted, and
	/// input held until a countdown releases it.
	/// </summary>
	public Game()
	{
        YourResistance = 1;
        OppResistance = 1;
        OppDifficulty = 1;
        EquipmentUpgradeHighlighted = -1;
        HoldAction = true;
	}
	
	public virtual void Start()
	{
		// Fetched first because nearly every later step in Start goes through Menu or Sport.
		Menu = (Menus)GetComponent(typeof(Menus));
		Sport = (Sports)GetComponent(typeof(Sports));
		
		// Quality levels below 3 turn the flare object off.
		if(Settings.Quality < 3)
			FlareObject.active = false;
		
		RenderSettings.ambientLight = new Color(0.25f, 0.25f, 0.25f, 1.0F);
		
		FlairColors = new Color[] {new Color(1f, 0.4f, 0), Color.white, Color.yellow};
		
        // Order matters: index i is where you kick from after i goals. The last entries run along
        // x = 0.4 with z falling from 10.1 to -8, moving ever farther from the goal near z 25.6.
        WorldPositions = new Vector2[] { new Vector2(0.4f, 16f), new Vector2(5, 20f), new Vector2(5, 24f), new Vector2(9f, 25f), new Vector2(8.8f, 19.9f), new Vector2(5.1f, 14.9f), new Vector2(0.4f, 13.5f), new Vector2(-4.43f, 14.58f), new Vector2(-8.25f, 19.3f), new Vector2(-8.9f, 24.2f), new Vector2(-13.5f, 26f), new Vector2(-13.5f, 20.1f), new Vector2(-11.5f, 15.7f), new Vector2(-6.3f, 11.8f), new Vector2(0.4f, 10.1f), new Vector2(0.4f, 8f), new Vector2(0.4f, 6f), new Vector2(0.4f, 4f), new Vector2(0.4f, 2f), new Vector2(0.4f, 0), new Vector2(0.4f, -2f), new Vector2(0.4f, -4f), new Vector2(0.4f, -5f), new Vector2(0.4f, -6f), new Vector2(0.4f, -7f), new Vector2(0.4f, -8f) };

        GameOverVideoCurrencyColor = GameOverVideoValue.material.color;
		
        // Assumes the scene starts with drawer 0 open and drawer 1 closed.
        DrawerOpen = (int)Drawers[0].pixelInset.x;
        DrawerClosed = (int)Drawers[1].pixelInset.x;
		
        PlayBoxBody.text = Menu.BreakText(Loc.L("ModesDescription"), 34);
		
        ShowPlay();
		
		CoinAudio = gameObject.AddComponent<AudioSource>();
		CoinAudio.clip = CoinSound;
		CoinAudio.volume = 0.4f;
		
        // Loads 18 trophy textures. ShowAchievements later picks one by each achievement's
        // TrophyImage index.
        Trophies = new Texture2D[18];
        for (int i = 0; i < Trophies.Length; i++)
            Trophies[i] = (Texture2D)Resources.Load("Achievements" + i + Settings.Suffix);

        // Restores each equipment kind from save and reapplies it. For kind 0 this also recomputes
        // YourResistance.
        EquipmentVisible = new int[Sport.Equipment.Length];
        for (int i = 0; i < Sport.Equipment.Length; i++)
        {
            EquipmentVisible[i] = Saver.GetInt("CurrentEquipment" + i);
            SetEquipment(i, EquipmentVisible[i]);
        }
		
        // Puts each team's image on its SeasonNTeamImage widget. ShowSeason later copies the
        // opponent's texture from that widget.
        for (int i = 0; i < Sport.teamNames.Length; i++)
		{
            Menu.Get("SeasonNTeamImage" + i).GetComponent<GUITexture>().texture = (Texture)Resources.Load("Season" + Sport.teamNames[i] + Settings.Suffix);
		}

        if (Sport.kSsnTeamsPerDiv > 4)
            SeasonVisibleDivisions = 1;
        else
            SeasonVisibleDivisions = 2;

        // Pages the standings to your own division before any standings are drawn.
        SeasonShowYourDivision();
		
        // When Settings.DeviceID equals the compared value and SetCustomDeviceStats is not yet
        // saved, this adds fixed amounts to the win counters, completes the win achievements, sets
        // experience just past level 80 and grants ProPack. The flag makes it run once per save.
        if (Settings.DeviceID == "DEVICE_ID_PLACEHOLDER" && !Saver.GetBoolean("SetCustomDeviceStats"))
        {
            int Score;

            Score = Saver.GetInt("gamesPlayed");
            Saver.Set("gamesPlayed", Score + 16000);
            Score = Saver.GetInt("totalWins");
            Saver.Set("totalWins", Score + 15000);

            Score = Saver.GetInt("TotalPlayoffWins");
            Saver.Set("TotalPlayoffWins", Score + 3000);

            Menu.Achievement("playoffWins1", 100);
            Menu.Achievement("playoffWins2", 100);
            Menu.Achievement("playoffWins3", 100);

            Score = Saver.GetInt("TotalSeasonWins");
            Saver.Set("TotalSeasonWins", Score + 92);

            Menu.Achievement("seasonWins1", 100);
            Menu.Achievement("seasonWins2", 100);
            Menu.Achievement("seasonWins3", 100);

            Menu.SetExperience(Menu.TotalExperienceAtLevel(80) + 1);

            Saver.Set("ProPack", true);

            Saver.Set("SetCustomDeviceStats", true);
        }
		
		// On first launch, pro builds record that ads are off. LaunchedBefore is saved at once,
		// and Sport.StockRs runs this one time.
		if(!Saver.GetBoolean("LaunchedBefore"))
		{			
			if(Settings.IsPro)
			{
				Saver.Set("DeterminedAdSetting", true);
				Saver.Set("AdsEnabled", false);
			}
			
			Saver.Set("LaunchedBefore", true);
			Saver.Save();
			
			Sport.StockRs();
		}
		else if(Settings.IsPro && !Saver.GetBoolean("DeterminedAdSetting"))
		{
			// A pro install that has launched before but never recorded an ad choice gets ads
			// turned on, once.
			Saver.Set("AdsEnabled", true);
		    Saver.Set("DeterminedAdSetting", true);
		}
		
		// Calls with a change of zero just refresh the currency and level tickers from saved
		// values. AddFriends refreshes the friends and popularity tickers.
		AddCurrency(0);
		AddXP(0);
		AddFriends(Saver.GetInt("friends"));
		
		//End of setting up Save data.
		StartCoroutine(Menu.LoadGame(0));
	}
	
	public virtual void Update()
	{
        if (Application.isEditor && Input.GetKeyDown("space")) //cheat code to reload the game
        {
			StartCoroutine(Menu.LoadGame(-1));
        }
		
		// Menu input is polled every frame, in both the menu and a match.
		Menu.CheckButtons();
		
        // Flash swings between 0.3 and 0.8 (|sin| × 0.5 + 0.3). It pulses the video offer every
        // frame, whether or not the offer is visible.
        GameOverVideoFlash += Time.deltaTime * 4f;

        float Flash = Mathf.Abs(Mathf.Sin(GameOverVideoFlash) * 0.5f) + 0.3f;

        GameOverVideoMenu.color = new Color(Flash, Flash, Flash, 0.5f);
        GameOverVideoValue.material.color = Color.Lerp(GameOverVideoCurrencyColor, Color.white, Flash * 0.5f);

        if (Menus.GameMode == 0) //live sky background cam
        {
		    // Orbit: x follows -7 sin + 1 and z follows 7 sin + 6 at height 12, always looking at
		    // (0, 0, 25). The x phase, at 0.12 rad/s, takes about 52 s per cycle.
		    CycleValue.x += 0.12f * Time.deltaTime;
			CycleValue.y += 0.08f * Time.deltaTime;
			
			transform.position = new Vector3(-Mathf.Sin(CycleValue.x)*7 + 1, 12f, Mathf.Sin(CycleValue.y)*7 + 6);		
			transform.LookAt(new Vector3(0, 0, 25));	
		}
		else
		{
			// Swipes count only after Countdown clears HoldAction. Lifting every finger ends the
			// swipe.
			if(Input.touchCount > 0 && !HoldAction)
			{
				for(int i = 0; i < Input.touchCount; i++)
				{
					Vector2 CurrentTouchPosition = Input.GetTouch(i).position;
					
					// Began resets both anchors, so each new touch starts a fresh swipe.
					if(Input.GetTouch(i).phase == TouchPhase.Began)
					{
						TouchStart = CurrentTouchPosition;
						LastTouchPosition = CurrentTouchPosition;
						MidSwipe = true;
					}
					else if(MidSwipe)
					{
                        // Thresholds are in points at 163 DPI. The swipe must rise 90 points (180
                        // pixels on a 326 DPI screen), and Kicked allows one kick per spawn. The x
                        // passed in is twice the sideways travel in points; the y is nine times
                        // the last frame's rise, but Kick replaces y with a distance-based value.
                        if (CurrentTouchPosition.y - TouchStart.y > 90 * (Settings.DPI / 163f) && !Kicked) //ball can be kicked
                            Kick(new Vector2((CurrentTouchPosition.x - TouchStart.x) / (Settings.DPI / 163f) * 2, (CurrentTouchPosition.y - LastTouchPosition.y) / (Settings.DPI / 163f) * 9));
                        
						LastTouchPosition = CurrentTouchPosition;
					}
				}
			}
			else
				MidSwipe = false;
			
			//Shadow Stuffs
			
			float ShadowSize = Ball.transform.position.y * 5f + 30f;
			// Shadow size grows 5 per unit of ball height from 30: height 2 gives 40, scaled 52 ×
			// 40 × 40. The x offset shifts with height, and y is pinned to the floor.
			Shadow.position = new Vector3(Ball.transform.position.x - 0.15f - (Ball.transform.position.y / 2) - 0.29f, -0.8577317f, Ball.transform.position.z + 0.1f);
			Shadow.localScale = new Vector3(ShadowSize * 1.3f, ShadowSize, ShadowSize);
			
            float ShadowOpacity;
			
			// Opacity fades by 0.25 per unit of height above 0.69. It is 0.7 at rest, 0.2 at
			// height 2.69, and below 0 above about 3.49.
			ShadowOpacity = 0.7f - ((Ball.transform.position.y - 0.69f) / 4f);
			
            // Color is a struct, so it is copied, edited and assigned back.
            Color ShadowColor = ShadowMat.color;

            ShadowColor.a = ShadowOpacity;
            ShadowMat.color = ShadowColor;
			
			// Same placement for the opponent ball and its shadow.
			ShadowSize = BallOpp.transform.position.y * 5f + 30f;
			ShadowOpp.position = new Vector3(BallOpp.transform.position.x - 0.15f - (BallOpp.transform.position.y / 2) - 0.29f, -0.8577317f, BallOpp.transform.position.z + 0.1f);
			ShadowOpp.localScale = new Vector3(ShadowSize * 1.3f, ShadowSize, ShadowSize);
			
			ShadowOpacity = 0.7f - ((BallOpp.transform.position.y / 2 - 0.69f) / 4f);
			
			Color ShadowOppColor = ShadowMatOpp.color;
			ShadowOppColor.a = ShadowOpacity;
			ShadowMatOpp.color = ShadowOppColor;
		}
	}
	/// <summary>
	/// Stops any ball tracking and turns the view toward the goal at z 25.613 from the current
	/// position. Atan2(-x, 25.613 - z) gives the heading, which is 0 from (0, 16); the pitch of 359
	/// degrees tilts the view one degree upward.
	/// </summary>
	public virtual void ResetCamera()
	{
		StopCoroutine("CameraTrack");
		transform.rotation = Quaternion.Euler(359, Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg, 0);
	}
	/// <summary>
	/// Runs until stopped by name. Each frame it slerps the view toward the target, with x clamped
	/// to ±35 and y to 0–100, moves forward in z at MoveSpeed, and pulls x toward 0.
	/// </summary>
	public virtual IEnumerator CameraTrack(Transform Target)
	{
		// Starting forward speed is the remaining z gap, capped at 7. From z 16 the gap is 9.6, so
		// the speed is 7.
		float MoveSpeed = Mathf.Clamp(25.6133f - Target.transform.position.z, 0, 7f);
		
		while(true)
		{
			TargetRotation = Quaternion.LookRotation(new Vector3(Mathf.Clamp(Target.transform.position.x, -35, 35), Mathf.Clamp(Target.transform.position.y, 0, 100), Target.transform.position.z) - transform.position);
	    	transform.rotation = Quaternion.Slerp(transform.rotation, TargetRotation, 1.5f * Time.deltaTime);
	    	
	    	// Once the target passes z 15, speed drops by 4 per second down to 0, so the view
	    	// stops following the ball.
	    	if(Target.transform.position.z > 15)
	    		MoveSpeed = Mathf.Clamp(MoveSpeed - 4 * Time.deltaTime, 0, 999);
	    	
	    	Vector3 TargetPosition = transform.position;
	    		
	    	TargetPosition.z += MoveSpeed * Time.deltaTime;
	    	
	    	transform.position = TargetPosition;
	    	
	    	// Both branches shrink |x| by speed × dt × 0.3 × |x| / 3, drifting the view toward the
	    	// center line faster the farther out it is.
	    	if(transform.position.x >= 0)
	    	{	
		    	Vector3 CurrentPosition = transform.position;
		    	
		    	CurrentPosition.x -= MoveSpeed * Time.deltaTime * .3f * Mathf.Abs(transform.position.x) / 3;
		    	
		    	transform.position = CurrentPosition;
	    	}
	    	else
	    	{
		    	Vector3 CurrentPosition = transform.position;
		    	
		    	CurrentPosition.x += MoveSpeed * Time.deltaTime * .3f * Mathf.Abs(transform.position.x) / 3;
		    	
		    	transform.position = CurrentPosition;
	    	}
			
			yield return null;
		}
	}
    public virtual void SpawnBall()
    {
        // Trail time 0 hides the trail while the ball is moved. Kick turns it back on.
        YourTrail.time = 0;

        // Score 0 uses the first spot, and any score past the last spot stays on the last spot.
        int Index = Mathf.Clamp(YourScore, 0, WorldPositions.Length - 1);

        transform.position = new Vector3(WorldPositions[Index].x, transform.position.y, WorldPositions[Index].y);

        // A negative RandomSeed mirrors your spot across x. SpawnBallOpp mirrors on a positive
        // seed, so the two players kick from opposite sides.
        if (Menus.RandomSeed < 0)
        {
            Vector3 FlippedPosition = transform.position;
            FlippedPosition.x = -FlippedPosition.x;
            transform.position = FlippedPosition;
        }

        // The ball sits 1.7 units from the viewpoint along the heading to the goal, at height 2.6.
        // From (0.4, 16) the heading is about -2.4 degrees, which puts the ball near (0.33, 2.6,
        // 17.7).
        float Rot = Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg;
        Vector3 BallSpawnLocation = new Vector3(transform.position.x + (1.7f * Mathf.Sin(Rot * Mathf.Deg2Rad)), 2.6f, transform.position.z + (1.7f * Mathf.Cos(Rot * Mathf.Deg2Rad)));

        // Re-arms swipe kicking for the new ball.
        Kicked = false;

        ResetCamera();

        Ball.transform.position = BallSpawnLocation;//dedicated spawn area
        Ball.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		
		// Velocities and the constant force are cleared and gravity is turned off, so the ball
		// hovers until it is kicked.
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
		((ConstantForce)Ball.GetComponent("ConstantForce")).force = new Vector3(0, 0, 0);
        Ball.GetComponent<Rigidbody>().useGravity = false;
    }
    public virtual IEnumerator SpawnBallOpp()
    {
        OppTrail.time = 0;

        // The default spot is placed relative to this transform. While OppScore is within the
        // spots array, it is replaced by the spot for the opponent's score.
        float Rot = Mathf.Atan2(-transform.position.x, -transform.position.z + 25.613f) * Mathf.Rad2Deg;
        Vector3 BallSpawnLocation = new Vector3(transform.position.x + (1.7f * Mathf.Sin(Rot * Mathf.Deg2Rad)), 2.6f, transform.position.z + (1.7f * Mathf.Cos(Rot * Mathf.Deg2Rad)));

        if (OppScore < WorldPositions.Length)
        {
            Rot = Mathf.Atan2(-WorldPositions[OppScore].x, -WorldPositions[OppScore].y + 25.613f) * Mathf.Rad2Deg;
            BallSpawnLocation = new Vector3(WorldPositions[OppScore].x + (1.7f * Mathf.Sin(Rot * Mathf.Deg2Rad)), 2.6f, WorldPositions[OppScore].y + (1.7f * Mathf.Cos(Rot * Mathf.Deg2Rad)));
        }

        if (Menus.RandomSeed > 0)
            BallSpawnLocation.x = -BallSpawnLocation.x;

        // Opens the gate so KickOpp may launch this ball.
        AcceptOppKick = true;

        OpponentBallKicked = false;
        BallOpp.transform.position = BallSpawnLocation; //dedicated spawn area
        BallOpp.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		
		BallOpp.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, 0);
		BallOpp.GetComponent<Rigidbody>().angularVelocity = new Vector3(0, 0, 0);
		((ConstantForce)BallOpp.GetComponent("ConstantForce")).force = new Vector3(0, 0, 0);
        BallOpp.GetComponent<Rigidbody>().useGravity = false;
		
        // Only single play kicks from here. Other modes wait for a kick from the peer or from
        // SimMatch.
        if (IsSingle)
        {
            while (HoldAction)
                yield return null;

            // Delay is Random(0.2, 0.5) × (1.2 - OppDifficulty): 0.04–0.1 s at difficulty 1, and
            // 0.2–0.5 s at difficulty 0.2.
            yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.5f) * (1.2f - OppDifficulty));

            SimKickOpp();
        }
    }
    public virtual void Kick(Vector2 Power)
    {
        // Blocks a second kick until the next SpawnBall.
        Kicked = true;
        YourTrail.time = 0.5f;

        KickSource.PlayOneShot(KickSounds[UnityEngine.Random.Range(0, KickSounds.Length)], 0.8f);

        Ball.GetComponent<Rigidbody>().useGravity = true;
		
        // Distance to the goal at (0, 25.6133) in the x-z plane scales the sideways power. Power.x
        // is multiplied by distance / 170 × YourResistance × 0.8, so at distance 17 the factor is
        // 0.08 × resistance.
        float PowerScaler = Vector2.Distance(new Vector2(Ball.transform.position.x, Ball.transform.position.z), new Vector2(0, 25.6133f));

        Power.x *= ((1 / 17f) * PowerScaler / 10) * YourResistance * 0.8f;

        // Match actions are joined by ",,". Each entry is the seconds since the previous kick and
        // the scaled x power, both passed through MultiplayerTrimValue with 2; SimMatch replays
        // these pairs.
        if (Menus.MatchAction != string.Empty)
            Menus.AppendMatchAction(",,");

        Menus.AppendMatchAction((Menu.MultiplayerTrimValue(Time.time - LastFire, 2) + "," + Menu.MultiplayerTrimValue(Power.x, 2)));

        LastFire = Time.time;

        // Forward power is the goal distance × 0.956 plus half the sideways power, so wider shots
        // get a little more push. The y value from the swipe is dropped here.
        Power.y = Vector2.Distance(new Vector2(0, 25.6133f), new Vector2(Ball.transform.position.x, Ball.transform.position.z)) * 0.956f + Mathf.Abs(Power.x) / 2;

        // The peer receives only the x value and rebuilds the forward power from its own ball
        // position in ReceiveKickOpp.
        Menus.GameCenterSend("Camera", "ReceiveKickOpp", Power.x.ToString(CultureInfo.InvariantCulture), true);

        // Rotates (x sideways, y forward) by the view's yaw into world x and z. At yaw 0 the
        // values are unchanged.
        Power = new Vector2(Mathf.Sin(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.y + Mathf.Cos(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.x, -Mathf.Sin(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.x + Mathf.Cos(transform.eulerAngles.y * Mathf.Deg2Rad) * Power.y);
		
		// Upward speed is fixed at 13.9, and the spin follows the launch direction.
		Ball.GetComponent<Rigidbody>().velocity = new Vector3(Power.x, 13.9f, Power.y);
        Ball.GetComponent<Rigidbody>().angularVelocity = new Vector3(-Power.y / 14, Power.x / 8);

        // Started by name so they can be stopped by name. ResetCamera stops CameraTrack this way.
        StartCoroutine("DetectResult");
        StartCoroutine("CameraTrack", Ball.transform);
    }
    /// <summary>
    /// Peer message handler. The string is the sender's sideways power in invariant culture;
    /// forward power and heading come from this side's opponent ball, and the result goes to
    /// KickOpp as an "x,y" string.
    /// </summary>
    public virtual void ReceiveKickOpp(string message)
    {
        Vector2 Power = new Vector2();

        // Heading in radians from the opponent ball toward the goal, used for the rotation below.
        float Rot = Mathf.Atan2(-BallOpp.transform.position.x, -BallOpp.transform.position.z + 25.613f);

        Power.x = float.Parse(message, CultureInfo.InvariantCulture);
        Power.y = Vector2.Distance(new Vector2(0, 25.6133f), new Vector2(BallOpp.transform.position.x, BallOpp.transform.position.z)) * 0.956f + Mathf.Abs(Power.x) / 2;

        Power = new Vector2(Mathf.Sin(Rot) * Power.y + Mathf.Cos(Rot) * Power.x, Mathf.Sin(Rot) * Power.x + Mathf.Cos(Rot) * Power.y);

        StartCoroutine("KickOpp", Power.x.ToString(CultureInfo.InvariantCulture) + "," + Power.y.ToString(CultureInfo.InvariantCulture));
    }
    public virtual IEnumerator KickOpp(string message)
    {
        // Waits until SpawnBallOpp has placed a ball.
        while (!AcceptOppKick)
            yield return null;

        OppTrail.time = 0.5f;

        AcceptOppKick = false;

        // Kick volume falls off with distance from the viewpoint. It is 0.7 at the viewpoint, 0.45
        // at 10 units, and 0 at 28 units.
        float Vol = 0.7f - Vector3.Distance(BallOpp.transform.position, transform.position) / 40;

        KickSource.PlayOneShot(KickSounds[UnityEngine.Random.Range(0, KickSounds.Length)], Vol);

        // If the previous opponent ball is still in flight, its result check is cancelled and a
        // new ball is spawned at once. A pause of 0.1–0.2 s follows before this kick.
        if (OpponentBallKicked)
        {
            StopCoroutine("DetectResultOpp");

            StartCoroutine(SpawnBallOpp());

            yield return new WaitForSeconds(UnityEngine.Random.Range(0.1f, 0.2f));
        }

        BallOpp.GetComponent<Rigidbody>().useGravity = true;
        OpponentBallKicked = true;

        // The message holds "x,y" world velocities written in invariant culture, so the decimal
        // point parses the same in every locale.
        string[] AllData = message.Split(new[] { ',' });

        Vector2 SwipeDirectionOpp = new Vector2(float.Parse(AllData[0], CultureInfo.InvariantCulture), float.Parse(AllData[1], CultureInfo.InvariantCulture));

        BallOpp.GetComponent<Rigidbody>().velocity = new Vector3(SwipeDirectionOpp.x, 13.9f, SwipeDirectionOpp.y);
        BallOpp.GetComponent<Rigidbody>().angularVelocity = new Vector3(-SwipeDirectionOpp.y / 14, SwipeDirectionOpp.x / 8);

        StartCoroutine("DetectResultOpp");
    }
    /// <summary>
    /// Single-player opponent kick, with aim error that widens as OppDifficulty falls. Sideways
    /// speed is uniform in ±(0.36 + 1 - OppDifficulty): ±0.36 at difficulty 1 and ±1.16 at 0.2. It
    /// is then scaled by distance / 10 and turned through the heading, the same way as in
    /// ReceiveKickOpp.
    /// </summary>
    public virtual void SimKickOpp()
    {
        float ErrorScale = 1f - OppDifficulty;

        float SwipeSpeed = UnityEngine.Random.Range(-0.36f - ErrorScale, 0.36f + ErrorScale);
        float PowerScaler = Vector2.Distance(new Vector2(BallOpp.transform.position.x, BallOpp.transform.position.z), new Vector2(0, 25.6133f));

        Vector2 Power = new Vector2(SwipeSpeed * PowerScaler / 10, 0);

        float Rot = Mathf.Atan2(-BallOpp.transform.position.x, -BallOpp.transform.position.z + 25.613f);

        Power.y = Vector2.Distance(new Vector2(0, 25.6133f), new Vector2(BallOpp.transform.position.x, BallOpp.transform.position.z)) * 0.956f + Mathf.Abs(SwipeSpeed) / 2;

        Power = new Vector2(Mathf.Sin(Rot) * Power.y + Mathf.Cos(Rot) * Power.x, Mathf.Sin(Rot) * Power.x + Mathf.Cos(Rot) * Power.y);

        // Routed through the same KickOpp gate as network kicks.
        StartCoroutine(KickOpp(Power.x.ToString(CultureInfo.InvariantCulture) + "," + Power.y.ToString(CultureInfo.InvariantCulture)));
    }
    public virtual IEnumerator DetectResult()
    {
        float Timer = 0;

        Vector3 StartingPosition = Ball.transform.position;

        bool IsResult = false;

        bool MadeIt = false;

        // Watches for up to 3 s while the ball is within 3 units of its start or still above
        // height 3.76. A ball that drops low away from its start ends the check early.
        while (Timer < 3f && !IsResult && (Vector3.Distance(Ball.transform.position, StartingPosition) < 3f || Ball.transform.position.y > 3.76f))
        {
            Timer += Time.deltaTime;

            // Goal box: height below 4.53, z between 25.2 and 26.2, and |x| under 0.38. IsResult
            // makes sure each kick counts once.
            if (Ball.transform.position.y < 4.53f)
                if (Ball.transform.position.z > 25.2f)
                    if (Ball.transform.position.z < 26.2f)
                        if (Mathf.Abs(Ball.transform.position.x) < 0.38f)
                            if (!IsResult)
            {
                MadeIt = true;

                TriggerFireworks();

                Makes++;
                ConsecutiveMakesYou++;

                // Fire lights on the fourth straight goal. Outside single play, the peer is told
                // through SetFire.
                if (ConsecutiveMakesYou > 3)
                    if (!YourFire.active)
                {
                    Fire(YourFire, true);

                    if (!IsSingle)
                        Menus.GameCenterSend("Camera", "SetFire", "1", true);
                }
                            
                IncrementScore(1);

                // Reaching 26 goals ends the match early, unless it has already ended.
                if (YourScore == WorldPositions.Length && !Menus.GameEnded)
                    StartCoroutine(GameOver());

                KickSource.PlayOneShot(Swish, 1);

                IsResult = true;
            }
			
            yield return null;
        }
		
        // Any outcome without a goal counts as a miss and ends the streak, putting out the fire if
        // it is lit.
        if (!MadeIt)
        {
            Misses++;

            if (ConsecutiveMakesYou > 3)
                if (YourFire.active)
            {
                Fire(YourFire, false);

                if (!IsSingle)
                    Menus.GameCenterSend("Camera", "SetFire", "0", true);
            }

            ConsecutiveMakesYou = 0;
        }

        // Short pause before the next ball. The respawn happens even if the match has just ended.
        yield return new WaitForSeconds(0.7f);

        SpawnBall();
    }
    public virtual IEnumerator DetectResultOpp()
    {
        float Timer = 0;

        Vector3 StartingPosition = BallOpp.transform.position;

        bool IsResult = false;

        bool MadeIt = false;

        while (Timer < 3f && !IsResult && (Vector3.Distance(BallOpp.transform.position, StartingPosition) < 3f || BallOpp.transform.position.y > 3.76f))
        {
            Timer += Time.deltaTime;

            if (BallOpp.transform.position.y < 4.53f)
                if (BallOpp.transform.position.z > 25.2f)
                    if (BallOpp.transform.position.z < 26.2f)
                        if (Mathf.Abs(BallOpp.transform.position.x) < 0.38f)
                            if (!IsResult)
            {
                            MadeIt = true;

                            // Opponent goals are counted here only in single or sim play. In live
                            // play the peer's IncrementScore sends OpponentScore instead, so only
                            // the swish plays.
                            if (IsSingle || Menus.IsSim)
                            {
                                OpponentScore("1");

                                if (OppScore == WorldPositions.Length && !Menus.GameEnded)
                                    StartCoroutine(GameOver());

                                ConsecutiveMakesOpp++;

                                if (ConsecutiveMakesOpp > 3)
                                    if (!OppFire.active)
                                    Fire(OppFire, true);
                            }
                            
                            KickSource.PlayOneShot(Swish, 1);

                            IsResult = true;
            }

            yield return null;
        }

        // The opponent's streak and fire are tracked only where this side counts the opponent's
        // goals.
        if (IsSingle || Menus.IsSim)
            if (!MadeIt)
            {
                if (ConsecutiveMakesOpp > 3)
                    if (OppFire.active)
                        Fire(OppFire, false);

                ConsecutiveMakesOpp = 0;
            }

        yield return new WaitForSeconds(0.7f);

        // No new opponent ball once the match is over.
        if (!Menus.GameEnded)
            StartCoroutine(SpawnBallOpp());
    }
    /// <summary>
    /// Mode 0 builds the menu scene, and any other mode starts a match. A negative mode means
    /// single play against SimKickOpp; IsSingle is taken from the sign before Mode is made
    /// positive.
    /// </summary>
    public virtual void SetupGame(int Mode)
    {
        // The menu fades music in and the crowd out over 0.8 s. A match swaps them over 0.33 s.
        if (Mode == 0)
        {
            MusicSource.Stop();
            MusicSource.Play();
					
            Menu.FadeAudio(CrowdSource, 0, 0.8f);
            Menu.FadeAudio(MusicSource, 0.9f, 0.8f);
        }
        else
        {
            Menu.FadeAudio(MusicSource, 0f, 0.33f);
            Menu.FadeAudio(CrowdSource, 1f, 0.33f);
        }

        Menu.RestartMenus();

        ResetVariables();

        SeasonShowYourDivision();

        // Menu balls ride along with the viewpoint, so their particles simulate in local space. In
        // a match they use world space, so trails stay behind the moving ball.
        for (int i = 0; i < BallParticlesYou.Length; i++)
		    if(Mode == 0)
            {
                ((ParticleEmitter)BallParticlesYou[i].GetComponent("ParticleEmitter")).useWorldSpace = false;
                ((ParticleEmitter)BallParticlesOpp[i].GetComponent("ParticleEmitter")).useWorldSpace = false;
            }
            else
            {
                ((ParticleEmitter)BallParticlesYou[i].GetComponent("ParticleEmitter")).useWorldSpace = true;
                ((ParticleEmitter)BallParticlesOpp[i].GetComponent("ParticleEmitter")).useWorldSpace = true;
            }

        // The sign of Mode is read before Mathf.Abs below discards it.
        if (Mode < 0)
            IsSingle = true;
        else
            IsSingle = false;

        Mode = Mathf.Abs(Mode);

        // Your saved ball choice for kind 0 sets the ball's material, particles and trail.
        ChooseBall(true, Saver.GetInt("CurrentEquipment0"));

        if (Mode == 0)
        {
            //Main Menu Scene
            if (Menus.FirstOpen)
            {
                // The first ad runs once, on the first menu opening of the run.
                Menus.FirstOpen = false;
                Menu.FirstAd();
            }

            // On the first menu visit ever, the flag is saved before anything else so the tutorial
            // shows only once. A welcome popup follows, and MenuTutorial waits for that popup to
            // close.
            if (!Saver.GetBoolean("ViewedMenuTutorial"))
            {
                Saver.Set("ViewedMenuTutorial", true);
                Saver.Save();

                Menu.Popup(Loc.L("T1_Welcome"), Loc.L("T1_Start") + " " + Loc.L("T1_50Gold") + "! " + Loc.L("T1_Claim"));

                StartCoroutine("MenuTutorial");
            }
            else
            {
                if (IsSeason)
                    ShowSeason();
                else if (IsPlayoffs)
                    ShowPlayoffs();
                else
                    ShowPlay();
            }

            // Only after returning from a match: a win, with wins at least equal to losses and at
            // least 2 wins, triggers a one-time rate prompt. Otherwise the return ad plays, unless
            // a video offer was just made.
            if (Menus.LastMode != 0)
                if (!Saver.GetBoolean("HasShared") && WonLastGame && Saver.GetInt("totalWins") >= Saver.GetInt("totalLosses") && Saver.GetInt("totalWins") >= 2)
            {
                    Saver.Set("HasShared", true);

                    Menu.RateApp();
                }
                else if (!OfferVideoGold)
            {
                Menu.MenuReturnAd();
            }

            Shadow.GetComponent<Renderer>().enabled = false;
            ShadowOpp.GetComponent<Renderer>().enabled = false;

		    ShotClock.text = "00";

            // The body is made non-kinematic to zero its velocity, then kinematic again, so it
            // stays fixed to the viewpoint as a display piece.
            Ball.GetComponent<Rigidbody>().isKinematic = false;
            Ball.GetComponent<Rigidbody>().velocity = Vector3.zero;
            Ball.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            Ball.GetComponent<Rigidbody>().isKinematic = true;

            Ball.transform.parent = transform;
            Ball.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            Ball.transform.localPosition = new Vector3(0.4f, 2.8f, 1.3f);

            Ball.GetComponent<Rigidbody>().useGravity = false;

            // The opponent ball is parked 1000 units below the scene during the menu.
            Vector3 Position = BallOpp.transform.position;
            Position.y = -1000;
            BallOpp.transform.position = Position;
			
			((ParticleEmitter)YourFlair.GetComponent("ParticleEmitter")).useWorldSpace = false;
			((ParticleEmitter)OppFlair.GetComponent("ParticleEmitter")).useWorldSpace = false;
        }
        else
        {
            //In-Game Scene
            Menu.Hid("Main");
            Menu.Hid("Ticker");

            // Unparenting hands the ball back to physics for the match.
            Ball.transform.parent = null;
            Ball.GetComponent<Rigidbody>().isKinematic = false;
			
			((ParticleEmitter)YourFlair.GetComponent("ParticleEmitter")).useWorldSpace = true;
			((ParticleEmitter)OppFlair.GetComponent("ParticleEmitter")).useWorldSpace = true;
			
			// Menus.GenerateRandom is called only for a negative GameMode, before RandomSeed is
			// read below.
			if(Menus.GameMode < 0)
                Menus.GenerateRandom();

            // Matches started from the IsSeason screen name both sides after teams.
            if (IsSeason)
                SetNames(Sport.teamNames[Sport.Ssn_YourTeam()] + "," + Sport.teamNames[Sport.Ssn_CurOpponent()]);

            // Side assignment follows the sign of RandomSeed, matching the mirrored spawn spots. A
            // negative seed puts you on the left labels.
            if (Menus.RandomSeed < 0)
            {
                ScoreFontYou = ScoreFontLeft;
                ScoreFontOpp = ScoreFontRight;

                NameFontLeft.text = YourName;
                NameFontRight.text = OppName;
            }
            else
            {
		        ScoreFontYou = ScoreFontRight;
                ScoreFontOpp = ScoreFontLeft;
				
                NameFontLeft.text = OppName;
                NameFontRight.text = YourName;
			}

            ShotClock.text = "45";
            Menu.Sho("Score");
            
            ScoreFontYou.text = "0";
            ScoreFontOpp.text = "0";
			
			// Starting viewpoint for the match. SpawnBall then moves it to the first kick spot.
			transform.position = new Vector3(0, 3f, 16);
			
			Menu.Achievement("playAMatch", 100);
            
            Shadow.GetComponent<Renderer>().enabled = true;
            ShadowOpp.GetComponent<Renderer>().enabled = true;
            
			// Both balls are placed before Countdown starts. HoldAction stays true until Countdown
			// ends.
			SpawnBall();
			StartCoroutine(SpawnBallOpp());
			StartCoroutine("Countdown");
		}
	}
    /// <summary>
    /// Steps the first-run tutorial through three buttons: TickerGetMore, StorePrize, then
    /// MainPlay. For each one it sets TutorialAllow, flashes the button, and waits while
    /// Menus.TutorialState still equals that step's index (0, 1, 2).
    /// </summary>
    public virtual IEnumerator MenuTutorial()
    {
        while (Popup.activeInHierarchy)
            yield return null;

        //...Now We can begin the tutorial.
        Menus.IsTutorial = true;

        Menus.TutorialAllow = "TickerGetMore";
        StartCoroutine("TutorialFlash", Menu.Get("TickerGetMore").GetComponent<GUITexture>());

        while (Menus.TutorialState == 0)
            yield return null;

        StopCoroutine("TutorialFlash");
        // Stopping the flash leaves whatever color it last set, so the normal gray is put back.
        Menu.Get("TickerGetMore").GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        Menus.TutorialAllow = "StorePrize";
        StartCoroutine("TutorialFlash", Menu.Get("StorePrize").GetComponent<GUITexture>());

        while (Menus.TutorialState == 1)
            yield return null;

        StopCoroutine("TutorialFlash");
        Menu.Get("StorePrize").GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        Menus.TutorialAllow = "MainPlay";
        StartCoroutine("TutorialFlash", Menu.Get("MainPlay").GetComponent<GUITexture>());

        while (Menus.TutorialState == 2)
            yield return null;

        StopCoroutine("TutorialFlash");
        Menu.Get("MainPlay").GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        Menus.IsTutorial = false;

        ShowPlay();
    }
    /// <summary>
    /// Toggles the target between bright and dim every 0.25 s until it is stopped by name.
    /// </summary>
    public virtual IEnumerator TutorialFlash(GUITexture Target)
    {
        float Counter = 0;
        bool FlashOn = false;

        while (true)
        {
            Counter += Time.deltaTime;

            if (Counter > 0.25f)
            {
                Counter = 0;

                FlashOn = !FlashOn;

                if (FlashOn == true)
                    Target.color = new Color(1, 1, 1, 0.8f);
                else
                    Target.color = new Color(0.3f, 0.3f, 0.3f, 0.5f);
            }

            yield return null;
        }
    }
    /// <summary>
    /// Shows 03, 02, 01 one second apart, each with a low beep, then releases input. GO then
    /// flashes three times over 1.2 s before the 45 s timer starts and, in sim play, the replayed
    /// opponent starts too.
    /// </summary>
    public virtual IEnumerator Countdown()
    {
        int i = 0;

        while (i < 3)
        {
			ShotClock.text = "0" + (3 - i);
			
			KickSource.PlayOneShot(BeepLow, 1);

			yield return new WaitForSeconds(1);
            
			i++;
		}

        // Input opens at the high beep, before GO finishes flashing.
        HoldAction = false;

        // The pause button is offered only in IsSeason matches.
        if (IsSeason)
            Menu.Sho("Pause");

		KickSource.PlayOneShot(BeepHigh, 1);
		KickSource.PlayOneShot(CrowdCheer, 1);
		
		ShotClock.text = "GO";
		yield return new WaitForSeconds(0.2f);
		
		ShotClock.text = "";
		yield return new WaitForSeconds(0.2f);
		
		ShotClock.text = "GO";
		yield return new WaitForSeconds(0.2f);
		
		ShotClock.text = "";
		yield return new WaitForSeconds(0.2f);
		
		ShotClock.text = "GO";
		yield return new WaitForSeconds(0.2f);
		
		ShotClock.text = "";
		yield return new WaitForSeconds(0.2f);
		
		StartCoroutine("RunTimer", 45);

        if (Menus.IsSim)
			StartCoroutine("SimMatch");
	}
	public virtual IEnumerator RunTimer(float Duration)
    {
        float StartTime = Time.time;

        LastFire = Time.time;
		
        while(true)
        {
			// Remaining time is computed from Time.time, so frame rate does not change it.
			TimeRemaining = Duration + StartTime - Time.time;
			
			// Whole seconds shown on the clock. With at most 45 s left, the modulo never changes
			// the value.
			int seconds = (int)(TimeRemaining % 60);
			int fraction = (int)(TimeRemaining * 100 % 100);
			
			// Below 20 s, a one-time marker is written to PlayerPrefs.
			if(TimeRemaining < 20 && !IsHalfWay)
			{
				IsHalfWay = true;
				PlayerPrefs.SetString("HalfWayDone", "1");
			}
			
			// At time-up, a tie shows O.T. and waits until one score changes, so the next goal
			// wins. GameOver then runs and the timer ends.
			if(TimeRemaining < 0)
			{
				if(YourScore == OppScore)
				{
					ShotClock.text = "O.T.";
					
					while(YourScore == OppScore)
						yield return null;
				}
				
				StartCoroutine(GameOver());
                ShotClock.text = "00";
                TimeRemaining = 0;

                yield break;
            }

			// Pads to two digits, so 9 s shows as 09.
			if(seconds < 10)
				ShotClock.text = "0" + seconds;
			else
				ShotClock.text = seconds.ToString();

            yield return null;
        }
    }
    /// <summary>
    /// Writes a PlayerPrefs marker 1.5 s after it is started.
    /// </summary>
    public virtual IEnumerator TryOT()
    {
        yield return new WaitForSeconds(1.5f);
		
        PlayerPrefs.SetString("TryOvertime", "1");
    }
    /// <summary>
    /// Turns the rest of the match into single play against a weak simulated opponent with skill
    /// 0.2–0.5, and respawns its ball so that SimKickOpp takes over.
    /// </summary>
    public virtual void QuitOT(string message)
    {
        IsSingle = true;
        IsOTQuit = true;

        OppDifficulty = UnityEngine.Random.Range(0.2f, 0.5f);

        StartCoroutine(SpawnBallOpp());
    }
    /// <summary>
    /// Applies ball Type's texture, particle effect and trail to either your ball or the
    /// opponent's. On iPhone non-pro builds, Types 2, 3 and 4 show items 3, 4 and 5, and Type 5
    /// shows ProPackTexture; elsewhere Type indexes Sport.Equipment[0].Items directly.
    /// </summary>
    public virtual void ChooseBall(bool IsYou, int Type)
    {
        if (!IsYou)
        {
            // Opponent Type 6 takes the pro texture and is then handled as Type 5 for particles
            // and trail.
            if (Type == 6)
            {
                BallOppMat.mainTexture = ProPackTexture;
                Type = 5;
            }
            else if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Type == 2)
                    BallOppMat.mainTexture = Sport.Equipment[0].Items[3].Texture;
                else if (Type == 3)
                    BallOppMat.mainTexture = Sport.Equipment[0].Items[4].Texture;
                else if (Type == 4)
                    BallOppMat.mainTexture = Sport.Equipment[0].Items[5].Texture;
                else if (Type == 5)
                    BallOppMat.mainTexture = ProPackTexture;
                else
                    BallOppMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;
            }
            else
                BallOppMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;

            // All particle effects go off before at most one is turned back on.
            for (int i = 0; i < BallParticlesOpp.Length; i++)
                if (BallParticlesOpp[i].active)
                    BallParticlesOpp[i].active = false;

            // On the remapped path, particles 0, 1 and 2 serve Types 2, 3 and 5. Otherwise any
            // Type above 2 uses particle Type - 3, so Type 4 uses particle 1.
            if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Type == 2)
                    BallParticlesOpp[0].active = true;
                else if (Type == 3)
                    BallParticlesOpp[1].active = true;
                else if (Type == 5)
                    BallParticlesOpp[2].active = true;

            }
            else if (Type > 2)
                BallParticlesOpp[Type - 3].active = true;
			
			OppTrailMat.mainTexture = TrailTextures[Type];
        }
        else
        {
            if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Type == 2)
                    BallMat.mainTexture = Sport.Equipment[0].Items[3].Texture;
                else if (Type == 3)
                    BallMat.mainTexture = Sport.Equipment[0].Items[4].Texture;
                else if (Type == 4)
                    BallMat.mainTexture = Sport.Equipment[0].Items[5].Texture;
                else if (Type == 5)
                    BallMat.mainTexture = ProPackTexture;
                else
                    BallMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;
            }
            else
                BallMat.mainTexture = Sport.Equipment[0].Items[Type].Texture;

            for (int i = 0; i < BallParticlesYou.Length; i++)
                if (BallParticlesYou[i].active)
                    BallParticlesYou[i].active = false;

            // For your own ball, the remapped path also maps Type 4 to particle 2 and Type 5 to
            // particle 3.
            if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if (Type == 2)
                    BallParticlesYou[0].active = true;
                else if (Type == 3)
                    BallParticlesYou[1].active = true;
                else if (Type == 4)
                    BallParticlesYou[2].active = true;
                else if (Type == 5)
                    BallParticlesYou[3].active = true;

            }
            else if (Type > 2)
                BallParticlesYou[Type - 3].active = true;

            // Owning ProPack sets Type 5's texture to ProPackTexture on every platform.
            if (Saver.GetBoolean("ProPack") && Type == 5)
                BallMat.mainTexture = ProPackTexture;
			
			YourTrailMat.mainTexture = TrailTextures[Type];
        }
    }
    /// <summary>
    /// "1" slides the menu ball in and "0" slides it out. A request for the current state is
    /// ignored, and any running slide is stopped first so only one coroutine moves the ball.
    /// </summary>
    public virtual void SlideBall(string message)
    {
        if ((BallIsIn && message == "1") || (!BallIsIn && message == "0"))
            return;

        StopCoroutine("BallSlideIn");
        StopCoroutine("BallSlideOut");

        if (message == "0")
            StartCoroutine("BallSlideOut");
        else
            StartCoroutine("BallSlideIn");
    }
    public virtual IEnumerator BallSlideIn()
    {
        BallIsIn = true;

        float CurrentX = 0.8f;

        // Lerps the height from 0.8 toward -0.01 at a rate of 3 per second. Aiming just below 0
        // lets the loop end instead of approaching 0 forever.
        while (CurrentX > 0)
        {
            CurrentX = Mathf.Lerp(CurrentX, -0.01f, Time.deltaTime * 3f);

            Ball.transform.localPosition = new Vector3(Ball.transform.localPosition.x, CurrentX, Ball.transform.localPosition.z);
            Ball.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentX) * 700 - 85, 0f, 0f);

            yield return null;
        }

        // After that, the ball spins at 60 degrees per second until SlideBall stops it.
        while (true)
        {
            Ball.transform.Rotate(new Vector3(0, 0, Time.deltaTime * 60));
            yield return null;
        }
    }
    public virtual IEnumerator BallSlideOut()
    {
        BallIsIn = false;

        float CurrentX = Ball.transform.localPosition.y;

        // Only slides out when the ball is shown (height under 0.5). It lerps toward -2 and stops
        // once the height is below -0.8.
        if (CurrentX < 0.5f)
        {
            while (CurrentX > -0.8f)
            {
                CurrentX = Mathf.Lerp(CurrentX, -2f, Time.deltaTime * 2f);

                Ball.transform.localPosition = new Vector3(Ball.transform.localPosition.x, CurrentX, Ball.transform.localPosition.z);
                Ball.transform.localEulerAngles = new Vector3(Mathf.Sin(CurrentX) * 800 - 45, 0f, 0f);

                yield return null;
            }

   		    CurrentX = 0.8f;
        }
    }
    /// <summary>
    /// Adds to your score, updates your label, and sends the points to the peer's OpponentScore.
    /// </summary>
    public virtual void IncrementScore(int Points)
    {
        YourScore += Points;
        ScoreFontYou.text = YourScore.ToString();

        Menus.GameCenterSend("Camera", "OpponentScore", Points.ToString(), true);
    }
    /// <summary>
    /// Peer message carrying the points as an integer string.
    /// </summary>
    public virtual void OpponentScore(string message)
    {
        OppScore += int.Parse(message);
        ScoreFontOpp.text = OppScore.ToString();
    }
    public virtual void TriggerFireworks()
    {
        KickSource.PlayOneShot(FireworksSounds[UnityEngine.Random.Range(0, FireworksSounds.Length)], 1f);
        KickSource.PlayOneShot(CrowdCheer, 1f);

        for (int i = 0; i < Fireworks.Length; i++)
        {
            Vector3 FireworkPosition = Fireworks[i].transform.position;

            // Burst height is 54–64 for the first emitter and 44–57 for the others, since integer
            // Random.Range excludes its upper bound.
            if (i == 0)
                FireworkPosition.y = UnityEngine.Random.Range(54, 65);
            else
                FireworkPosition.y = UnityEngine.Random.Range(44, 58);

            Fireworks[i].transform.position = FireworkPosition;

            // Each color key gets a random RGB and keeps its alpha. The array is assigned back so
            // the animator picks up the change.
            Color[] NewColors = FireworksAnimator[i].colorAnimation;

            for (int j = 0; j < NewColors.Length; j++)
            {
                NewColors[j].r = UnityEngine.Random.Range(0f, 1f);
                NewColors[j].g = UnityEngine.Random.Range(0f, 1f);
                NewColors[j].b = UnityEngine.Random.Range(0f, 1f);
            }

            FireworksAnimator[i].colorAnimation = NewColors;
            Fireworks[i].Emit();
        }
    }
    /// <summary>
    /// Sum of both saved popularity values, clamped to 0–100; 70 + 45 gives 100.
    /// </summary>
    public virtual int PopularityiOS()
    {
        return Mathf.Clamp(Saver.GetInt("Popularity_iOS") + Saver.GetInt("Popularity"), 0, 100);
    }
    /// <summary>
    /// Ends the match: shows the result screen; updates stats, achievements and season or playoff
    /// progress; and grants XP and coins. It then keeps running to listen for share buttons.
    /// </summary>
    public virtual IEnumerator GameOver()
    {
        Menu.Hid("ALL");
        Menu.Hid("Main");
        Menu.Hid("Ticker");

        Menu.Sho("GameOver");

        // GameEnded stops DetectResult and DetectResultOpp from starting another GameOver, and
        // stops further opponent respawns.
        Menus.GameEnded = true;
        OfferVideoGold = false;
        StartCoroutine(Menu.ReportYourSimData());

        Menu.Get("GameOverRematch").GetComponent<GUITexture>().color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        Menu.Get("GameOverRematchText").GetComponent<GUIText>().material.color = Menu.Get("GameOverQuitText").GetComponent<GUIText>().material.color;

        Menu.Get("GameOverNames").GetComponent<GUIText>().text = OppName + "\n" + YourName;
        Menu.Get("GameOverScores").GetComponent<GUIText>().text = OppScore.ToString() + "\n" + YourScore.ToString();

        // IsSeason and IsPlayoffs games offer only Continue. Exhibition games offer Rematch and
        // Quit and begin the rematch process.
        if (IsSeason || IsPlayoffs)
        {
            Menu.Hid("GameOverRematch");
            Menu.Hid("GameOverQuit");

            Menu.Sho("GameOverContinue");

            if (YourScore > OppScore) //visitor wins
                Menu.Get("GameOverSpeech").GetComponent<GUIText>().text = Loc.L("S_Congrats");
            else
                Menu.Get("GameOverSpeech").GetComponent<GUIText>().text = Loc.L("Good Game");
        }
        else
        {
            Menu.Sho("GameOverRematch");
            Menu.Sho("GameOverQuit");

            Menu.Hid("GameOverContinue");

            Menu.Get("GameOverSpeech").GetComponent<GUIText>().text = "...";

            StartCoroutine(Menu.RematchProcessBegan());
        }

        StopCoroutine("SimMatch");
        StopCoroutine("RunTimer");

        Menus.Score("gamesPlayed");

        int VictoryBonus = 0;
		int CoinsVictory = 0;
		
        // The week is read before Ssn_GameFinished advances it. The popups below use it to tell
        // missing the playoffs apart from elimination.
        int PreviousSeasonWeek = Sport.Ssn_CurWeek();

        GameOverVideoMenu.gameObject.SetActive(false);
		
		// Only a strictly higher score counts as a win, so everything else takes the defeat path.
		if (YourScore > OppScore)
		{
            //Victory Prices 
            Menu.Sho("GameOverVictory");
            Menu.Hid("GameOverDefeat");
			
			WonLastGame = true;
			
			VictoryBonus = 100;
			
			if (!Settings.IsPro)
				CoinsVictory = 5;
			else
                CoinsVictory = 15;
			
			Saver.Set("CoinsWinStreak", Saver.GetInt("CoinsWinStreak") + 1);
            Menus.HighScore("highestScore", YourScore);
			
			Menus.Score("totalWins");
			
			int Wins = Saver.GetInt("totalWins");
			
            // Achievement values are percentages: 5 wins gives 50 on wins1 and 10 on wins2.
            Menu.Achievement("wins1", (Wins * 1f / 10) * 100);
            Menu.Achievement("wins2", (Wins * 1f / 50) * 100);
            Menu.Achievement("wins3", (Wins * 1f / 400) * 100);

            if (!Menus.IsSim && Menus.IsFriendMatch)
                 {
                     Menus.Score("friendWins");
			
			         int FriendWins = Saver.GetInt("friendWins");

                     Menu.Achievement("beatFriend1", (FriendWins * 1f / 1) * 100);
                     Menu.Achievement("beatFriend2", (FriendWins * 1f / 10) * 100);
                     Menu.Achievement("beatFriend3", (FriendWins * 1f / 50) * 100);
                 }

             if (!IsSeason && !IsPlayoffs)
                 if (Menus.IsRematch)
                 {
                     Saver.Set("RematchWins", Saver.GetInt("RematchWins") + 1);
			
			         int RematchWins = Saver.GetInt("RematchWins");

                     Menu.Achievement("rematchWins1", (RematchWins * 1f / 2) * 100);
                     Menu.Achievement("rematchWins2", (RematchWins * 1f / 10) * 100);
                     Menu.Achievement("rematchWins3", (RematchWins * 1f / 50) * 100);
                 }

            if (IsSeason)
            {
                int SeasonWins = Saver.GetInt("TotalSeasonWins") + 1;

                Saver.Set("TotalSeasonWins", SeasonWins);

                Menu.Achievement("seasonWins1", (SeasonWins * 1f / 10) * 100);
                Menu.Achievement("seasonWins2", (SeasonWins * 1f / 50) * 100);
                Menu.Achievement("seasonWins3", (SeasonWins * 1f / 400) * 100);

                Sport.Ssn_GameFinished(true);

                // After Ssn_GameFinished, a week one past the regular weeks plus the playoff
                // rounds means the title was won. The prize doubles with the Doubler.
                if (Sport.Ssn_CurWeek() == (Sport.kSsnWeeksReg + Sport.kSsnPlfRounds + 1)) //win season
                {
                    Menus.Score("seasonChampionships");

                    Menu.Achievement("seasonChamp", 100);

                    if (Saver.GetBoolean("Doubler"))
                        AddCurrency(Sport.kSsnPrize * 2);
                    else
                        AddCurrency(Sport.kSsnPrize);

                    Menu.Popup(Loc.L("S_Congrats"), Loc.L("S_WonSeason"));
                }
                else if (!Sport.Ssn_InProgress())
                {
                    // When the run is over without a title: ending at the last regular week means
                    // the playoffs were missed, and ending later means elimination.
                    if (PreviousSeasonWeek == Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));
                    else if (PreviousSeasonWeek > Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));
                }
            }
            else if (IsPlayoffs)
            {
                int PlayoffWins = Saver.GetInt("TotalPlayoffWins") + 1;

                Saver.Set("TotalPlayoffWins", PlayoffWins);

                Menu.Achievement("playoffWins1", (PlayoffWins * 1f / 10) * 100);
                Menu.Achievement("playoffWins2", (PlayoffWins * 1f / 50) * 100);
                Menu.Achievement("playoffWins3", (PlayoffWins * 1f / 400) * 100);             

                // Plf_Win decides whether this win takes the whole tournament.
                if (Sport.Plf_Win()) //win tournament
                {
                    Menus.Score("playoffChampionships");

                    Menu.Achievement("playoffChamp", 100);

                    if (Saver.GetBoolean("Doubler"))
                        AddCurrency(Sport.kPlfPrize * 2);
                    else
                        AddCurrency(Sport.kPlfPrize);

                    Menu.Popup(Loc.L("S_Congrats"), Loc.L("S_WonSeason"));
                }
            }
		}
		else
		{
            //Defeat Prices
            Menu.Sho("GameOverDefeat");
            Menu.Hid("GameOverVictory");
			
			Saver.Set("totalLosses", Saver.GetInt("totalLosses") + 1);
			
			WonLastGame = false;
			
			// A loss resets the win streak before the coin bonus below reads it, so defeats earn
			// no streak coins.
			Saver.Set("CoinsWinStreak", 0);

            if (IsSeason)
            {
                Sport.Ssn_GameFinished(false);

                if (!Sport.Ssn_InProgress())
                {
                    if (PreviousSeasonWeek == Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));
                    else if (PreviousSeasonWeek > Sport.kSsnWeeksReg)
                        Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));
                }
            }
            else if (IsPlayoffs)
            {
                Sport.Plf_Reset();
                Menu.Popup(Loc.L("S_Sorry"), Loc.L("P_Eliminated"));
            }
		}
		
		//Accuracy Bonus
		
		int AccuracyBonus;
		
		// Accuracy as a whole percent: 12 goals and 4 misses give 75. No shots at all give 0.
		if ((Makes + Misses) > 0)
			AccuracyBonus = (int)((Makes * 1f / (Makes + Misses)) * 100);
		else
			AccuracyBonus = 0;
		
		//Coins Player Bonus
		int CoinsWinStreak = Mathf.Clamp(Saver.GetInt("CoinsWinStreak") * 2, 0, 10);
		
		//Popularity Bonus
		
        int PopularityBonus;

        // Popularity bonus is twice your lead over the opponent, clamped to 0–200, so 70 against
        // 40 gives 60; IsSeason games give none. The streak bonus just above is twice the saved
        // streak, capped at 10.
        if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            PopularityBonus = Mathf.Clamp(((PopularityiOS() - OpponentPopularity) * 2), 0, 200);
        else
            PopularityBonus = Mathf.Clamp(((Saver.GetInt("Popularity") - OpponentPopularity) * 2), 0, 200);

        if (IsSeason)
            PopularityBonus = 0;

		// XP is granted before the level text and bar are drawn, so they show the new totals.
		AddXP(VictoryBonus + AccuracyBonus + PopularityBonus);
		
		StartCoroutine("GameOverXPBar");
		
		//Text Sets
		
		Menu.Get("GameOverLevel").GetComponent<GUIText>().text = Menu.Level().ToString();

        Menu.Get("GameOverStatValues").GetComponent<GUIText>().text = VictoryBonus + "\n" + AccuracyBonus + "\n" + PopularityBonus + "\n";

        if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            Menu.Get("GameOverStatExplanation").GetComponent<GUIText>().text = Loc.L("YOU") + ": " + PopularityiOS() + "% - " + Loc.L("OPP") + ": " + OpponentPopularity + "%";
        else
            Menu.Get("GameOverStatExplanation").GetComponent<GUIText>().text = Loc.L("YOU") + ": " + Saver.GetInt("Popularity") + "% - " + Loc.L("OPP") + ": " + OpponentPopularity + "%";
        
        if(IsSeason)
            Menu.Get("GameOverStatExplanation").GetComponent<GUIText>().text = Loc.L("PopularityEx");
		
        int BonusCoins;

        // Non-pro bonus is goals / 26 × 5, rounded, so 20 goals give round(3.85) = 4. Pro builds
        // always get 10.
        if (!Settings.IsPro)
            BonusCoins = (int)Mathf.Round(YourScore * 1f / 26 * 5);
        else
            BonusCoins = 10;

        // The video offer appears only after a win, and it is worth the coin total before the
        // Doubler.
        if (YourScore > OppScore && Menu.OfferVideo())
        {
            GameOverVideoMenu.gameObject.SetActive(true);

            GameOverVideoCoins = CoinsVictory + CoinsWinStreak + BonusCoins;
            GameOverVideoValue.text = "+" + GameOverVideoCoins;

            OfferVideoGold = true;
        }

        // The Doubler doubles each shown coin amount before they are counted into the currency.
        if (Saver.GetBoolean("Doubler"))
        {
            CoinsVictory *= 2;
            CoinsWinStreak *= 2;
            BonusCoins *= 2;
        }

        Menu.Get("GameOverCoinValues").GetComponent<GUIText>().text = CoinsVictory + "\n" + CoinsWinStreak + "\n" + BonusCoins + "\n";

        StartCoroutine("GameOverCoinCount", CoinsVictory + CoinsWinStreak + BonusCoins);
		
		//Wait for the share menu
        bool HasShared = false;

		// Keeps running after the screen is set up, checking each frame for a share button.
		// HasShared limits this to one share and one 100 XP reward.
		while(true)
		{
			//Have You Shared Listener
			
			if(!HasShared)
				if(Menus.SelectedButton == "GameOverShareTwitter" || Menus.SelectedButton == "GameOverShareFacebook")
				{
					HasShared = true;
					
					Menu.Hid("GameOverShare");
					
					if(Menus.SelectedButton == "GameOverShareFacebook")
						Menu.ShareFacebook("http://evbebex.com/" + App.EvbebexURL + "/");
					else if(Menus.SelectedButton == "GameOverShareTwitter")
                        Menu.ShareTwitter("I beat " + WWW.EscapeURL(OppName) + " in " + App.Name + " for iOS and Android! " + Loc.L("FriendLast") + " http://evbebex.com/" + App.EvbebexURL + "/");
					
					// Restarts the XP bar so it animates toward the new progress.
					AddXP(100);
					
					StopCoroutine("GameOverXPBar");
					StartCoroutine("GameOverXPBar");
					
					Menu.Get("GameOverLevel").GetComponent<GUIText>().text = Menu.Level().ToString();
				}
			
			yield return null;
		}
	}
    /// <summary>
    /// Adds the coins at once, then counts the label up from the old balance, one coin per 0.1 s
    /// after a 0.5 s pause. For example, 15 coins take 2 s in all.
    /// </summary>
    public virtual IEnumerator GameOverCoinCount(int CoinsEarned)
    {
        //Count Up Score

        int PreviousCoins = Saver.GetInt("Currency");

        // The old balance is read on the line above, before AddCurrency, so the count starts from
        // it.
        GUIText CoinText = Menu.Get("GameOverCoinFinal").GetComponent<GUIText>();
		AddCurrency(CoinsEarned);

        CoinAudio.volume = 0.7f;
		
		CoinText.text = PreviousCoins.ToString();
        yield return new WaitForSeconds(0.5f);
		
		CoinAudio.Play();
        
		for(int i = 0; i < CoinsEarned; i++)
		{
            yield return new WaitForSeconds(0.1f);
			
			CoinText.text = (PreviousCoins + i + 1).ToString();
		}
	}
    /// <summary>
    /// Sets the result screen's level bar to Menu.Progress() × 89.5 scaled points. The loop grows
    /// it at DPI / 2.5 points per second for as long as it is short of that width.
    /// </summary>
    public virtual IEnumerator GameOverXPBar()
    {
        //GameOverLevelFill
        GUITexture GameOverFill = Menu.Get("GameOverLevelFill").GetComponent<GUITexture>();

        Rect FillInset = GameOverFill.pixelInset;
        FillInset.width = Menu.Progress() * 89.5f * Settings.Scale;
        GameOverFill.pixelInset = FillInset;

        while (GameOverFill.pixelInset.width < Menu.Progress() * 89.5f * Settings.Scale)
        {
            FillInset = GameOverFill.pixelInset;
            FillInset.width = Mathf.Clamp(GameOverFill.pixelInset.width + Time.deltaTime * Settings.DPI / 2.5f, 0, Menu.Progress() * 89.5f * Settings.Scale);
            GameOverFill.pixelInset = FillInset;
            yield return null;
        }
    }
    /// <summary>
    /// Video callback. A completed video adds the offered coins; either way, the count-up stops and
    /// the label shows the saved balance.
    /// </summary>
    public virtual void FinishedRewardedVideo(bool DidComplete)
    {
        if (DidComplete)
            AddCurrency(GameOverVideoCoins);

        StopCoroutine("GameOverCoinCount");
        Menu.Get("GameOverCoinFinal").GetComponent<GUIText>().text = Saver.GetInt("Currency").ToString();
    }

    /// <summary>
    /// Takes "yours,theirs" split on the comma. A message without a comma throws on the second
    /// index.
    /// </summary>
    public virtual void SetNames(string message)
    {
        string[] AllData = message.Split(new[] { ',' });

        YourName = AllData[0];
        OppName = AllData[1];
    }
    /// <summary>
    /// Peer message: "1" lights the opponent's fire with its sound, and anything else puts it out.
    /// </summary>
    public virtual void SetFire(string message)
    {
        if (message == "1")
        {
            OppFire.active = true;
            KickSource.PlayOneShot(FireLight, 0.8f);
        }
        else
            OppFire.active = false;
    }
    /// <summary>
    /// Your fire's sound plays louder (0.9) than the opponent's (0.6). Turning a fire off plays
    /// nothing.
    /// </summary>
    public virtual void Fire(GameObject WhichFire, bool EnableIt)
    {
        WhichFire.active = EnableIt;

        if (EnableIt)
            if (WhichFire == YourFire)
            KickSource.PlayOneShot(FireLight, 0.9f);
        else
            KickSource.PlayOneShot(FireLight, 0.6f);
    }
    /// <summary>
    /// FlairType 1–3 picks a flair color. The five color keys keep that color while their alpha
    /// steps down 1, 1, 0.7, 0.4, 0.1 across the particle's life.
    /// </summary>
    public virtual void ApplyParticles(GameObject YourOrOpp, int FlairType)
    {
        Color[] Colors = new Color[5];
        Colors[0] = FlairColors[FlairType - 1];
        Colors[1] = Colors[0];
        Colors[2] = Colors[0];
        Colors[3] = Colors[0];
        Colors[4] = Colors[0];
        Colors[2].a = 0.7f;
        Colors[3].a = 0.4f;
        Colors[4].a = 0.1f;

        ((ParticleAnimator)YourOrOpp.GetComponent("ParticleAnimator")).colorAnimation = Colors;
    }
    /// <summary>
    /// Returns per-match state to its starting values: scores, streaks, fires, trails, kick flags
    /// and counters. HoldAction is set so input waits for Countdown.
    /// </summary>
    public virtual void ResetVariables()
    {
        //Variables

        ConsecutiveMakesYou = 0;
        ConsecutiveMakesOpp = 0;

        YourFire.active = false;
        OppFire.active = false;

        YourTrail.time = 0;
        OppTrail.time = 0;

        IsHalfWay = false;

        Kicked = false;

        OpponentBallKicked = false;

        BallIsIn = false;

        YourScore = 0;
        OppScore = 0;

        IsHalfWay = false;

        HoldAction = true;

        ConsecutiveMakesYou = 0;
        ConsecutiveMakesOpp = 0;

        AcceptOppKick = false;

        Makes = 0;
        Misses = 0;
    }
    /// <summary>
    /// Builds "ball,,,resistance,,,popularity" for the opponent. A last item equipped with ProPack
    /// is sent as one past the last index.
    /// </summary>
    public virtual void MatchPrefixGenerate()
    {
        int[] MatchPastEquipment = new int[Sport.Equipment.Length];

        for (int i = 0; i < Sport.Equipment.Length; i++)
        {
            MatchPastEquipment[i] = Saver.GetInt("CurrentEquipment" + i);

            if (MatchPastEquipment[i] == Sport.Equipment[i].Items.Length - 1 && Saver.GetBoolean("ProPack"))
                MatchPastEquipment[i] += 1;
        }

        if (Settings.IsPro != true && Application.platform == RuntimePlatform.IPhonePlayer)
            Menus.MatchPrefix = MatchPastEquipment[0] + ",,," + YourResistance.ToString(CultureInfo.InvariantCulture) + ",,," + PopularityiOS();
        else
            Menus.MatchPrefix = MatchPastEquipment[0] + ",,," + YourResistance.ToString(CultureInfo.InvariantCulture) + ",,," + Saver.GetInt("Popularity");
    }
    /// <summary>
    /// Reads the three parts in the order MatchPrefixGenerate writes them. They are applied only
    /// while GameMode is 0.
    /// </summary>
    public virtual void MatchPrefixOpponent(Array OpponentPrefix)
    {
        if (Menus.GameMode == 0)
        {
            ChooseBall(false, int.Parse((string)OpponentPrefix[0]));

            OppResistance = float.Parse((string)OpponentPrefix[1], CultureInfo.InvariantCulture);

            OpponentPopularity = int.Parse((string)OpponentPrefix[2]);

            SetNames(Menus.PlayerName + "," + Menus.OpponentName);
        }
    }
    /// <summary>
    /// Replays the opponent's recorded MatchActionOpp, whose entries split on ",," read "delay,x
    /// power"; entry 0 is skipped. The first kick waits 0–0.3 s with 85% chance, otherwise up to 3
    /// s, and later kicks wait their recorded delay and the KickOpp gate. After one pass, it loops
    /// over the entries from index 1 indefinitely.
    /// </summary>
    public virtual IEnumerator SimMatch()
    {
        string[] OppMatchParams = Regex.Split(Menus.MatchActionOpp, ",,");

        string[] KickData;

        for (int i = 1; i < OppMatchParams.Length - 1; i++)
        {
            KickData = OppMatchParams[i].Split(new[] { ',' });

            if (i != 1)
                yield return new WaitForSeconds(float.Parse(KickData[0], CultureInfo.InvariantCulture));
            else if (UnityEngine.Random.Range(0f, 1f) <= 0.85f)
                yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 0.3f));
            else
                yield return new WaitForSeconds(UnityEngine.Random.Range(0f, 3f));

            while (!AcceptOppKick)
                yield return null;

            ReceiveKickOpp(KickData[1]);
        }

        while (true)
        {
            for (int i = 1; i < OppMatchParams.Length; i++)
            {
                KickData = OppMatchParams[i].Split(new[] { ',' });

                yield return new WaitForSeconds(float.Parse(KickData[0], CultureInfo.InvariantCulture));

                while (!AcceptOppKick)
                    yield return null;

                ReceiveKickOpp(KickData[1]);
            }

            yield return null;
        }
    }
    /// <summary>
    /// Fills the match loading text with "found/searched" counts that grow at random paces. Found
    /// rises by one every 0–2 s, and searched grows at a rate re-rolled between 0 and 100 per
    /// second; it never ends on its own, so callers stop it by name.
    /// </summary>
    public virtual IEnumerator FakeFindMatch()
    {
        float Counter = 0;

        float Wait = UnityEngine.Random.Range(4f, 10);

        bool Bailed = false;

        float WaitTime = 0;

        float PauseTime = 0;

        float IncreaseSpeed = UnityEngine.Random.Range(0f, 100f);

        float GamesFound = 0;

        int MatchesFound = 0;

        float InitialPause = UnityEngine.Random.Range(0.1f, 1f);

        int MatchesToFind = UnityEngine.Random.Range(2, 30);

        Menu.LoadingMatchTextSet("0/0");

        float MatchDelay = UnityEngine.Random.Range(InitialPause, 1.5f);

        float ChangeSpeedDelay = UnityEngine.Random.Range(InitialPause, 1f);

        while (true)
        {
            Counter += Time.deltaTime;
            PauseTime += Time.deltaTime;

            if (Counter > InitialPause)
            {
                if (Counter > MatchDelay)
                {
                    MatchesFound += 1;

                    MatchDelay = Counter + UnityEngine.Random.Range(0f, 2f);
                }

                if (Counter > ChangeSpeedDelay)
                {
                    ChangeSpeedDelay = Counter + UnityEngine.Random.Range(0f, 0.5f);

                    IncreaseSpeed = UnityEngine.Random.Range(0f, 100f);
                }

                GamesFound += IncreaseSpeed * Time.deltaTime;
            }

            Menu.LoadingMatchTextSet(MatchesFound + "/" + Mathf.Round(GamesFound));

            yield return null;
        }
    }
    /// <summary>
    /// In playoffs, the found opponent is recorded and the bracket is shown for 1 s before the
    /// match loads.
    /// </summary>
    public virtual IEnumerator BeginGame(int Mode)
    {
        if (IsPlayoffs)
        {
            Sport.Plf_FoundPerson(Menus.OpponentName);

            ShowPlayoffs();

            yield return new WaitForSeconds(1);
        }

        StartCoroutine(Menu.LoadGame(Mode));
    }
    /// <summary>
    /// Builds a comma-separated list of labels and saved totals into Menus.FlurryStats.
    /// </summary>
    public virtual void FlurryStatsGenerate()
    {
        Menus.FlurryStats = "Currency," + Saver.GetInt("Currency") + ",Wins," + Saver.GetInt("totalWins") + ",Losses," + Saver.GetInt("totalLosses") + ",Practices," + Saver.GetInt("totalPractices");
    }
    /// <summary>
    /// Store callback keyed by product id. Coin packs add 400, 1200, 6000 or 20000; doubler and
    /// propack set their saved flag, hide the price and dim the button, and both spellings of
    /// propack are accepted.
    /// </summary>
    public virtual void CompletePurchase(string message)
    {
        if (message == "coins1")
            AddCurrency(400);
        else if (message == "coins2")
            AddCurrency(1200);
        else if (message == "coins3")
            AddCurrency(6000);
        else if (message == "coins4")
            AddCurrency(20000);
        else if (message == "doubler")
        {
            Saver.Set("Doubler", true);

            Store4Price.enabled = false;

            Color NewColor = StoreDoubler.color;

            NewColor.a = 0.2f;

            StoreDoubler.color = NewColor;

            Saver.Save();
        }
        else if (message == "propack" || message == "proPack")
        {
            Saver.Set("ProPack", true);
            StoreProPackPrice.enabled = false;

            Color NewColor = StoreProPack.color;

            NewColor.a = 0.2f;

            StoreProPack.color = NewColor;

            Saver.Save();
        }
    }
    /// <summary>
    /// The first prize pays 50. Later prizes pay 20–29, since integer Random.Range excludes its
    /// upper bound.
    /// </summary>
    public virtual void PrizeClaimed(bool FirstPrize)
    {
        if (FirstPrize)
            AddCurrency(50);
        else
            AddCurrency(UnityEngine.Random.Range(20, 30));

        CoinAudio.Play();
    }
    /// <summary>
    /// Adds to the saved balance (a negative change spends), refreshes the ticker, and saves at
    /// once.
    /// </summary>
    public virtual void AddCurrency(int Change)
    {
        int Value = Saver.GetInt("Currency");

        Value += Change;

        Saver.Set("Currency", Value);
        TickerCurrency.text = Value.ToString();

        Saver.Save();
    }
    /// <summary>
    /// The ticker bar width is Progress() × 51 scaled points.
    /// </summary>
    public virtual void AddXP(int Change)
    {
        Menu.AddExperience(Change);

        TickerLevel.text = Loc.L("Level") + " " + Menu.Level();

        Rect FillInset = TickerLevelFill.pixelInset;
        FillInset.width = Menu.Progress() * 51f * Settings.Scale;
        TickerLevelFill.pixelInset = FillInset;
    }
    public virtual void PopularityRetrieved()
    {
        AddFriends(Saver.GetInt("friends"));
    }
    public virtual void AddFriends(int Total)
    {
        TickerFriends.text = Total.ToString();

        int Popularity;

        if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            Popularity = PopularityiOS();
        else
            Popularity = Saver.GetInt("Popularity");

        TickerPopularity.text = Popularity + "%";
        // Color runs from red at 0% through yellow at 50% to green at 100%. Red is 1 - 2(p -
        // 50)/100 and green is p/50, each clamped to 0–1.
        TickerPopularity.material.color = new Color(1 - Mathf.Clamp(((Popularity - 50) * 2) / 100f, 0, 1), 0 + Mathf.Clamp(Popularity / 50f, 0f, 1f), 0, 0.95f);

        int FriendsJoined;

        // iOS non-pro builds add a second referral counter.
        if (!Settings.IsPro && Application.platform == RuntimePlatform.IPhonePlayer)
            FriendsJoined = Saver.GetInt("NumberOfFriendsWhoEnteredYourCode") + Saver.GetInt("NumberOfFriendsWhoEnteredYourCode_iOS");
        else
            FriendsJoined = Saver.GetInt("NumberOfFriendsWhoEnteredYourCode");

        // Referral achievements reach 100 at 1, 5 and 20 friends.
        Menu.Achievement("friend1", (FriendsJoined * 1f / 1) * 100);
        Menu.Achievement("friend2", (FriendsJoined * 1f / 5) * 100);
        Menu.Achievement("friend3", (FriendsJoined * 1f / 20) * 100);
    }
    public virtual void GainedLevel(int Level)
    {
        Menus.HighScore("level", Menu.Level());
    }
    ////Menu behaviors basically
    public virtual void UnlockCompleted(string Instance)
    {
        ShowEquipment();
    }
    /// <summary>
    /// Restarts the drawer animation, so only one ExecuteDrawers runs at a time.
    /// </summary>
    public virtual void SlideDrawers(int Drawer)
    {
        StopCoroutine("ExecuteDrawers");
        StartCoroutine("ExecuteDrawers", Drawer);
    }
    /// <summary>
    /// For 3 s, moves the chosen drawer toward DrawerOpen and all the others toward DrawerClosed at
    /// 250 scaled points per second. Index 7 also tucks the left ticker to -169 and index 8 pushes
    /// the right ticker to 168.5; any other index returns both tickers.
    /// </summary>
    public virtual IEnumerator ExecuteDrawers(int Drawer)
    {
        float Counter = 0;

        while(Counter < 3)
        {
            for (int i = 0; i < Drawers.Length; i++)
            {
                Rect DrawerInset = Drawers[i].pixelInset;

                if (i == Drawer)
                    DrawerInset.x = Mathf.Clamp(Drawers[i].pixelInset.x + 250f * Settings.Scale * Time.deltaTime, DrawerClosed, DrawerOpen);
                else
                    DrawerInset.x = Mathf.Clamp(Drawers[i].pixelInset.x - 250f * Settings.Scale * Time.deltaTime, DrawerClosed, DrawerOpen);

                Drawers[i].pixelInset = DrawerInset;
            }

            Rect TickerLeftInset = DrawerTickerLeft.pixelInset;

            if (Drawer == 7)
                TickerLeftInset.x = Mathf.Clamp(DrawerTickerLeft.pixelInset.x - 250f * Settings.Scale * Time.deltaTime, -169 * Settings.Scale, -154 * Settings.Scale);
            else
                TickerLeftInset.x = Mathf.Clamp(DrawerTickerLeft.pixelInset.x + 250f * Settings.Scale * Time.deltaTime, -169 * Settings.Scale, -154 * Settings.Scale);

            DrawerTickerLeft.pixelInset = TickerLeftInset;

            Rect TickerRightInset = DrawerTickerRight.pixelInset;

            if (Drawer == 8)
                TickerRightInset.x = Mathf.Clamp(DrawerTickerRight.pixelInset.x + 250f * Settings.Scale * Time.deltaTime, 153.5f * Settings.Scale, 168.5f * Settings.Scale);
            else
                TickerRightInset.x = Mathf.Clamp(DrawerTickerRight.pixelInset.x - 250f * Settings.Scale * Time.deltaTime, 153.5f * Settings.Scale, 168.5f * Settings.Scale);

            DrawerTickerRight.pixelInset = TickerRightInset;

            Counter += Time.deltaTime;
            yield return null;
        }
    }
    /// <summary>
    /// Play screen with drawer 0.
    /// </summary>
    public virtual void ShowPlay()
    {
        Menu.RestartMenus();
        Menu.Sho("Play");

        SlideDrawers(0);
    }
    public virtual void ShowPlayoffs()
    {
        Menu.RestartMenus();
        Menu.Sho("Playoffs");

        Sport.Plf_Load();

        // Tops up Sport by calling CallForRs(50) when NumRs() is under 10.
        if (Sport.NumRs() < 10)
            Sport.CallForRs(50);

        //Prize
        int PayoutMultiplier = 1;

        // The Doubler doubles the shown prize, matching what GameOver pays.
        if (Saver.GetBoolean("Doubler"))
            PayoutMultiplier = 2;

        PlayoffsPrizeAmount.text = "+" + (Sport.kPlfPrize * PayoutMultiplier);

        //Rounds
        int RoundValue = Sport.Plf_GetRound();

        PlayoffsRound.text = Loc.L("Round") + ": " + RoundValue + "/" + Sport.kPlfRounds;

        // Before the final round only earlier rounds with results are named. The final round shows
        // the two finalists, read from the last round.
        if (RoundValue < Sport.kPlfRounds)
        {
            Menu.Sho("PlayoffsNonChampionship");
            Menu.Hid("PlayoffsChampionship");

            for (int i = 1; i < Sport.kPlfRounds; i++)
                if (i <= RoundValue)
                    Menu.Get("PlayoffsNames" + i).GetComponent<GUIText>().text = Sport.Plf_NamesByRound(i);
                else
                    Menu.Get("PlayoffsNames" + i).GetComponent<GUIText>().text = string.Empty;
        }
        else
        {
            Menu.Hid("PlayoffsNonChampionship");
            Menu.Sho("PlayoffsChampionship");

            // Final-round names arrive as "first,second".
            string[] Names = Sport.Plf_NamesByRound(Sport.kPlfRounds).Split(new[] { ',' });

            Menu.Get("PlayoffsNamesChamp1").GetComponent<GUIText>().text = Names[0];
            Menu.Get("PlayoffsNamesChamp2").GetComponent<GUIText>().text = Names[1];
        }
    }
    public virtual void ShowSeason()
    {
        Menu.RestartMenus();

        // With no active run, or with the week past the last playoff round, the new-run screen is
        // shown.
        if (Sport.Ssn_InProgress() != true || Sport.Ssn_CurWeek() > Sport.kSsnWeeksReg + Sport.kSsnPlfRounds)
            Menu.Sho("SeasonN");
        else
        {
            Sport.Ssn_Load();

            // Opponent ball scales with progress: floor(week / total weeks × item count) - 1,
            // never below 0. Week 5 of 10 with 6 items gives item 2.
            ChooseBall(false, (int)Mathf.Clamp(Mathf.Floor((1f * Sport.Ssn_CurWeek() / (Sport.kSsnWeeksReg + Sport.kSsnPlfRounds)) * Sport.Equipment[0].Items.Length) - 1, 0, 999));

            OppDifficulty = Sport.Ssn_CurDifficulty();

            // Regular weeks show the standings. Later weeks show the playoff bracket.
            if(Sport.Ssn_CurWeek() <= Sport.kSsnWeeksReg)
            {
                Menu.Sho("SeasonR");

                SeasonROppImage.texture = Menu.Get("SeasonNTeamImage" + Sport.Ssn_CurOpponent()).GetComponent<GUITexture>().texture;

                SeasonRWeek.text = Loc.L("Week") + ": " + Sport.Ssn_CurWeek() + "/" + Sport.kSsnWeeksReg;

                int PayoutMultiplier = 1;

                if (Saver.GetBoolean("Doubler"))
                    PayoutMultiplier = 2;

                SeasonRPrizeAmount.text = "+" + (Sport.kSsnPrize * PayoutMultiplier);

                int OppWins = Sport.Ssn_WinsForTeam(Sport.Ssn_CurOpponent());

                // The record assumes one game per earlier week, so week 5 with 3 wins shows (3-1).
                SeasonROppRecord.text = "(" + OppWins + "-" + (Sport.Ssn_CurWeek() - OppWins - 1) + ")";

                // There are two standings slots, and the second is blanked when only one division
                // fits per page.
                for (int i = 0; i < 2; i++)
                    if (i < SeasonVisibleDivisions)
                {
                        string TeamNames = string.Empty;
                        string TeamStats = string.Empty;
	
			            int[] Teams = Sport.Ssn_OrderedDivision(i + SeasonStandingsPage);
			
			            for (int j = 0; j < Sport.kSsnTeamsPerDiv; j++)
				        {
					        if (j != 0)
					        {
						        TeamNames += "\n";
						        TeamStats += "\n";
					        }
					
					        TeamNames += Sport.teamNames[Teams[j]];
					
					        int TeamWins = Sport.Ssn_WinsForTeam(Teams[j]);
					
					        TeamStats += TeamWins + "-" + (Sport.Ssn_CurWeek() - TeamWins - 1);
				        }
				
                    SeasonRStandingsDivisions[i].text = Sport.kSssnDivisions[i + SeasonStandingsPage];
                    SeasonRStandingsTeams[i].text = TeamNames;
                    SeasonRStandingsRecords[i].text = TeamStats;
                }
			    else
			    {
                    SeasonRStandingsDivisions[i].text = string.Empty;
				    SeasonRStandingsTeams[i].text = string.Empty;
				    SeasonRStandingsRecords[i].text = string.Empty;
			    }
		    }
            else//Playoffs
            {
                Menu.Sho("SeasonP");

                // The round number counts the weeks past the regular part.
                Menu.Get("SeasonPRound").GetComponent<GUIText>().text = Loc.L("Round") + ": " + (Sport.Ssn_CurWeek() - Sport.kSsnWeeksReg) + "/" + Sport.kSsnPlfRounds;

                int PayoutMultiplier = 1;

                if (Saver.GetBoolean("Doubler"))
                    PayoutMultiplier = 2;

                Menu.Get("SeasonPPrizeAmount").GetComponent<GUIText>().text = "+" + (Sport.kSsnPrize * PayoutMultiplier);

                // Bracket slots up to the current round are filled from Ssn_PlayoffNames by week.
                // Later slots are cleared.
                for (int i = 1; i < Sport.kSsnPlfRounds + 1; i++)
				    if(i <= Sport.Ssn_CurWeek() - Sport.kSsnWeeksReg)
                        Menu.Get("SeasonPNames" + i).GetComponent<GUIText>().text = Sport.Ssn_PlayoffNames(i + Sport.kSsnWeeksReg);
				    else
				        Menu.Get("SeasonPNames" + i).GetComponent<GUIText>().text = string.Empty;
            }
        }
    }
    /// <summary>
    /// Rounds your division down to the start of its page. With 2 per page, division 3 gives page
    /// 2.
    /// </summary>
    public virtual void SeasonShowYourDivision()
    {
        SeasonStandingsPage = (int)(Mathf.Floor(Sport.Ssn_DivisionForTeam(Sport.Ssn_YourTeam()) / SeasonVisibleDivisions) * SeasonVisibleDivisions);
    }
    /// <summary>
    /// Shows three achievements per page along with the totals. A progress value of exactly 100
    /// counts as complete.
    /// </summary>
    public virtual IEnumerator ShowAchievements()
    {
        Menu.RestartMenus();
        Menu.Sho("Achievements");

        int CompletedNumber = 0;

        for (int i = 0; i < App.Achievements.Length; i++)
            if (App.Achievements[i].Progress == 100)
                CompletedNumber += 1;

        // Completion percent, rounded: 9 completed out of 18 gives 50.
        int CompletionPercentage = (int)Mathf.Round((CompletedNumber * 1f / App.Achievements.Length) * 100);

        AchievementsAllTrophies.text = (Loc.L("Trophies").ToUpper() + ": " + CompletedNumber + "/" + App.Achievements.Length);
        AchievementsAllProgress.text = (Loc.L("Completion").ToUpper() + ": " + CompletionPercentage + "%");

        int VisibleAchievements = 0;

        for (int i = 0; i < 3; i++)
        {
            // Page 2 shows achievements 6, 7 and 8. Slots past the end of the list are hidden.
            int Index = AchievementsPage * 3 + i;

            if (App.Achievements.Length > Index)
            {
                AchievementsDescriptions[i].gameObject.SetActive(true);
                AchievementsTitles[i].gameObject.SetActive(true);
                AchievementsTrophies[i].gameObject.SetActive(true);

                AchievementsDescriptions[i].text = App.Achievements[Index].Description.ToUpper();
                AchievementsTitles[i].text = App.Achievements[Index].Name.ToUpper();
                AchievmentsPayouts[i].text = "+" + App.Achievements[Index].Value;

                float Progress = App.Achievements[Index].Progress;

                AchievementsProgresses[i].text = Mathf.Round(Progress) + "%";

                // Same red-to-green scale as the popularity ticker.
                AchievementsProgresses[i].material.color = new Color(1 - Mathf.Clamp(((Progress - 50) * 2) / 100f, 0, 1), 0 + Mathf.Clamp(Progress / 50f, 0f, 1f), 0, 0.95f);
                AchievementsTrophies[i].texture = Trophies[App.Achievements[Index].TrophyImage];

                if (App.Achievements[Index].Progress != 100)
                {
                    AchievementsDescriptions[i].material.color = new Color(0.4f, 0.4f, 0.4f, 1f);
                    AchievementsTitles[i].material.color = new Color(0.4f, 0.4f, 0.4f, 1f);

                    AchievementsTrophies[i].color = new Color(0.12f, 0.12f, 0.12f, 0.35f);

                    AchievementsCoins[i].gameObject.SetActive(true);
                    AchievmentsPayouts[i].gameObject.SetActive(true);
                    AchievementsProgresses[i].gameObject.SetActive(true);
                }
                else
                {
                    AchievementsDescriptions[i].material.color = new Color(1, 1, 1, 0.91f);
                    AchievementsTitles[i].material.color = new Color(1, 1, 1, 0.91f);

                    AchievementsTrophies[i].color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

                    AchievementsCoins[i].gameObject.SetActive(false);
                    AchievmentsPayouts[i].gameObject.SetActive(false);
                    AchievementsProgresses[i].gameObject.SetActive(false);
                }
            }
            else
            {
                AchievementsDescriptions[i].gameObject.SetActive(false);
                AchievementsTitles[i].gameObject.SetActive(false);
                AchievementsCoins[i].gameObject.SetActive(false);
                AchievmentsPayouts[i].gameObject.SetActive(false);
                AchievementsProgresses[i].gameObject.SetActive(false);
                AchievementsTrophies[i].gameObject.SetActive(false);
            }
        }

        // Both arrows are reset to normal alpha. After one frame, whichever arrow sits at an end
        // of the list is dimmed.
        float ArrowAlpha = 0.5f;

        Color ArrowColorLeft = AchievementsArrowLeft.color;

        ArrowColorLeft.a = ArrowAlpha;

        AchievementsArrowLeft.color = ArrowColorLeft;

        Color ArrowColorRight = AchievementsArrowRight.color;

        ArrowColorRight.a = ArrowAlpha;

        AchievementsArrowRight.color = ArrowColorRight;

        yield return null;

        if (AchievementsPage == 0)
        {
            ArrowColorLeft.a = 0.2f;

            AchievementsArrowLeft.color = ArrowColorLeft;
        }
        // The last page is floor((count - 1) / 3), so 10 achievements give page 3.
        if (AchievementsPage == Mathf.FloorToInt((App.Achievements.Length - 1) / 3))
        {
            ArrowColorRight.a = 0.2f;

            AchievementsArrowRight.color = ArrowColorRight;
        }
    }
    public virtual void ShowGames()
    {
        Menu.RestartMenus();
        Menu.Sho("More");

        SlideDrawers(3);
    }
    /// <summary>
    /// An owned doubler or pro pack hides its price and dims to 0.2 alpha; one not owned uses 0.5.
    /// Prices come from Menu.PurchasableItemCost.
    /// </summary>
    public virtual void ShowStore()
    {
        Menu.RestartMenus();
        Menu.Sho("Store");

        SlideDrawers(7);

        if (Saver.GetBoolean("ProPack"))
        {
            StoreProPackPrice.enabled = false;

            Color NewColor = StoreProPack.color;

            NewColor.a = 0.2f;

            StoreProPack.color = NewColor;
        }
        else
        {
            StoreProPackPrice.enabled = true;

            Color NewColor = StoreProPack.color;

            NewColor.a = 0.5f;

            StoreProPack.color = NewColor;
        }

        if (Saver.GetBoolean("Doubler"))
        {
            Store4Price.enabled = false;

            Color NewColor = StoreDoubler.color;

            NewColor.a = 0.2f;

            StoreDoubler.color = NewColor;
        }
        else
        {
            Store4Price.enabled = true;

            Color NewColor = StoreDoubler.color;

            NewColor.a = 0.5f;

            StoreDoubler.color = NewColor;
        }

        Store0Price.text = Menu.PurchasableItemCost("coins1");
        Store1Price.text = Menu.PurchasableItemCost("coins2");
        Store2Price.text = Menu.PurchasableItemCost("coins3");
        Store3Price.text = Menu.PurchasableItemCost("coins4");
        Store4Price.text = Menu.PurchasableItemCost("doubler");
        StoreProPackPrice.text = Menu.PurchasableItemCost("propack");
    }
    /// <summary>
    /// Shows the saved code on the friend screen and opens drawer 8.
    /// </summary>
    public virtual void ShowFriends()
    {
        Menu.RestartMenus();
        Menu.Sho("Friend");

        Menu.Get("FriendMyBoxCode").GetComponent<GUIText>().text = Saver.Get("code");

        SlideDrawers(8);
    }
    /// <summary>
    /// Redraws the equipment screen for the item shown under EquipmentKind; for the ball kind it
    /// also slides in and reskins the menu ball. An unlocked item is saved as current through
    /// SetEquipment, so browsing onto it equips it. A locked item shows its unlock cost and hides
    /// the upgrades.
    /// </summary>
    public virtual void ShowEquipment()
    {
        int EquipId = EquipmentVisible[EquipmentKind];

        if (EquipmentKind == 0)
        {
            SlideBall("1");

            ChooseBall(true, EquipId);
        }

        EquipmentName.text = Sport.Equipment[EquipmentKind].Items[EquipmentVisible[EquipmentKind]].Name.ToUpper();

        for (int i = 0; i < Sport.Equipment[EquipmentKind].StatNames.Length; i++)
        {
            EquipmentStatNames[i].text = Loc.L(Sport.Equipment[EquipmentKind].StatNames[i]).ToUpper();

            float Stat = EquipmentStatsCalculate(EquipmentKind, EquipId, i);

            // Stats show in thousandths, so 0.45 shows as 450. The bar is 158.5 scaled points wide
            // at a stat of 1.
            EquipmentStatValues[i].text = Mathf.Round(Stat * 1000).ToString();

            Rect FillInset = EquipmentFills[i].pixelInset;
            FillInset.width = 158.5f * Settings.Scale * Stat;
            EquipmentFills[i].pixelInset = FillInset;
        }

        bool ItemIsLocked = false;

        // Item 0 is always usable, and ProPack unlocks every item.
        if (EquipId != 0 && !Menus.Unlocked("Equipment" + EquipmentKind + "_" + EquipId) && Saver.GetBoolean("ProPack") != true)
            {
                ItemIsLocked = true;

                EquipmentUnlock.gameObject.SetActive(true);
                EquipmentUnlockCoin.gameObject.SetActive(true);
                EquipmentUnlockCost.gameObject.SetActive(true);

                EquipmentUnlockCost.text = "-" + Menus.UnlockValue("Equipment" + EquipmentKind + "_" + EquipId);
                EquipmentUnlockDrawer.gameObject.SetActive(true);
            }
            else
            {
                ItemIsLocked = false;

                EquipmentUnlock.gameObject.SetActive(false);
                EquipmentUnlockCoin.gameObject.SetActive(false);
                EquipmentUnlockCost.gameObject.SetActive(false);
                EquipmentUnlockDrawer.gameObject.SetActive(false);

                SetEquipment(EquipmentKind, EquipId);
            }

        for (int i = 0; i < EquipmentUpgrades.Length; i++)
            if (i < Sport.Equipment[EquipmentKind].UpgradeCategories.Length && !ItemIsLocked)
            {
                EquipmentUpgrades[i].gameObject.SetActive(true);
                EquipmentUpgradeValues[i].gameObject.SetActive(true);

                SetEquipmentUpgradeLevel(i, GetEquipmentUpgradeLevel(EquipmentKind, EquipId, i));

                // Upgrade icons load from Resources by category name plus Settings.Suffix.
                EquipmentUpgrades[i].texture = (Texture)Resources.Load("Equipment" + Sport.Equipment[EquipmentKind].UpgradeCategories[i].Name + Settings.Suffix);
            }
            else
            {
                EquipmentUpgrades[i].gameObject.SetActive(false);
                EquipmentUpgradeValues[i].gameObject.SetActive(false);
            }

        // Clears any upgrade preview left highlighted from before.
        DeactivateEquipmentUpgrades();
    }
    /// <summary>
    /// Base stat plus each category's level × its per-level amount. Base 0.4 with one category at
    /// level 2 adding 0.05 gives 0.5. Item 5 on iPhone non-pro builds always reports 1.
    /// </summary>
    public virtual float EquipmentStatsCalculate(int Kind, int Item, int Stat)
    {
        float BaseStat = Sport.Equipment[Kind].Items[Item].BaseStats[Stat];

        for (int i = 0; i < Sport.Equipment[Kind].UpgradeCategories.Length; i++)
            for (int j = 0; j < GetEquipmentUpgradeLevel(Kind, Item, i); j++)
                BaseStat += Sport.Equipment[Kind].UpgradeCategories[i].UpgradeAmount[Stat];
		
		if(Settings.IsPro != true && Application.platform == RuntimePlatform.IPhonePlayer && Item == 5 )
		{
			return 1;	
		}
		
        return BaseStat;
    }
    /// <summary>
    /// ProPack, or item 5 on iPhone non-pro builds, counts as level 3, the top grade. Otherwise the
    /// saved level is used.
    /// </summary>
    public virtual int GetEquipmentUpgradeLevel(int Kind, int Item, int UpgradeCategory)
    {
        if (Settings.IsPro != true && Application.platform == RuntimePlatform.IPhonePlayer && Item == 5)
        {
            return 3;
        }
        else if (Saver.GetBoolean("ProPack") != true)
            return Saver.GetInt("UpgradeLevel" + Kind + "_" + Item + "_" + UpgradeCategory);
        else
            return 3;
    }
    /// <summary>
    /// Saves the choice. For the ball (kind 0), resistance becomes 1 - 0.7 × the average of stats 0
    /// and 1, so stats of 0.5 and 0.7 give 0.58.
    /// </summary>
    public virtual void SetEquipment(int Kind, int Item)
    {
        Saver.Set("CurrentEquipment" + Kind, Item);
		
		if(Kind == 0)
			YourResistance = 1f - ((EquipmentStatsCalculate(Kind, Item, 0) + EquipmentStatsCalculate(Kind, Item, 1)) / 2f) * 0.7f;
		
        Saver.Save();
    }
    /// <summary>
    /// Levels 0–3 show D, C, B or A, colored from red to green. Any other level leaves the text
    /// null and the color transparent black.
    /// </summary>
    public virtual void SetEquipmentUpgradeLevel(int UpgradeType, int Level)
    {
        string Grade = null;

        Color GradeColor = new Color();

        if (Level == 0)
        {
            Grade = "D";
            GradeColor = new Color(1, 0, 0, 1);
        }
        else if (Level == 1)
        {
            Grade = "C";
            GradeColor = new Color(1f, 0.5f, 0, 1f);
        }
        else if (Level == 2)
        {
            Grade = "B";
            GradeColor = new Color(0.5f, 1, 0, 1);
        }
        else if (Level == 3)
        {
            Grade = "A";
            GradeColor = new Color(0, 1, 0, 1);
        }

        EquipmentUpgradeValues[UpgradeType].text = Grade;
        EquipmentUpgradeValues[UpgradeType].material.color = GradeColor;
    }
    /// <summary>
    /// Blinks the highlighted overlay every 0.3 s until DeactivateEquipmentUpgrades stops it.
    /// </summary>
    public virtual IEnumerator FlashEquipmentUpgrade(int UpgradeType)
    {
        while (true)
        {
            yield return new WaitForSeconds(0.3f);

            EquipmentUpgradeOverlays[UpgradeType].gameObject.SetActive(false);

            yield return new WaitForSeconds(0.3f);

            EquipmentUpgradeOverlays[UpgradeType].gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Clears the highlight, so the next tap on an upgrade previews it again.
    /// </summary>
    public virtual void DeactivateEquipmentUpgrades()
    {
        EquipmentUpgradeHighlighted = -1;

        StopCoroutine("FlashEquipmentUpgrade");

        for (int i = 0; i < EquipmentUpgradeOverlays.Length; i++)
        {
            EquipmentUpgradeOverlays[i].gameObject.SetActive(false);
            EquipmentUpgradeCoins[i].gameObject.SetActive(false);
            EquipmentUpgradeCosts[i].gameObject.SetActive(false);
            EquipmentUpgradeDarks[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < Sport.Equipment[EquipmentKind].StatNames.Length; i++)
        {
            EquipmentUpgradeArrows[i].gameObject.SetActive(false);
            EquipmentStatUpgradeValues[i].gameObject.SetActive(false);
            EquipmentUpgradeFills[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Disconnecting during playoffs resets the bracket.
    /// </summary>
    public virtual void YouDisconnected()
    {
        if (IsPlayoffs)
            Sport.Plf_Reset();
    }
    #region Buttons
    /// <summary>
    /// Menu.Begins checks pick the screen, and Name picks the action. A second, separate chain
    /// after the first handles Achievements, Store and Pause buttons, so it is checked even when a
    /// branch of the first chain ran.
    /// </summary>
    public virtual void ButtonWasPressed (string Name)
    {	
		//Popup buttons
		if(Menu.Begins("Popup"))
		{
			if(Name == "PopupTwo1")
			{
				// Confirming a new run resets it and reopens the screen.
				if(Menus.PopupInstance == "NewSeason")
				{
					Sport.Ssn_Reset();
					ShowSeason();
				}
                else if (Menus.PopupInstance == "Paused")
                {
                    // Quitting a paused IsSeason game records a loss and shows the same popups as
                    // GameOver, then every paused quit returns to the menu.
                    if (IsSeason)
                    {
                        int PreviousWeek = Sport.Ssn_CurWeek();

                        Sport.Ssn_GameFinished(false);

                        if (Sport.Ssn_InProgress() != true)
                        {
                            if (PreviousWeek == Sport.kSsnWeeksReg)
                                Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_MissedPlayoffs"));
                            else if (PreviousWeek > Sport.kSsnWeeksReg)
                                Menu.Popup(Loc.L("S_Sorry"), Loc.L("S_Eliminated"));
                        }
                    }

						StartCoroutine(Menu.LoadGame(0));
				}
			}
            else if (Name == "PopupTwo2")
            {
			}
		}
		//Main Menu
		else if(Menu.Begins("Main"))
		{
            // Any main menu button hides the menu ball first.
            SlideBall("0");

            if (Name == "MainPlay")
            {
                ShowPlay();
            }
            else if (Name == "MainEquipment")
            {
		        Menu.RestartMenus();
		        Menu.Sho("Equipment");

                ShowEquipment();

                SlideDrawers(1);
            }
            else if (Name == "MainTrophies")
            {
		        Menu.RestartMenus();
		        Menu.Sho("Accolades");

                SlideDrawers(2);
            }
            else if (Name == "MainGames")
            {
                ShowGames();
            }
		}
		//Playoffs
        else if (Name == "PlayoffsPlay")
        {
            StartCoroutine(Menu.FindMatch(1));

            StopCoroutine("FakeFindMatch");
            StartCoroutine("FakeFindMatch");
        }
		//Play
		else if(Menu.Begins("Play"))
		{
            IsSeason = false;
            IsPlayoffs = false;

            // Every play option needs a logged-in name; otherwise Menu.Login runs. Exhibition
            // shows the match menu when realtime multiplayer is available, and otherwise searches
            // for a match while showing the loading counters.
            if (Name == "PlayExhibition")
                if (Menus.PlayerName != string.Empty)
                    if (Menus.RealtimeMultiplayer())
                    {
                        Menu.Hid("Play");
                        Menu.Sho("Match");
                    }
                    else
                    {
						StartCoroutine(Menu.FindMatch(1));
						
                        StopCoroutine("FakeFindMatch");
                        StartCoroutine("FakeFindMatch");
                    }
				else
					Menu.Login();
				else if(Name == "PlaySeason")
                    if (Menus.PlayerName != string.Empty)
                    {
                        IsSeason = true;

                        SeasonShowYourDivision();

                        ShowSeason();
                    }
				    else
					    Menu.Login();
                else if (Name == "PlayPlayoffs")
                    if (Menus.PlayerName != string.Empty)
                    {
                        IsPlayoffs = true;

                        ShowPlayoffs();
                    }
                    else
                        Menu.Login();
		}
		//Single Player Match
		else if(Menu.Begins("Match"))
		{
			if(Name == "MatchQuick")
			{
				StartCoroutine(Menu.FindMatch(1));
				
                StopCoroutine("FakeFindMatch");
                StartCoroutine("FakeFindMatch");
			}
            else if (Name == "MatchInvite")
            {
				Menu.GameCenterInviteFriend(1);
			}
		}
		else if(Menu.Begins("SeasonN"))
		{
            if (Menu.Begins("SeasonNTeamButton"))
            {
                Sport.Ssn_New(Menu.Trim());

                SeasonShowYourDivision();

                ShowSeason();
            }
		}
		else if(Menu.Begins("SeasonR"))
		{
            if (Name == "SeasonRPlay")
                StartCoroutine(Menu.LoadGame(-1));
            else if (Name == "SeasonRArrow")
            {
                // Pages through the divisions and wraps back to the first.
                SeasonStandingsPage += SeasonVisibleDivisions;

                if (SeasonStandingsPage >= Sport.kSssnDivisions.Length)
                    SeasonStandingsPage = 0;

                ShowSeason();
            }
            else if (Name == "SeasonRNew")
            {
                Menu.Popup2(Loc.L("S_NewSeason"), Loc.L("S_NewSeasonEx"), "NewSeason");
            }
		}
        else if (Name == "SeasonPPlay")
            StartCoroutine(Menu.LoadGame(-1));
        else if (Menu.Begins("GameOver"))
        {
            if (Name == "GameOverQuit")
					StartCoroutine(Menu.LoadGame(0));
            else if (Name == "GameOverContinue")
                StartCoroutine(Menu.LoadGame(0));
            else if (Name == "GameOverVideo")
            {
                GameOverVideoMenu.gameObject.SetActive(false);

                Menus.FoundOpponent = false;
                Menu.RunVideo();
            }
        }
		//Equipment
        else if (Menu.Begins("Equipment"))
        {
            if (Name == "EquipmentArrowLeft")
            {
                // The arrows wrap around the item list in both directions.
                EquipmentVisible[EquipmentKind] -= 1;

                if (EquipmentVisible[EquipmentKind] < 0)
                    EquipmentVisible[EquipmentKind] = Sport.Equipment[EquipmentKind].Items.Length - 1;

                ShowEquipment();
            }
            else if (Name == "EquipmentArrowRight")
            {
                EquipmentVisible[EquipmentKind] += 1;

                if (EquipmentVisible[EquipmentKind] >= Sport.Equipment[EquipmentKind].Items.Length)
                    EquipmentVisible[EquipmentKind] = 0;

                ShowEquipment();
            }
            else if (Name == "EquipmentUnlock")
            {
                Menus.UnlockTry("Equipment" + EquipmentKind + "_" + EquipmentVisible[EquipmentKind]);
            }
            else if (Menu.Begins("EquipmentUpgrade"))
            {
                int UpgradeToggle = Menu.Trim();

                int VisibleUpgradeLevel = GetEquipmentUpgradeLevel(EquipmentKind, EquipmentVisible[EquipmentKind], UpgradeToggle);

                // Cost = (item + 2)^1.6 × (level + 3)^1.6 + UpgradeCostScale × (item + 1) / 2,
                // truncated. Item 0 at level 0 with a scale of 20 gives 17.6 + 10 = 27.
                int Cost = (int)(Mathf.Pow(EquipmentVisible[EquipmentKind] + 2, 1.6f) * Mathf.Pow(VisibleUpgradeLevel + 3, 1.6f) + Sport.Equipment[EquipmentKind].UpgradeCategories[UpgradeToggle].UpgradeCostScale * (EquipmentVisible[EquipmentKind] + 1) / 2);

                // A maxed category just redraws the screen.
                if (VisibleUpgradeLevel == 3)
                {
                    ShowEquipment();
                    return;
                }

                // The first tap on a category previews the next grade, its cost and the stat
                // gains. A second tap on the same category buys it.
                if (EquipmentUpgradeHighlighted != UpgradeToggle)
                {
                    ShowEquipment();
                    EquipmentUpgradeHighlighted = UpgradeToggle;

                    StartCoroutine("FlashEquipmentUpgrade", EquipmentUpgradeHighlighted);

                    EquipmentUpgradeOverlays[UpgradeToggle].gameObject.SetActive(true);
                    EquipmentUpgradeCoins[UpgradeToggle].gameObject.SetActive(true);
                    EquipmentUpgradeDarks[UpgradeToggle].gameObject.SetActive(true);
                    EquipmentUpgradeCosts[UpgradeToggle].gameObject.SetActive(true);
                    EquipmentUpgradeCosts[UpgradeToggle].text = "-" + Cost;

                    SetEquipmentUpgradeLevel(UpgradeToggle, VisibleUpgradeLevel + 1);

                    for (int i = 0; i < Sport.Equipment[EquipmentKind].StatNames.Length; i++)
                    {
                        float AddedStat = Sport.Equipment[EquipmentKind].UpgradeCategories[UpgradeToggle].UpgradeAmount[i];

                        if (AddedStat != 0)
                        {
                            EquipmentUpgradeArrows[i].gameObject.SetActive(true);
                            EquipmentStatUpgradeValues[i].gameObject.SetActive(true);
                            // The gain shows in thousandths, and the preview bar extends the
                            // current fill by the gain.
                            EquipmentStatUpgradeValues[i].text = (AddedStat * 1000).ToString();

                            EquipmentUpgradeFills[i].gameObject.SetActive(true);

                            Rect UpgradeInset = EquipmentUpgradeFills[i].pixelInset;
                            UpgradeInset.width = EquipmentFills[i].pixelInset.width + AddedStat * 158.5f * Settings.Scale;
                            EquipmentUpgradeFills[i].pixelInset = UpgradeInset;
                        }
                    }
                }
                else if (Saver.GetInt("Currency") >= Cost)
                {
                    // Purchase: spends the cost, saves the new level, and redraws, which also
                    // clears the highlight.
                    AddCurrency(-Cost);

                    Saver.Set("UpgradeLevel" + EquipmentKind + "_" + EquipmentVisible[EquipmentKind] + "_" + UpgradeToggle, VisibleUpgradeLevel + 1);
                    Saver.Save();

                    ShowEquipment();
                }
                else
                {
                    // Too little currency opens a popup instead.
                    Menu.Popup2(Loc.L("NotEnough"), Loc.L("GetMoreNow"), "UnlockNotEnough");
                }
            }
        }
		//Accolades
        else if (Menu.Begins("Accolades"))
        {
            if (Name == "AccoladesAchievements")
            {
                AchievementsPage = 0;
                StartCoroutine(ShowAchievements());
            }
            else if (Name == "AccoladesLeaderboards")
            {
                Menu.ShowLeaderboards();
            }
        }
		//Ticker
        else if (Menu.Begins("Ticker"))
        {
            if (Name == "TickerGetMore")
				ShowStore();
            else if (Name == "TickerFriend")
                ShowFriends();
				
			SlideBall("0");
        }
		//Achievements
		if(Menu.Begins("Achievements"))
		{
            // The page is clamped between 0 and the last page.
            if (Name == "AchievementsArrowLeft")
                AchievementsPage = Mathf.Clamp(AchievementsPage - 1, 0, Mathf.FloorToInt((App.Achievements.Length - 1) / 3));
            else if (Name == "AchievementsArrowRight")
                AchievementsPage = Mathf.Clamp(AchievementsPage + 1, 0, Mathf.FloorToInt((App.Achievements.Length - 1) / 3));

            StartCoroutine(ShowAchievements());
		}
		//Store
		else if(Menu.Begins("Store"))
		{
            if (Name == "StorePrize")
            {
                // The prize button works only once the wait between prizes has run out.
                if (Menu.TimeBetweenPrizes - Menus.TimeSinceLastPrize <= 0)
                    StartCoroutine(Menu.ClaimPrizeHit(true));
            }
            else if (Name == "StoreOverlay0")
                Menu.Purchase("coins1");
            else if (Name == "StoreOverlay1")
                Menu.Purchase("coins2");
            else if (Name == "StoreOverlay2")
                Menu.Purchase("coins3");
            else if (Name == "StoreOverlay3")
                Menu.Purchase("coins4");
            else if (Name == "StoreDoubler")
            {
                // An owned Doubler is not offered for purchase again.
                if(!Saver.GetBoolean("Doubler"))
                    Menu.Purchase("doubler");
			}
            else if (Name == "StoreProPack")
                Menu.Purchase("propack");
            else if (Name == "StoreRestore")
                Menu.Restore();
		}
        else if (Name == "Pause")
            Menu.Popup2(Loc.L("Paused"), Loc.L("QuitWarning"), "Paused", Loc.L("Quit"), Loc.L("Resume"));
    }
    #endregion
}
