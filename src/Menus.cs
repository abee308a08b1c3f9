using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using Array = UnityScript.Lang.Array;

/// <summary>
/// The menu system and the link to the services: buttons, popups, the tutorial, scene changes,
/// matches, the player's experience and achievements, coins, the store, ads and sharing.
/// </summary>
public class Menus : MonoBehaviour
{
    // The menus that Hid("ALL") hides. RestartMenus hides them too and shows Main and Ticker.
    public static readonly string[] MenuGroups = { "Play", "Match", "Loading", "SeasonN", "SeasonR", "SeasonP", "Playoffs", "Equipment", "Accolades", "Achievements", "More", "Store", "Friend", "GameOver", "Score", "Pause" };

    public static int GameMode;
    public static int LastMode;
    public static bool FirstOpen = true;
    public static bool GameEnded;

    public static string PlayerName = "";
    public static string OpponentName = "";
    public static string MatchPrefix = "";
    public static string MatchAction = "";
    public static string MatchActionOpp = "";
    public static int RandomSeed;
    public static bool IsSim;
    public static bool IsFriendMatch;
    public static bool IsRematch;
    public static bool FoundOpponent;

    public static string SelectedButton = "";
    public static string PopupInstance = "";
    public static bool IsTutorial;
    public static string TutorialAllow = "";
    public static int TutorialState;

    public static string FlurryStats = "";

    // Seconds between two free prizes in the store.
    public float TimeBetweenPrizes = 4 * 60 * 60;

    // A person is looked for this long before a recording is played instead.
    public float SearchSeconds = 10;

    Dictionary<string, GameObject> Objects = new Dictionary<string, GameObject>();

    Game TheGame;

    static GameCenter.Match Realtime;

    string[] OpponentHello;

    int OpponentSeed;

    bool OpponentWantsRematch;

    public virtual void Awake()
    {
        TheGame = GetComponent<Game>();

        // The whole scene is still active here, so hidden menus can be found later by name.
        foreach (GUIElement Element in FindObjectsOfType(typeof(GUIElement)))
            for (Transform Part = Element.transform; Part != null; Part = Part.parent)
                Objects[Part.gameObject.name] = Part.gameObject;

        Hid("Popup");
    }

    public virtual void Start()
    {
        Login();

        SendMessage("FlurryStatsGenerate");
        Analytics.LogEvent("Stats", FlurryStats);
    }

    public virtual void Update()
    {
        float PrizeWait = TimeBetweenPrizes - TimeSinceLastPrize;

        if (PrizeWait > 0)
            TheGame.StorePrizeTimer.text = string.Format("{0}:{1:00}:{2:00}", (int)PrizeWait / 3600, (int)PrizeWait / 60 % 60, (int)PrizeWait % 60);
        else
            TheGame.StorePrizeTimer.text = Loc.L("PrizeReady");

        // Game.TryOT sets this flag once the other player has been gone long enough.
        if (PlayerPrefs.GetString("TryOvertime") == "1")
        {
            PlayerPrefs.SetString("TryOvertime", "");
            SendMessage("QuitOT", "");
        }

        ReceiveRealtime();
    }

    #region Menu objects
    public virtual GameObject Get(string Name)
    {
        return Objects[Name];
    }

    public virtual void Sho(string Name)
    {
        Get(Name).SetActiveRecursively(true);
    }

    public virtual void Hid(string Name)
    {
        if (Name == "ALL")
            foreach (string Group in MenuGroups)
                Get(Group).SetActive(false);
        else
            Get(Name).SetActive(false);
    }

    public virtual void RestartMenus()
    {
        Hid("ALL");
        Sho("Main");
        Sho("Ticker");
    }

    public virtual void LoadingMatchTextSet(string Text)
    {
        Get("LoadingMatchText").GetComponent<GUIText>().text = Text;
    }

    /// <summary>Wraps the text at word boundaries into lines of at most Width characters.</summary>
    public virtual string BreakText(string Text, int Width)
    {
        string Result = string.Empty;
        string Line = string.Empty;

        foreach (string Word in Text.Split(' '))
        {
            if (Line.Length > 0 && Line.Length + 1 + Word.Length > Width)
            {
                Result += Line + "\n";
                Line = Word;
            }
            else if (Line.Length > 0)
                Line += " " + Word;
            else
                Line = Word;
        }

        return Result + Line;
    }
    #endregion

