/*
 * Keeps a static catalog of unit types. Init fills UnitsInfo with a prefab path, troop cost and
 * build time for each type, and builds fixed groups of types. The pickers draw a uniformly random
 * member of a group, and GetRandomUnit chooses which prisoner group to use from the GameModel
 * level with chance rolls, writing its choice into DefaultUnits. Reinit rolls the tank count for
 * the level into TanksCurrent. Init must run before UnitsInfo or any group is read, since they are
 * null until then.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plain data record for one unit type, filled through the constructor; its fields stay public and
/// writable.
/// </summary>
public class UnitInfo
{
    public string PrefabPath;
    public int TroopCosts;
    public int BuildTime;

    public UnitInfo(string prefabPath, int troopCosts, int buildTime)
    {
        PrefabPath = prefabPath;
        TroopCosts = troopCosts;
        BuildTime = buildTime;
    }
}

public class UnitsRegistry : MonoBehaviour
{
    /// <summary>
    /// GetRandomUnit() replaces this array on every call, so the contents Init gives it last only
    /// until the first random pick.
    /// </summary>
    public static UnitTypes[] DefaultUnits;
    public static UnitTypes[] DesertUnits;
    public static UnitTypes[] IceUnits;
    public static UnitTypes[] AlienUnits;
    public static UnitTypes[] RockyUnits;
    public static UnitTypes[] DesertAllyUnits;
    public static UnitTypes[] EnemyTanks;

    public static UnitTypes[] MainPrisoners;
    public static UnitTypes[] MainPrisonersMasks;
    public static UnitTypes[] MeleePrisoners1;
    public static UnitTypes[] MeleePrisoners2;

    /// <summary>
    /// Set by Reinit to a random count between 0 and a tenth of the level, rounded.
    /// </summary>
    public static int TanksCurrent;
    public static int TanksMax;

    /// <summary>
    /// Rebuilds the catalog and every group from scratch. Each call makes a new dictionary, so
    /// calling Init again does not hit duplicate keys. Within one call, Dictionary.Add throws
    /// ArgumentException if the same type is added twice, so each entry below needs a distinct
    /// UnitTypes value.
    /// </summary>
    public static void Init()
    {
        #region Add all units to dictionary

        UnitsInfo = new Dictionary<UnitTypes, UnitInfo>();

        // Arguments are prefab path, troop cost and build time; each path is the enum name after
        // "Units/".
        UnitsInfo.Add(UnitTypes.GoldMiner, new UnitInfo("Units/GoldMiner", 45, 6));
        UnitsInfo.Add(UnitTypes.UnarmedKnight, new UnitInfo("Units/UnarmedKnight", 30, 6));
        UnitsInfo.Add(UnitTypes.Archer, new UnitInfo("Units/Archer", 70, 7));
        UnitsInfo.Add(UnitTypes.Giant, new UnitInfo("Units/Giant", 120, 7));
        UnitsInfo.Add(UnitTypes.Goblin, new UnitInfo("Units/Goblin", 20, 8));
        UnitsInfo.Add(UnitTypes.Bot, new UnitInfo("Units/Bot", 300, 9));
        UnitsInfo.Add(UnitTypes.Wizard, new UnitInfo("Units/Wizard", 100, 11));
        UnitsInfo.Add(UnitTypes.ShieldKnight, new UnitInfo("Units/ShieldKnight", 80, 12));
        UnitsInfo.Add(UnitTypes.Cavalry, new UnitInfo("Units/Cavalry", 150, 9));
        UnitsInfo.Add(UnitTypes.GoblinCavalry, new UnitInfo("Units/GoblinCavalry", 180, 11));
        UnitsInfo.Add(UnitTypes.EnemyViking, new UnitInfo("Units/EnemyViking", 30, 6));
        UnitsInfo.Add(UnitTypes.GoldMinerAlien, new UnitInfo("Units/GoldMinerAlien", 45, 6));
        UnitsInfo.Add(UnitTypes.BotAlien, new UnitInfo("Units/BotAlien", 300, 9));
        UnitsInfo.Add(UnitTypes.GoblinAlien, new UnitInfo("Units/GoblinAlien", 20, 8));
        UnitsInfo.Add(UnitTypes.GiantAlien, new UnitInfo("Units/GiantAlien", 120, 7));
        // Every entry from Zombie0 through ShieldKnightRed has troop cost 120 and build time 7, so
        // only the entries above this one differ in cost and time.
        UnitsInfo.Add(UnitTypes.Zombie0, new UnitInfo("Units/Zombie0", 120, 7));
        UnitsInfo.Add(UnitTypes.Zombie1, new UnitInfo("Units/Zombie1", 120, 7));
        UnitsInfo.Add(UnitTypes.ZombieShield, new UnitInfo("Units/ZombieShield", 120, 7));
        UnitsInfo.Add(UnitTypes.ZombieShieldFast, new UnitInfo("Units/ZombieShieldFast", 120, 7));
        UnitsInfo.Add(UnitTypes.Spider, new UnitInfo("Units/Spider", 120, 7));
        UnitsInfo.Add(UnitTypes.GiantZombie, new UnitInfo("Units/GiantZombie", 120, 7));
        UnitsInfo.Add(UnitTypes.GiantZombieWeapon, new UnitInfo("Units/GiantZombieWeapon", 120, 7));
        UnitsInfo.Add(UnitTypes.Zombie0Weapon, new UnitInfo("Units/Zombie0Weapon", 120, 7));
        UnitsInfo.Add(UnitTypes.Zombie1Weapon, new UnitInfo("Units/Zombie1Weapon", 120, 7));
        UnitsInfo.Add(UnitTypes.SpikyZombie, new UnitInfo("Units/SpikyZombie", 120, 7));
        UnitsInfo.Add(UnitTypes.GiantSpikyZombie, new UnitInfo("Units/GiantSpikyZombie", 120, 7));
        UnitsInfo.Add(UnitTypes.MuscleZombie, new UnitInfo("Units/MuscleZombie", 120, 7));
        UnitsInfo.Add(UnitTypes.MuscleZombieArmored, new UnitInfo("Units/MuscleZombieArmored", 120, 7));
        UnitsInfo.Add(UnitTypes.MuscleZombieArmoredWeapon, new UnitInfo("Units/MuscleZombieArmoredWeapon", 120, 7));
        UnitsInfo.Add(UnitTypes.Pyro, new UnitInfo("Units/Pyro", 120, 7));
        UnitsInfo.Add(UnitTypes.Rifleman, new UnitInfo("Units/Rifleman", 120, 7));
        UnitsInfo.Add(UnitTypes.ScifiRifleman, new UnitInfo("Units/ScifiRifleman", 120, 7));
        UnitsInfo.Add(UnitTypes.LandShark, new UnitInfo("Units/LandShark", 120, 7));
        UnitsInfo.Add(UnitTypes.GiantArmorZombie, new UnitInfo("Units/GiantArmorZombie", 120, 7));
        UnitsInfo.Add(UnitTypes.LandSharkArmored, new UnitInfo("Units/LandSharkArmored", 120, 7));
        UnitsInfo.Add(UnitTypes.Golem, new UnitInfo("Units/Golem", 120, 7));
        UnitsInfo.Add(UnitTypes.FastRed, new UnitInfo("Units/FastRed", 120, 7));
        UnitsInfo.Add(UnitTypes.GiantRed, new UnitInfo("Units/GiantRed", 120, 7));
        UnitsInfo.Add(UnitTypes.IkkoIkki, new UnitInfo("Units/IkkoIkki", 120, 7));
        UnitsInfo.Add(UnitTypes.GiantNinja, new UnitInfo("Units/GiantNinja", 120, 7));
        UnitsInfo.Add(UnitTypes.ShieldKnightRed, new UnitInfo("Units/ShieldKnightRed", 120, 7));
        // Every entry from here to the end of the table has troop cost 30 and build time 6.
        UnitsInfo.Add(UnitTypes.Knight, new UnitInfo("Units/Knight", 30, 6));
        UnitsInfo.Add(UnitTypes.MuscleGiant, new UnitInfo("Units/MuscleGiant", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantNinjaV2, new UnitInfo("Units/GiantNinjaV2", 30, 6));

        UnitsInfo.Add(UnitTypes.CircleEnemy, new UnitInfo("Units/CircleEnemy", 30, 6));
        UnitsInfo.Add(UnitTypes.CircleEnemyB, new UnitInfo("Units/CircleEnemyB", 30, 6));
        UnitsInfo.Add(UnitTypes.CircleEnemyC, new UnitInfo("Units/CircleEnemyC", 30, 6));
        UnitsInfo.Add(UnitTypes.CircleEnemyD, new UnitInfo("Units/CircleEnemyD", 30, 6));
        UnitsInfo.Add(UnitTypes.CircleEnemyE, new UnitInfo("Units/CircleEnemyE", 30, 6));
        UnitsInfo.Add(UnitTypes.CircleEnemyF, new UnitInfo("Units/CircleEnemyF", 30, 6));

        UnitsInfo.Add(UnitTypes.BadKnight, new UnitInfo("Units/BadKnight", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantB, new UnitInfo("Units/GiantB", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantC, new UnitInfo("Units/GiantC", 30, 6));
        UnitsInfo.Add(UnitTypes.KnightGrey, new UnitInfo("Units/KnightGrey", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantY, new UnitInfo("Units/GiantY", 30, 6));

        UnitsInfo.Add(UnitTypes.AlienGiant, new UnitInfo("Units/AlienGiant", 30, 6));
        UnitsInfo.Add(UnitTypes.AlienRifleman, new UnitInfo("Units/AlienRifleman", 30, 6));
        UnitsInfo.Add(UnitTypes.AlienKnight, new UnitInfo("Units/AlienKnight", 30, 6));

        UnitsInfo.Add(UnitTypes.GiantIce, new UnitInfo("Units/GiantIce", 30, 6));
        UnitsInfo.Add(UnitTypes.SpiderIce, new UnitInfo("Units/SpiderIce", 30, 6));
        UnitsInfo.Add(UnitTypes.IceCircleEnemy, new UnitInfo("Units/IceCircleEnemy", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantStick, new UnitInfo("Units/GiantStick", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantDemon, new UnitInfo("Units/GiantDemon", 30, 6));
        UnitsInfo.Add(UnitTypes.GiantPyramid, new UnitInfo("Units/GiantPyramid", 30, 6));

        UnitsInfo.Add(UnitTypes.TerrorPistolA, new UnitInfo("Units/TerrorPistolA", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorSVD, new UnitInfo("Units/TerrorSVD", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorAK47, new UnitInfo("Units/TerrorAK47", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorMP5K, new UnitInfo("Units/TerrorMP5K", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorMAC10, new UnitInfo("Units/TerrorMAC10", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorAKSU, new UnitInfo("Units/TerrorAKSU", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorShotgunA, new UnitInfo("Units/TerrorShotgunA", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorShotgunB, new UnitInfo("Units/TerrorShotgunB", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorShotgunC, new UnitInfo("Units/TerrorShotgunC", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorM249, new UnitInfo("Units/TerrorM249", 30, 6));

        UnitsInfo.Add(UnitTypes.ArmyShotgunB, new UnitInfo("Units/ArmyShotgunB", 30, 6));
        UnitsInfo.Add(UnitTypes.ArmyM4, new UnitInfo("Units/ArmyM4", 30, 6));

        // TankPZJAG and TankHumvee are added here but belong to no group below, so only a direct
        // UnitsInfo lookup reaches them.
        UnitsInfo.Add(UnitTypes.TankPanzerV, new UnitInfo("Units/TankPanzerV", 30, 6));
        UnitsInfo.Add(UnitTypes.TankPZJAG, new UnitInfo("Units/TankPZJAG", 30, 6));
        UnitsInfo.Add(UnitTypes.TankPZVI, new UnitInfo("Units/TankPZVI", 30, 6));

        UnitsInfo.Add(UnitTypes.TankHumvee, new UnitInfo("Units/TankHumvee", 30, 6));
        UnitsInfo.Add(UnitTypes.TankHunter, new UnitInfo("Units/TankHunter", 30, 6));
        UnitsInfo.Add(UnitTypes.TankGhostWind, new UnitInfo("Units/TankGhostWind", 30, 6));
        UnitsInfo.Add(UnitTypes.TankPyro, new UnitInfo("Units/TankPyro", 30, 6));

        UnitsInfo.Add(UnitTypes.Turret, new UnitInfo("Units/Turret", 30, 6));

        UnitsInfo.Add(UnitTypes.TerrorMeleeWeapon, new UnitInfo("Units/TerrorMeleeWeapon", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorMelee, new UnitInfo("Units/TerrorMelee", 30, 6));
        UnitsInfo.Add(UnitTypes.CopMeleeWeapon, new UnitInfo("Units/CopMeleeWeapon", 30, 6));
        UnitsInfo.Add(UnitTypes.CopMeleeWeaponShield, new UnitInfo("Units/CopMeleeWeaponShield", 30, 6));
        UnitsInfo.Add(UnitTypes.CSMeleeWeaponShieldHeavy, new UnitInfo("Units/CSMeleeWeaponShieldHeavy", 30, 6));

        UnitsInfo.Add(UnitTypes.TerrorMeleeWeaponL, new UnitInfo("Units/TerrorMeleeWeaponL", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorMeleeWeaponLArmored, new UnitInfo("Units/TerrorMeleeWeaponLArmored", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorMeleeWeaponLArmored2, new UnitInfo("Units/TerrorMeleeWeaponLArmored2", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorMeleeWeaponLArmored3, new UnitInfo("Units/TerrorMeleeWeaponLArmored3", 30, 6));

        UnitsInfo.Add(UnitTypes.TerrorAKSUMask, new UnitInfo("Units/TerrorAKSUMask", 30, 6));
        UnitsInfo.Add(UnitTypes.TerrorShotgunAMask, new UnitInfo("Units/TerrorShotgunAMask", 30, 6));

        #endregion

        #region Groups

        // TerrorAK47 appears twice, so a uniform draw from this array picks it with chance 2 in
        // 10, against 1 in 10 for each other type. This holds only until GetRandomUnit() replaces
        // the array.
        DefaultUnits = new UnitTypes[] {
            UnitTypes.TerrorPistolA,
            UnitTypes.TerrorSVD,
            UnitTypes.TerrorAK47,
            UnitTypes.TerrorAK47,
            UnitTypes.TerrorMP5K,
            UnitTypes.TerrorMAC10,
            UnitTypes.TerrorAKSU,
            UnitTypes.TerrorShotgunA,
            UnitTypes.TerrorShotgunB,
            UnitTypes.TerrorM249
        };
        EnemyTanks = new UnitTypes[] {
            UnitTypes.TankPanzerV,
            UnitTypes.TankPZVI,
            UnitTypes.TankHunter,
            UnitTypes.TankGhostWind,
            UnitTypes.TankPyro,
            UnitTypes.Turret
        };
        DesertUnits = new UnitTypes[] {
            UnitTypes.GiantStick,
            UnitTypes.GiantDemon,
            UnitTypes.GiantPyramid
        };
        IceUnits = new UnitTypes[] {
            UnitTypes.GiantIce,
            UnitTypes.SpiderIce,
            UnitTypes.IceCircleEnemy
        };
        AlienUnits = new UnitTypes[] {
            UnitTypes.AlienGiant,
            UnitTypes.AlienRifleman,
            UnitTypes.AlienKnight
        };
        // A one-element group, so a draw from it always returns GiantDemon, which is also in
        // DesertUnits.
        RockyUnits = new UnitTypes[] {
            UnitTypes.GiantDemon
        };
        // GetAllyUnit draws from this group, giving each of its two types an even chance.
        DesertAllyUnits = new UnitTypes[] {
            UnitTypes.ArmyM4,
            UnitTypes.ArmyShotgunB,
        };
        MainPrisoners = new UnitTypes[] {
            UnitTypes.TerrorAKSU,
            UnitTypes.TerrorMeleeWeapon,
            UnitTypes.TerrorMelee,
            UnitTypes.TerrorShotgunA,
            UnitTypes.TerrorMeleeWeaponL,
            UnitTypes.TerrorMeleeWeaponLArmored
        };

        // The fallback pool GetRandomUnit uses at every level; MeleePrisoners2 adds two more melee
        // types to it.
        MeleePrisoners1 = new UnitTypes[] {
            UnitTypes.TerrorMelee
            , UnitTypes.TerrorMeleeWeapon
        };
        MeleePrisoners2 = new UnitTypes[] {
            UnitTypes.TerrorMelee
            , UnitTypes.TerrorMeleeWeapon
            , UnitTypes.TerrorMeleeWeaponL
            , UnitTypes.TerrorMeleeWeaponLArmored
        };
        // Four of these five types are in no other group, so GetRandomUnit can return them only
        // above level 25.
        MainPrisonersMasks = new UnitTypes[] {
            UnitTypes.TerrorMelee,
            UnitTypes.TerrorMeleeWeaponLArmored2,
            UnitTypes.TerrorAKSUMask,
            UnitTypes.TerrorShotgunAMask,
            UnitTypes.TerrorMeleeWeaponLArmored3
        };

        #endregion
    }

    /// <summary>
    /// A tenth of GameModel.Level, rounded to the nearest integer, becomes the top of a random
    /// pick. For example, level 12 gives 1.2, which rounds to 1, and Random.Range(0, 2) then
    /// returns 0 or 1. Level 4 or below rounds to 0, so TanksCurrent is 0.
    /// </summary>
    public static void Reinit()
    {
        int tanksAvailable = Mathf.RoundToInt(GameModel.Level * 0.1f);
        // Integer Random.Range excludes its upper bound, hence the +1 to make the rounded value
        // itself reachable.
        tanksAvailable = UnityEngine.Random.Range(0, tanksAvailable + 1);

        TanksCurrent = tanksAvailable;

        Debug.Log("TanksCurrent=  " + TanksCurrent);
        Debug.Log("TanksMax = " + TanksMax);
    }

    /// <summary>
    /// Integer Random.Range excludes units.Length, so every element is reachable. An empty array
    /// makes index 0 out of range and throws, as does a null array before Init.
    /// </summary>
    static UnitTypes GetRandomUnit(UnitTypes[] units)
    {
        int r = UnityEngine.Random.Range(0, units.Length);
        return units[r];
    }


    public static UnitTypes GetAllyUnit()
    {
        return GetRandomUnit(DesertAllyUnits);
    }

    /// <summary>
    /// The level checks run in order, and each draws its own Random.value, so a failed roll falls
    /// through to the next lower tier. At level 30, masks come about 75% of the time, MainPrisoners
    /// about 0.25 × 0.45 ≈ 11%, MeleePrisoners2 about 0.25 × 0.55 × 0.25 ≈ 3%, and MeleePrisoners1
    /// the rest. At level 5 or below only MeleePrisoners1 is used.
    /// </summary>
    public static UnitTypes GetRandomUnit()
    {
        // Starting from the fallback means DefaultUnits always holds the group chosen by the
        // latest call once it returns.
        DefaultUnits = MeleePrisoners1;
        if (GameModel.Level >25 && UnityEngine.Random.value > 0.25f)
        {
            DefaultUnits = MainPrisonersMasks;
        } else
       if (GameModel.Level > 12 && UnityEngine.Random.value > 0.55f)
        {
            DefaultUnits = MainPrisoners;
        } else
        if (GameModel.Level > 5 && UnityEngine.Random.value > 0.75f)
        {
            DefaultUnits = MeleePrisoners2;
        }
        return GetRandomUnit(DefaultUnits);
    }

    /// <summary>
    /// Null until Init runs. After that, a lookup needs a type that Init added, since the
    /// dictionary indexer throws KeyNotFoundException for any other.
    /// </summary>
    public static Dictionary<UnitTypes, UnitInfo> UnitsInfo = null;
}
