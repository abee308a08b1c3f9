// Stand-in for the game's Unity scene (scenes are not written): makes what loading it would.
// The camera object with Game, Menus, Sports and a GUILayer; every public field of Game filled
// as the inspector would; one GUI object for every name the code uses, under its menu group,
// each button with its own screen rect; and the project's physics setting.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scene
{
    // The buttons the code handles; each gets its own 20 x 20 cell from the top of the screen.
    public static readonly List<string> Buttons = new List<string>
    {
        "PopupExit", "PopupTwo1", "PopupTwo2", "MainPlay", "MainEquipment", "MainTrophies", "MainGames",
        "PlayExhibition", "PlaySeason", "PlayPlayoffs", "MatchQuick", "MatchInvite", "SeasonRPlay", "SeasonRArrow",
        "SeasonRNew", "SeasonPPlay", "PlayoffsPlay", "GameOverQuit", "GameOverContinue", "GameOverRematch",
        "GameOverVideo", "GameOverShareTwitter", "GameOverShareFacebook", "EquipmentArrowLeft", "EquipmentArrowRight",
        "EquipmentUnlock", "EquipmentUpgrade0", "EquipmentUpgrade1", "EquipmentUpgrade2", "AccoladesAchievements",
        "AccoladesLeaderboards", "TickerGetMore", "TickerFriend", "AchievementsArrowLeft", "AchievementsArrowRight",
        "StorePrize", "StoreOverlay0", "StoreOverlay1", "StoreOverlay2", "StoreOverlay3", "StoreDoubler",
        "StoreProPack", "StoreRestore", "Pause",
    };

    // Texts and images the code gets by name that no field of Game names.
    static readonly string[] Texts =
    {
        "GameOverRematchText", "GameOverQuitText", "GameOverNames", "GameOverScores", "GameOverSpeech", "GameOverLevel",
        "GameOverStatValues", "GameOverStatExplanation", "GameOverCoinValues", "GameOverCoinFinal", "PlayoffsNames1",
        "PlayoffsNames2", "PlayoffsNames3", "PlayoffsNamesChamp1", "PlayoffsNamesChamp2", "SeasonPRound",
        "SeasonPPrizeAmount", "SeasonPNames1", "SeasonPNames2", "SeasonPNames3", "FriendMyBoxCode", "LoadingMatchText",
        "PopupTitle", "PopupBody", "PopupTwo1Text", "PopupTwo2Text",
    };

    static readonly string[] Images = { "GameOverLevelFill", "GameOverVictory", "GameOverDefeat", "GameOverShare" };

    // The objects shown and hidden as a whole, which hold the objects whose names begin with theirs.
    static readonly string[] Groups = Menus.MenuGroups.Concat(new[]
    {
        "Main", "Ticker", "Popup", "PopupExit", "PopupTwo1", "PopupTwo2", "GameOverRematch", "GameOverQuit",
        "GameOverShare", "PlayoffsNonChampionship", "PlayoffsChampionship",
    }).ToArray();

    // Where the name alone would place an object elsewhere.
    static readonly Dictionary<string, string> Parents = new Dictionary<string, string>
    {
        { "AchievmentsPayouts", "Achievements" }, { "NameFont", "Score" }, { "PlayoffsNamesChamp", "PlayoffsChampionship" },
        { "PlayoffsNames", "PlayoffsNonChampionship" }, { "GameOverVideo", "GameOverVideoMenu" },
        { "EquipmentUpgrade0", "EquipmentUpgrades0" }, { "EquipmentUpgrade1", "EquipmentUpgrades1" }, { "EquipmentUpgrade2", "EquipmentUpgrades2" },
    };

    // Array sizes by how Game indexes them.
    static readonly Dictionary<string, int> Sizes = new Dictionary<string, int>
    {
        { "Drawers", 9 }, { "TrailTextures", 7 }, { "BallParticlesYou", 4 }, { "BallParticlesOpp", 4 }, { "Fireworks", 2 }, { "FireworksAnimator", 2 },
        { "AchievementsDescriptions", 3 }, { "AchievementsTitles", 3 }, { "AchievementsCoins", 3 }, { "AchievmentsPayouts", 3 }, { "AchievementsProgresses", 3 }, { "AchievementsTrophies", 3 },
        { "EquipmentStatNames", 2 }, { "EquipmentStatValues", 2 }, { "EquipmentStatUpgradeValues", 2 }, { "EquipmentUpgradeArrows", 2 }, { "EquipmentFills", 2 }, { "EquipmentUpgradeFills", 2 },
        { "EquipmentUpgrades", 3 }, { "EquipmentUpgradeValues", 3 }, { "EquipmentUpgradeOverlays", 3 }, { "EquipmentUpgradeCoins", 3 }, { "EquipmentUpgradeCosts", 3 }, { "EquipmentUpgradeDarks", 3 },
        { "SeasonRStandingsDivisions", 2 }, { "SeasonRStandingsTeams", 2 }, { "SeasonRStandingsRecords", 2 },
    };

    static Dictionary<string, GameObject> Made;

    /// <summary>Loads the scene as a new start of the game would, and gives the camera object.</summary>
    public static GameObject Load()
    {
        Player.Reset();
        // A new start of the game begins with its static state as the code declares it.
        foreach (FieldInfo Field in typeof(Game).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
            .Concat(typeof(Menus).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsInitOnly))
            Field.SetValue(null, Field.FieldType == typeof(string) ? "" : null);
        Menus.FirstOpen = true;
        Physics.gravity = new Vector3(0, -24, 0);
        Made = new Dictionary<string, GameObject>();

        GameObject Camera = Make("Camera");
        Game Game = Camera.AddComponent<Game>();
        Camera.AddComponent<Menus>();
        Sports Sport = Camera.AddComponent<Sports>();
        Camera.AddComponent<GUILayer>();

        for (int i = 0; i < Sport.teamNames.Length; i++)
            if (!Buttons.Contains("SeasonNTeamButton" + i))
                Buttons.Add("SeasonNTeamButton" + i);

        foreach (string Group in Groups)
            Element(typeof(GUITexture), Group);
        foreach (string Name in Texts)
            Element(typeof(GUIText), Name);
        foreach (string Name in Images.Concat(Buttons).Concat(Enumerable.Range(0, Sport.teamNames.Length).Select(i => "SeasonNTeamImage" + i)))
            Element(typeof(GUITexture), Name);

        foreach (FieldInfo Field in typeof(Game).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            if (!Field.FieldType.IsArray)
            {
                Field.SetValue(Game, Field.Name == "Popup" ? Made["Popup"] : Fill(Field.FieldType, Field.Name));
                continue;
            }
            int Size;
            Sizes.TryGetValue(Field.Name, out Size);
            System.Array Values = System.Array.CreateInstance(Field.FieldType.GetElementType(), Math.Max(Size, 1));
            for (int i = 0; i < Values.Length; i++)
                Values.SetValue(Fill(Field.FieldType.GetElementType(), Field.Name + i), i);
            Field.SetValue(Game, Values);
        }

        foreach (string Ball in new[] { "Ball", "BallOpp" })
        {
            Made[Ball].AddComponent(typeof(Rigidbody));
            Made[Ball].AddComponent(typeof(ConstantForce));
        }
        Made["Shadow"].AddComponent(typeof(Renderer));
        Made["ShadowOpp"].AddComponent(typeof(Renderer));
        foreach (string Emitter in Made.Keys.Where(k => k.StartsWith("BallParticles") || k.EndsWith("Flair")))
            Made[Emitter].AddComponent(typeof(ParticleEmitter));
        Made["YourFlair"].AddComponent(typeof(ParticleAnimator));
        Made["OppFlair"].AddComponent(typeof(ParticleAnimator));

        // The first drawer sits open and the others closed; the side tickers sit in.
        for (int i = 0; i < 9; i++)
            Game.Drawers[i].pixelInset = new Rect(i == 0 ? 0 : -150, 0, 150, 0);
        Game.DrawerTickerLeft.pixelInset = new Rect(-154, 0, 0, 0);
        Game.DrawerTickerRight.pixelInset = new Rect(153.5f, 0, 0, 0);

        string[] TopMenus = Groups.Take(Menus.MenuGroups.Length + 3).ToArray();
        foreach (string Name in Made.Keys.Where(n => n != "Camera" && !TopMenus.Contains(n)))
        {
            string Parent = Parents.Where(p => Name.StartsWith(p.Key) && Name != p.Value).OrderByDescending(p => p.Key.Length).Select(p => p.Value).FirstOrDefault()
                ?? Groups.Where(g => Name.StartsWith(g) && Name != g).OrderByDescending(g => g.Length).FirstOrDefault();
            if (Parent != null && Made.ContainsKey(Parent))
                Made[Name].transform.parent = Made[Parent].transform;
        }
        for (int i = 0; i < Buttons.Count; i++)
            ((GUITexture)Made[Buttons[i]].GetComponent(typeof(GUITexture))).pixelInset = new Rect(i % 24 * 20, 300 - i / 24 * 20, 20, 20);

        return Camera;
    }

    static GameObject Make(string Name)
    {
        if (!Made.ContainsKey(Name))
            Made[Name] = new GameObject(Name);
        return Made[Name];
    }

    static Component Element(Type Kind, string Name)
    {
        return Make(Name).GetComponent(Kind) ?? Make(Name).AddComponent(Kind);
    }

    // What the inspector would hold: an object named after the field, or a plain asset.
    static object Fill(Type Kind, string Name)
    {
        if (Kind == typeof(GameObject))
            return Make(Name);
        if (Kind == typeof(Transform))
            return Make(Name).transform;
        if (typeof(Component).IsAssignableFrom(Kind))
            return Element(Kind, Name);
        UnityEngine.Object Asset = (UnityEngine.Object)Activator.CreateInstance(Kind);
        Asset.name = Name;
        return Asset;
    }
}