    #region Buttons
    /// <summary>
    /// A touch that began, or a mouse press, selects the button under it. While a popup is open
    /// only its buttons count, and in the tutorial only the allowed one.
    /// </summary>
    public virtual void CheckButtons()
    {
        SelectedButton = string.Empty;

        Vector3 Point;

        int Began = Input.touchCount;

        for (int i = 0; i < Input.touchCount; i++)
            if (Input.GetTouch(i).phase == TouchPhase.Began)
                Began = i;

        if (Began < Input.touchCount)
            Point = Input.GetTouch(Began).position;
        else if (Input.GetMouseButtonDown(0))
            Point = Input.mousePosition;
        else
            return;

        GUIElement Hit = GetComponent<GUILayer>().HitTest(Point);

        if (Hit == null)
            return;

        string Name = Hit.gameObject.name;

        if (Get("Popup").activeSelf && !Name.StartsWith("Popup"))
            return;

        if (IsTutorial && Name != TutorialAllow)
            return;

        SelectedButton = Name;

        if (IsTutorial)
            TutorialState++;

        if (Name == "PopupExit" || Name == "PopupTwo1" || Name == "PopupTwo2")
        {
            Hid("Popup");

            if (Name == "PopupTwo1" && PopupInstance == "UnlockNotEnough")
                SendMessage("ShowStore");
            else if (Name == "PopupTwo1" && PopupInstance == "RateApp")
                Application.OpenURL("http://evbebex.com/" + App.EvbebexURL + "/");
        }

        SendMessage("ButtonWasPressed", Name);
    }

    public virtual bool Begins(string Prefix)
    {
        return SelectedButton.StartsWith(Prefix);
    }

    /// <summary>The number at the end of the selected button's name.</summary>
    public virtual int Trim()
    {
        return int.Parse(Regex.Match(SelectedButton, @"\d+$").Value);
    }
    #endregion

    #region Popups
    public virtual void Popup(string Title, string Body)
    {
        ShowPopup(Title, Body, string.Empty);

        Sho("PopupExit");
        Hid("PopupTwo1");
        Hid("PopupTwo2");
    }

    public virtual void Popup2(string Title, string Body, string Instance)
    {
        Popup2(Title, Body, Instance, Loc.L("Yes"), Loc.L("No"));
    }

    public virtual void Popup2(string Title, string Body, string Instance, string Yes, string No)
    {
        ShowPopup(Title, Body, Instance);

        Hid("PopupExit");
        Sho("PopupTwo1");
        Sho("PopupTwo2");

        Get("PopupTwo1Text").GetComponent<GUIText>().text = Yes;
        Get("PopupTwo2Text").GetComponent<GUIText>().text = No;
    }

    void ShowPopup(string Title, string Body, string Instance)
    {
        PopupInstance = Instance;

        Get("PopupTitle").GetComponent<GUIText>().text = Title;
        Get("PopupBody").GetComponent<GUIText>().text = BreakText(Body, 30);

        Sho("Popup");
    }
    #endregion

    #region Scenes
    /// <summary>
    /// The one way between the menu (0) and a match (1 against a person or a recording, -1
    /// against the simulated opponent).
    /// </summary>
    public virtual IEnumerator LoadGame(int Mode)
    {
        TheGame.StopAllCoroutines();

        if (Mode == 0)
            CloseRealtime();

        LastMode = GameMode;
        GameMode = Mode;
        MatchAction = string.Empty;
        GameEnded = false;

        TheGame.SetupGame(Mode);

        yield break;
    }

    public virtual void FadeAudio(AudioSource Source, float Volume, float Seconds)
    {
        StartCoroutine(Fade(Source, Volume, Seconds));
    }

    IEnumerator Fade(AudioSource Source, float Volume, float Seconds)
    {
        float StartVolume = Source.volume;

        for (float Passed = 0; Passed < Seconds; Passed += Time.deltaTime)
        {
            Source.volume = Mathf.Lerp(StartVolume, Volume, Passed / Seconds);
            yield return null;
        }

        Source.volume = Volume;
    }
    #endregion

    #region Matches
    public virtual IEnumerator FindMatch(int Mode)
    {
        return Search(Mode, false);
    }

