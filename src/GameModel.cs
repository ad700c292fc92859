/*
 * Holds the game's shared state in static members. Values that must survive restarts (level,
 * colours, tutorial and mode flags, premium purchases) are read and written straight through
 * PlayerPrefs, while unit lists, gold and tactics live in memory and are rebuilt by InitGame on
 * each level load. Add and Register methods keep the overlapping unit lists in step, and the
 * Invoke methods raise static events for subscribers. InitGame must run before any troop is added,
 * because the lists start out null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameModel
{
    public delegate void GameEvent();
    const string LEVEL = "LEVEL";
    const string FIRST_LAUNCH = "FIRST_LAUNCH";
    const string FIRST_MISSION_PRESSED = "FIRST_MISSION_PRESSED";
    const string TUTORIAL_FINISHED = "TUTORIAL_FINISHED";
    const string PLAYER_COLOR = "PLAYER_COLOR";
    const string PLAYER_COLOR_SET = "PLAYER_COLOR_SET";
    const string TAB_SHOWN = "TAB_SHOWN";
    const string ADDED_FEATURES_SET = "ADDED_FEATURES_SET";
    const string ADDED_FEATURES = "ADDED_FEATURES";
    const string EASY_MODE_SET = "EASY_MODE_SET";
    const string EASY_MODE = "EASY_MODE";

    public const bool IsAmazon = false;

    public static bool LoggedAppLaunch;

    public static int Gold,
               CurrentLocationIndex;

    public const int
        MaxLevel = 22; //level 22 has no sens since all characters are randomized starting with this level


    public const bool Blood = true;
    public static int EnemyUnitColor;
    public const int MaxEnemyUnits = 90;

    /// <summary>
    /// InitGame raises these to 10 and 6 once Level exceeds 4; nothing in this class lowers them
    /// again, so the higher values stay for the rest of the process.
    /// </summary>
    public static int MinTroopsCountA = 7;
    public static int MinTroopsCountB = 4;

    public static bool CharactersCanDie = true;


    public static int MaxLevelCappedGold = 55;

    public static BackgroundTypes BackgroundType;

    public static TacticTypes PlayerTactic;
    public static TacticTypes OpponentTactic;

    public static List<GoldResource> GoldResources;
    public static List<CrouchCover> CrouchCoverList;

    public static List<Transform> PlayerGoldCollectors;
    public static List<Transform> PlayerTroops;
    public static List<GameObject> PlayerAllUnits;

    public static List<Transform> EnemyGoldCollectors;
    public static List<Transform> EnemyTroops;
    public static List<GameObject> EnemyAllUnits;

    public static List<GameObject> AllyAllUnits;

    public static LocationInfo LocationInfo;

    public static Sprite EnemyHouseSprite;

    public const string PREMIUM_MODE = "PREMIUM_MODE";


    public static void SetPremiumModePurchased(PremiumModes mode)
    {
        // The key is the prefix followed by the enum name, e.g. PREMIUM_MODESniperMode, one flag
        // per mode.
        PlayerPrefsX.SetBool(PREMIUM_MODE + mode, true);
    }

    public static bool GtPremiumModePurchased(PremiumModes mode)
    {
        // In the editor every premium mode counts as bought.
        if (UnityEngine.Application.isEditor)
        {
            return true;
        }
        return PlayerPrefsX.GetBool(PREMIUM_MODE + mode, false);
    }

    public static float LastFPSRecoilTime, FPSModeStartTime;
    public static bool FPSMode;

    public static bool EasyMode;
    public const float GoldFakeMultiplier = 2.5f;
    public const int FakeStartLevel = 0;
    public static int EnemyTanks;
    public static int EnemiesKilled;

    /// <summary>
    /// Called on each level load: clears counters and FPS timing, defaults the player tactic to
    /// Defend and replaces every unit list with a new empty one.
    /// </summary>
    public static void InitGame()
    {
        ResetGold();
        EnemiesKilled = 0;
        FPSMode = false;
        LastFPSRecoilTime = 0;
        FPSModeStartTime = 0;
        PlayerTactic = TacticTypes.Defend;
        GoldResources = new List<GoldResource>();
        PlayerGoldCollectors = new List<Transform>();
        PlayerTroops = new List<Transform>();
        EnemyGoldCollectors = new List<Transform>();
        EnemyTroops = new List<Transform>();
        PlayerAllUnits = new List<GameObject>();
        EnemyAllUnits = new List<GameObject>();
        AllyAllUnits = new List<GameObject>();
        CrouchCoverList = new List<CrouchCover>();


        if (Level > 4)
        {
            MinTroopsCountA = 10;
            MinTroopsCountB = 6;
        }
    }

    public static bool IsTabSquareShown(int index)
    {
        return PlayerPrefsX.GetBool(TAB_SHOWN + index, false);
    }

    public static void SetTabSquareShown(int index)
    {
        PlayerPrefsX.SetBool(TAB_SHOWN + index, true);
    }

    /// <summary>
    /// Starting gold is 400 plus 44 per level, with the level capped at 55, so level 10 gives 840.
    /// With AddedFeatures above level 23, a bonus of 300 plus 12 per uncapped level is added, so
    /// level 60 gives 400 + 2420 + 1020 = 3840.
    /// </summary>
    public static void ResetGold()
    {

        int levelCapped = GameModel.Level;
        int newFeaturesLevelBoost = 0;

        if (levelCapped > MaxLevelCappedGold)
        {
            levelCapped = MaxLevelCappedGold;
        }

        if (AddedFeatures && Level > 23)
        {
            newFeaturesLevelBoost += 300 + Level * 12;
        }


        Gold = 400 + levelCapped * 44 + newFeaturesLevelBoost;
    }

    /// <summary>
    /// These properties write PlayerPrefs on every set and read it on every get, so values are
    /// shared across scenes and app restarts; the second Get argument is the value used when the
    /// key was never saved.
    /// </summary>
    public static int PlayerColor
    {
        set
        {
            PlayerPrefs.SetInt(PLAYER_COLOR, value);
        }

        get
        {
            return PlayerPrefs.GetInt(PLAYER_COLOR, 0);
        }
    }

    public static bool EasyModeSet
    {
        set
        {
            PlayerPrefsX.SetBool(EASY_MODE_SET, value);
        }

        get
        {
            return PlayerPrefsX.GetBool(EASY_MODE_SET, false);
        }
    }

    public static bool EasyModePrefs
    {
        set
        {
            PlayerPrefsX.SetBool(EASY_MODE, value);
        }

        get
        {
            return PlayerPrefsX.GetBool(EASY_MODE, false);
        }
    }

    public static bool AddedFeaturesSet
    {
        get
        {
            return PlayerPrefsX.GetBool(ADDED_FEATURES_SET, false);
        }

        set
        {
            PlayerPrefsX.SetBool(ADDED_FEATURES_SET, value);
        }
    }

    public static bool AddedFeatures
    {
        get
        {
            return PlayerPrefsX.GetBool(ADDED_FEATURES, false);
        }

        set
        {
            PlayerPrefsX.SetBool(ADDED_FEATURES, value);
        }
    }

    public static bool PlayerColorSet
    {
        set
        {
            PlayerPrefsX.SetBool(PLAYER_COLOR_SET, value);
        }

        get
        {
            return PlayerPrefsX.GetBool(PLAYER_COLOR_SET, false);
        }
    }

    public static bool FirstLaunch
    {
        set
        {
            PlayerPrefsX.SetBool(FIRST_LAUNCH, value);
        }

        get
        {
            // Defaults to true, unlike the other flags, so it reads as a first launch until false
            // is stored.
            return PlayerPrefsX.GetBool(FIRST_LAUNCH, true);
        }
    }

    public static bool FirstMissionPressed
    {
        set
        {

            PlayerPrefsX.SetBool(FIRST_MISSION_PRESSED, value);
        }

        get
        {
            return PlayerPrefsX.GetBool(FIRST_MISSION_PRESSED, false);
        }
    }

    public static void OnPressMissionInvoke()
    {
        if (OnPressMission != null)
        {
            OnPressMission();
        }
    }

    public static bool TutorialFinished
    {
        set
        {
            PlayerPrefsX.SetBool(TUTORIAL_FINISHED, value);
        }

        get
        {
            return PlayerPrefsX.GetBool(TUTORIAL_FINISHED, false);
        }
    }

    public static int Level
    {
        set
        {

            PlayerPrefs.SetInt(LEVEL, value);
        }

        get
        {
            // Starts at 0 when never saved; GameController increments it on each win.
            return PlayerPrefs.GetInt(LEVEL, 0);
        }
    }

    /// <summary>
    /// Static events keep their subscribers across scene loads; GameMusic adds its handlers in
    /// OnEnable and removes them in OnDisable.
    /// </summary>
    public static event GameEvent OnPlayerTacticChange,
               OnPlayerAttackStart,
               OnPlayerDefenseStart,
               OnPlayerIdleStart,
               OnOpponentTacticChange,
               OnOpponentAttackStart,
               OnOpponentDefenseStart,
               OnOpponentIdleStart,
               OnPressMission,
               OnPlayerWin,
               OnStart;

    /// <summary>
    /// Player troops go into three lists, as troops, as allies and as player units.
    /// RegisterPlayerTroopDeath removes from the same three; List.Remove takes only the first match
    /// and ignores a missing entry.
    /// </summary>
    public static void AddPlayerTroop(Transform troop)
    {
        PlayerTroops.Add(troop);

        AllyAllUnits.Add(troop.gameObject);

        PlayerAllUnits.Add(troop.gameObject);
    }

    /// <summary>
    /// EnemyTroops emptying is the win condition checked by GameController, and EnemyAllUnits is
    /// the list a rocket explosion damages.
    /// </summary>
    public static void AddEnemyTroop(Transform troop)
    {
        EnemyTroops.Add(troop);
        EnemyAllUnits.Add(troop.gameObject);
    }

    public static void AddAllyTroop(Transform troop)
    {
        AllyAllUnits.Add(troop.gameObject);
    }

    public static void RegisterPlayerTroopDeath(Transform troop)
    {
        PlayerTroops.Remove(troop);
        AllyAllUnits.Remove(troop.gameObject);
        PlayerAllUnits.Remove(troop.gameObject);
    }

    public static void RegisterAllyTroopDeath(Transform troop)
    {

        AllyAllUnits.Remove(troop.gameObject);
    }

    public static void RegisterEnemyTroopDeath(Transform troop)
    {
        EnemyTroops.Remove(troop);
        EnemyAllUnits.Remove(troop.gameObject);
    }

    public static void OnPlayerWinInvoke()
    {
        // Each invoker checks for null because raising an event with no subscribers would throw
        // NullReferenceException.
        if (OnPlayerWin != null)
        {
            OnPlayerWin();
        }
    }

    public static void OnStartInvoke()
    {
        if (OnStart != null)
        {
            OnStart();
        }
    }

    /// <summary>
    /// Raises the tactic-change event but leaves PlayerTactic unchanged, unlike the attack and
    /// defence invokers.
    /// </summary>
    public static void OnPlayerSelectIdleInvoke()
    {
        if (OnPlayerTacticChange != null)
        {
            OnPlayerTacticChange();
        }

        if (OnPlayerIdleStart != null)
        {
            OnPlayerIdleStart();
        }
    }

    public static void OnOpponentSelectIdleInvoke()
    {
        if (OnOpponentTacticChange != null)
        {
            OnOpponentTacticChange();
        }

        if (OnOpponentIdleStart != null)
        {
            OnOpponentIdleStart();
        }
    }

    public static void OnPlayerSelectDefenseInvoke()
    {
        PlayerTactic = TacticTypes.Defend;

        if (OnPlayerTacticChange != null)
        {
            OnPlayerTacticChange();
        }

        if (OnPlayerDefenseStart != null)
        {
            OnPlayerDefenseStart();
        }
    }

    public static void OnPlayerSelectAttackInvoke()
    {
        // The tactic is stored before the events fire, so handlers reading PlayerTactic already
        // see Attack.
        PlayerTactic = TacticTypes.Attack;

        if (OnPlayerTacticChange != null)
        {
            OnPlayerTacticChange();
        }

        if (OnPlayerAttackStart != null)
        {
            OnPlayerAttackStart();
        }
    }

    public static void OnOpponentSelectDefenseInvoke()
    {
        OpponentTactic = TacticTypes.Defend;

        if (OnOpponentTacticChange != null)
        {
            OnOpponentTacticChange();
        }

        if (OnOpponentDefenseStart != null)
        {
            OnOpponentDefenseStart();
        }
    }

    public static void OnOpponentSelectAttackInvoke()
    {
        // OpponentTactic has no default in InitGame, so it keeps its last stored value across
        // level loads.
        OpponentTactic = TacticTypes.Attack;

        if (OnOpponentTacticChange != null)
        {
            OnOpponentTacticChange();
        }

        if (OnOpponentAttackStart != null)
        {
            OnOpponentAttackStart();
        }
    }


    public static void StartGame()
    {

    }
}