    public virtual void GameCenterInviteFriend(int Mode)
    {
        TheGame.StartCoroutine(Search(Mode, true));
    }

    /// <summary>
    /// A person through Game Center when this device plays in realtime, else, or when nobody
    /// answers in time, a recording from the game server.
    /// </summary>
    IEnumerator Search(int Mode, bool Invite)
    {
        SendMessage("MatchPrefixGenerate");

        Hid("ALL");
        Sho("Loading");

        IsSim = false;
        IsFriendMatch = false;
        IsRematch = false;
        FoundOpponent = false;

        string OpponentPrefix = string.Empty;

        if (RealtimeMultiplayer())
        {
            CloseRealtime();

            Realtime = new GameCenter.Match(GameCenter.Port);

            bool SaidHello = false;

            // The one who listens draws the seed; the other takes its negative, so each sees the
            // other on the opposite half.
            for (float Waited = 0; Waited < SearchSeconds && Realtime != null && (!SaidHello || OpponentHello == null || (!Realtime.IsHost && OpponentSeed == 0)); Waited += Time.deltaTime)
            {
                if (Realtime.Connected && !SaidHello)
                {
                    Realtime.Send("HELLO\t" + PlayerName + "\t" + MatchPrefix);

                    if (Realtime.IsHost)
                    {
                        GenerateRandom();
                        Realtime.Send("SEED\t" + RandomSeed);
                    }

                    SaidHello = true;
                }

                yield return null;

                ReceiveRealtime();
            }

            if (Realtime != null && SaidHello && OpponentHello != null && (Realtime.IsHost || OpponentSeed != 0))
            {
                FoundOpponent = true;
                IsFriendMatch = Invite;

                OpponentName = OpponentHello[1];
                OpponentPrefix = OpponentHello[2];
                MatchActionOpp = string.Empty;

                if (!Realtime.IsHost)
                    RandomSeed = -OpponentSeed;
            }
            else
                CloseRealtime();
        }

        if (!FoundOpponent)
        {
            // The game server's answer takes a frame at the least.
            yield return null;

            string[] Recording = GameServer.Recording(PlayerName);

            if (Recording == null)
            {
                TheGame.StopCoroutine("FakeFindMatch");
                TheGame.ShowPlay();

                Popup(Loc.L("NoOpponent"), Loc.L("NoOpponentEx"));

                yield break;
            }

            FoundOpponent = true;
            IsSim = true;

            OpponentName = Recording[0];
            OpponentPrefix = Recording[1];
            MatchActionOpp = Recording[2];

            GenerateRandom();
        }

        TheGame.MatchPrefixOpponent(new Array(Regex.Split(OpponentPrefix, ",,,")));

        TheGame.StopCoroutine("FakeFindMatch");
        TheGame.StartCoroutine(TheGame.BeginGame(Mode));
    }

    public static bool RealtimeMultiplayer()
    {
        return GameCenter.Port != 0 && PlayerName != string.Empty;
    }

    public static void GenerateRandom()
    {
        RandomSeed = UnityEngine.Random.Range(1, 100000);

        if (UnityEngine.Random.Range(0, 2) == 0)
            RandomSeed = -RandomSeed;
    }

    public static void AppendMatchAction(string Action)
    {
        MatchAction += Action;
    }

    public virtual string MultiplayerTrimValue(float Value, int Places)
    {
        return Math.Round(Value, Places).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Arrives on the other player's copy as SendMessage(Method, Argument) on the named object.</summary>
    public static void GameCenterSend(string Target, string Method, string Argument, bool Reliable)
    {
        if (Realtime != null && Realtime.Connected)
            Realtime.Send("MSG\t" + Target + "\t" + Method + "\t" + Argument);
    }

    void ReceiveRealtime()
    {
        if (Realtime == null)
            return;

        string Line;

        while (Realtime.Received.TryDequeue(out Line))
        {
            string[] Fields = Line.Split('\t');

            if (Fields[0] == "HELLO")
                OpponentHello = Fields;
            else if (Fields[0] == "SEED")
                OpponentSeed = int.Parse(Fields[1]);
            else if (Fields[0] == "REMATCH")
                OpponentWantsRematch = true;
            else if (Fields[0] == "MSG")
            {
                GameObject Target = GameObject.Find(Fields[1]);

                if (Target != null)
                    Target.SendMessage(Fields[2], Fields[3]);
            }
        }

        bool MidMatch = GameMode != 0 && !GameEnded;

        // The other player leaving closes the socket: the match goes on against the simulated
        // opponent. Losing your own connection ends the match.
        if (Realtime.Closed)
        {
            CloseRealtime();

            if (MidMatch)
                TheGame.StartCoroutine("TryOT");
        }
        else if (Realtime.Failed)
        {
            CloseRealtime();

            if (MidMatch)
            {
                SendMessage("YouDisconnected");
                TheGame.StartCoroutine(LoadGame(0));
                Popup(Loc.L("Disconnected"), Loc.L("DisconnectedEx"));
            }
        }
    }

    void CloseRealtime()
    {
        if (Realtime != null)
            Realtime.Close();

        Realtime = null;
        OpponentHello = null;
        OpponentSeed = 0;
        OpponentWantsRematch = false;
    }

    /// <summary>
    /// Lights the rematch button when a rematch can be had: at once against a recording, once the
    /// other has asked against a person. Pressed, it asks, and the rematch starts when both have.
    /// </summary>
    public virtual IEnumerator RematchProcessBegan()
    {
        GUITexture Button = Get("GameOverRematch").GetComponent<GUITexture>();

        bool YouAsked = false;

        while (IsSim || Realtime != null)
        {
            if (IsSim || OpponentWantsRematch)
                Button.color = new Color(1, 1, 1, 0.8f);

            if (SelectedButton == "GameOverRematch" && !YouAsked)
            {
                YouAsked = true;

                if (!IsSim)
                    Realtime.Send("REMATCH");
            }

            if (YouAsked && (IsSim || OpponentWantsRematch))
            {
                OpponentWantsRematch = false;
                IsRematch = true;

                TheGame.StartCoroutine(LoadGame(GameMode));

                yield break;
            }

            yield return null;
        }
    }

    /// <summary>Sends your name, prefix and kicks to the game server as a recording for others.</summary>
    public virtual IEnumerator ReportYourSimData()
    {
        SendMessage("MatchPrefixGenerate");

        if (MatchAction != string.Empty)
            GameServer.Report(PlayerName, MatchPrefix, MatchAction);

        yield break;
    }
    #endregion

    #region Player
    /// <summary>Signs in, then fetches the friend code, the friends and the popularity.</summary>
    public virtual void Login()
    {
        PlayerName = GameCenter.Authenticate();

        Saver.Set("code", GameServer.Register(PlayerName));
        Saver.Set("friends", GameServer.Friends(PlayerName));
        Saver.Set("NumberOfFriendsWhoEnteredYourCode", Saver.GetInt("friends"));
        Saver.Set("Popularity", GameServer.Popularity(PlayerName));
        Saver.Save();

        SendMessage("PopularityRetrieved");
    }

    /// <summary>Adds one to the saved value of that name and reports it.</summary>
    public static void Score(string Board)
    {
        int Value = Saver.GetInt(Board) + 1;

        Saver.Set(Board, Value);

        GameCenter.ReportScore(Board, Value);
    }

    public static void HighScore(string Board, int Value)
    {
        GameCenter.ReportScore(Board, Value);
    }

    public virtual void ShowLeaderboards()
    {
        GameCenter.ShowLeaderboards();
    }

    /// <summary>Keeps the highest progress, capped at 100, and pays the coins once on completion.</summary>
    public virtual void Achievement(string Id, float Percent)
    {
        App.Achievement Entry = System.Array.Find(App.Achievements, a => a.Id == Id);

        float Progress = Mathf.Clamp(Percent, 0, 100);

        if ((int)Progress <= Entry.Progress)
            return;

        Entry.Progress = Progress;

        GameCenter.ReportAchievement(Id, Entry.Progress);

        if (Entry.Progress == 100)
            TheGame.AddCurrency(Entry.Value);
    }

    public virtual void AddExperience(int Change)
    {
        int Before = Level();

        SetExperience(Saver.GetInt("Experience") + Change);

        if (Level() > Before)
            SendMessage("GainedLevel", Level());
    }

    public virtual void SetExperience(int Experience)
    {
        Saver.Set("Experience", Experience);
        Saver.Save();
    }

    // Each level takes 250 more experience than the one before: level 2 at 250, 3 at 750.
    public virtual int TotalExperienceAtLevel(int Level)
    {
        return 250 * Level * (Level - 1) / 2;
    }

    public virtual int Level()
    {
        int Level = 1;

        while (Saver.GetInt("Experience") >= TotalExperienceAtLevel(Level + 1))
            Level++;

        return Level;
    }

    /// <summary>How far into the current level, 0 to 1.</summary>
    public virtual float Progress()
    {
        int Start = TotalExperienceAtLevel(Level());

        return (Saver.GetInt("Experience") - Start) * 1f / (TotalExperienceAtLevel(Level() + 1) - Start);
    }
    #endregion

    #region Coins and store
    public static bool Unlocked(string Id)
    {
        return Saver.GetBoolean("Unlocked" + Id);
    }

    /// <summary>The price of an id such as "Equipment0_3": kind 0, item 3.</summary>
    public static int UnlockValue(string Id)
    {
        string[] Parts = Id.Substring("Equipment".Length).Split('_');

        return Game.Sport.Equipment[int.Parse(Parts[0])].Items[int.Parse(Parts[1])].Price;
    }

    public static void UnlockTry(string Id)
    {
        int Cost = UnlockValue(Id);

        if (Saver.GetInt("Currency") < Cost)
        {
            Game.Menu.Popup2(Loc.L("NotEnough"), Loc.L("GetMoreNow"), "UnlockNotEnough");
            return;
        }

        Game.Menu.TheGame.AddCurrency(-Cost);

        Saver.Set("Unlocked" + Id, true);
        Saver.Save();

        Game.Menu.SendMessage("UnlockCompleted", Id);
    }

    public virtual void Purchase(string Id)
    {
        if (Store.Purchase(Id))
            SendMessage("CompletePurchase", Id);
        else
            Popup(Loc.L("Store"), Loc.L("PurchaseFailed"));
    }

    public virtual void Restore()
    {
        string[] Restored = Store.Restore();

        foreach (string Id in Restored)
            SendMessage("CompletePurchase", Id);

        if (Restored.Length == 0)
            Popup(Loc.L("Restore"), Loc.L("NothingToRestore"));
    }

    public virtual string PurchasableItemCost(string Id)
    {
        return Store.Price(Id);
    }

    /// <summary>Seconds since the last prize was claimed.</summary>
    public static float TimeSinceLastPrize
    {
        get
        {
            long Last;

            long.TryParse(Saver.Get("LastPrizeTime"), out Last);

            return DateTimeOffset.UtcNow.ToUnixTimeSeconds() - Last;
        }
    }

    /// <summary>Records the claim; the first prize of all is the bigger one.</summary>
    public virtual IEnumerator ClaimPrizeHit(bool MayBeFirst)
    {
        bool First = MayBeFirst && !Saver.GetBoolean("ClaimedFirstPrize");

        Saver.Set("LastPrizeTime", DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString());
        Saver.Set("ClaimedFirstPrize", true);
        Saver.Save();

        SendMessage("PrizeClaimed", First);

        yield break;
    }
    #endregion

    #region Ads and sharing
    bool AdsShown()
    {
        return !Settings.IsPro || Saver.GetBoolean("AdsEnabled");
    }

    public virtual void FirstAd()
    {
        if (AdsShown())
            Ads.ShowInterstitial("start");
    }

    public virtual void MenuReturnAd()
    {
        if (AdsShown())
            Ads.ShowInterstitial("menu return");
    }

    public virtual bool OfferVideo()
    {
        return Ads.VideoReady();
    }

    public virtual void RunVideo()
    {
        SendMessage("FinishedRewardedVideo", Ads.PlayRewardedVideo());
    }

    public virtual void RateApp()
    {
        Popup2(Loc.L("RateTitle"), Loc.L("RateBody"), "RateApp");
    }

    public virtual void ShareFacebook(string Url)
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=" + WWW.EscapeURL(Url));
    }

    public virtual void ShareTwitter(string Text)
    {
        Application.OpenURL("https://twitter.com/intent/tweet?text=" + Text.Replace(" ", "+"));
    }
    #endregion
}
