/*
 * Checks castle-mode parts one at a time. Each test builds bare objects with Obj, adds the
 * component under test and writes its private fields by name with Set. It then advances time with
 * Run waits or calls the component's methods directly. Covered are the tutorial steps, the
 * first-mission arrow, the enemy spawner's gold and tactics, gold miners and deposit removal,
 * castle destruction, cover point choice and mission logging. Static state such as
 * EnemySpawner.Gold, Manager.victory and GameModel flags is set or reset inside the tests where
 * the outcome depends on it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player.GameScene;

/// <summary>Castle-mode components, built on objects next to scene "Game".</summary>
public class CastleModeTests : GameTest
{
    [Fact]
    public void TutorialStepsAdvanceAtLevelZero()
    {
        StartGame(0);
        TutorialController t = Obj("Tutorial").AddComponent<TutorialController>();
        Text text = Obj("TutorialText").AddComponent<Text>();
        Set(t, "_tutorialText", text);
        var o = new Dictionary<string, GameObject>();
        foreach (string f in new[] { "_castleIcons", "_tutorialTextPanel", "_arrowGoldMiner", "_arrowSoldier", "_gameUI", "_arrowSwipeR", "_arrowSwipeL", "_unitActions", "_arrowAttack" })
        {
            // The same object is stored under its field name so later asserts can read each arrow
            // or panel by that name.
            Set(t, f, o[f] = Obj(f));
        }
        Camera.main.GetComponent<Inertia>().enabled = true; // castle mode pans from the start
        Transform cam = Camera.main.transform;
        Run("wait 1.6");
        Assert.True(o["_arrowSwipeR"].activeSelf && !o["_gameUI"].activeSelf && !o["_unitActions"].activeSelf);
        Assert.Equal("Swipe!", text.text);
        // Camera x 55 switches to the left arrow and x -5 keeps it. Reaching -55 ends the swipe
        // step, 1.1 s before the gold-miner step shows.
        cam.position = new Vector3(55, cam.position.y, cam.position.z);
        Run("wait 0.1");
        Assert.True(o["_arrowSwipeL"].activeSelf && !o["_arrowSwipeR"].activeSelf);
        cam.position = new Vector3(-5, cam.position.y, cam.position.z);
        Run("wait 0.1");
        Assert.True(o["_arrowSwipeL"].activeSelf);
        cam.position = new Vector3(-55, cam.position.y, cam.position.z);
        Run("wait 1.1");
        Assert.Equal("Train 2 Gold Miners", text.text);
        Assert.True(o["_arrowGoldMiner"].activeSelf && o["_gameUI"].activeSelf);

        // Setting the static count to 2 in place of training two miners moves the tutorial on.
        TutorialController.TrainedGoldMiners = 2;
        Run("wait 1.1");
        Assert.Equal("Train 3 Soldiers", text.text);
        // After two taps the soldier arrow is still up, because three soldiers are asked for.
        Run("tap -20 0");
        Run("tap -20 4");
        Assert.True(o["_arrowSoldier"].activeSelf);
        Run("tap -20 8");
        // 26.1 s after the third soldier the unit actions show. The attack arrow follows a second
        // later and hides once the attack choice is raised.
        Run("wait 26.1");
        Assert.True(o["_unitActions"].activeSelf && !o["_arrowAttack"].activeSelf && !o["_tutorialTextPanel"].activeSelf);
        Run("wait 1");
        Assert.True(o["_arrowAttack"].activeSelf);
        GameModel.OnPlayerSelectAttackInvoke();
        Assert.False(o["_arrowAttack"].activeSelf);
    }

    [Fact]
    public void FirstMissionArrowHidesOnMissionPressOrCameraMove()
    {
        StartGame();
        GameObject a = Obj("Arrow");
        a.AddComponent<TutorialArrowFirstMission>();
        Run("wait 0.1");
        // Pressing the mission removes the arrow and sets both GameModel flags.
        GameModel.OnPressMissionInvoke();
        Run("wait 0.1");
        Assert.True(a == null && GameModel.FirstMissionPressed && GameModel.TutorialFinished);

        // TutorialFinished is cleared so the second arrow runs from an unfinished tutorial.
        GameModel.TutorialFinished = false;
        GameObject b = Obj("Arrow");
        b.AddComponent<TutorialArrowFirstMission>();
        Transform root = Camera.main.transform.parent;
        Run("wait 0.1");
        // A camera root move of 9 keeps the arrow, while 11 in total removes it, so the limit lies
        // between the two.
        root.position += new Vector3(9, 0, 0);
        Run("wait 0.1");
        Assert.True(b != null);
        root.position += new Vector3(2, 0, 0);
        Run("wait 0.1");
        Assert.True(b == null);
    }

    /// <summary>
    /// Builds a spawner with TerrorMelee as its only soldier type and a gate at (40, 3, 30). Both
    /// _timerBuildAdd fields are 0, and the miner minimum and extra-miner chance are given.
    /// </summary>
    static EnemySpawner Spawner(int minMiners, float minerChance)
    {
        EnemySpawner s = Obj("EnemySpawner").AddComponent<EnemySpawner>();
        Set(s, "_spawnPos", Obj("EnemyGate", null, new Vector3(40, 3, 30)));
        Set(s, "_unitTypes", new[] { UnitTypes.TerrorMelee });
        Set(s, "_timerBuildAddMin", 0f);
        Set(s, "_timerBuildAddMax", 0f);
        Set(s, "_minGoldMiners", minMiners);
        Set(s, "_additionalGoldMinerChance", minerChance);
        return s;
    }

    [Fact]
    public void EnemySpawnerBuildsFromItsGoldAndAttacks()
    {
        StartGame(1);
        Spawner(0, 1f); // soldiers only, one every 6 s
        // 20 s at one soldier every 6 s gives three builds at 30 gold each.
        Run("wait 20");
        Assert.Equal(10f, EnemySpawner.Gold); // 100 - 3 x 30
        Assert.Equal(TacticTypes.Defend, GameModel.OpponentTactic);
        // The remaining 10 gold was enough to start a 30-gold soldier, ending at -20. The fourth
        // troop switches the enemy to Attack.
        Run("wait 12");
        Assert.Equal(-20f, EnemySpawner.Gold); // the 4th soldier; none once gold ran out
        Assert.Equal(4, GameModel.EnemyTroops.Count);
        Assert.Equal(TacticTypes.Attack, GameModel.OpponentTactic);
    }

    [Theory]
    [InlineData(1, 1, 1f, "GoldMiner(")] // fewer miners than the minimum
    [InlineData(2, 1, 1f, "GoldMinerAlien(")] // level 2 has alien miners
    [InlineData(1, 0, 1f, "TerrorMelee(")] // enough miners, the roll never beats the chance
    [InlineData(1, 0, -1f, "GoldMiner(")] // the roll beats the chance: one more miner
    public void EnemyBuildsMinerOrSoldier(int level, int minMiners, float chance, string unit)
    {
        StartGame(level);
        EnemySpawner s = Spawner(minMiners, chance);
        // One 0.02 s step runs the new spawner for a frame before SpawnUnit is called by hand.
        Run("wait 0.02");
        s.SpawnUnit();
        // The "(" in each expected prefix keeps "GoldMiner(" from matching a GoldMinerAlien clone.
        Assert.StartsWith(unit, GameModel.EnemyTroops[0].name);
    }

    [Fact]
    public void GoldMinersDeliverToTheirSideAndDepositsNearbyAreRemoved()
    {
        StartGame();
        Obj("GoldField", null, new Vector3(-60, 3, 20)).AddComponent<GoldField>();
        // Deposits sit at x 100, 102.6 and 105.2. With the remover at x 99, the first two (1 and
        // 3.6 away) must go and the third (6.2 away) must stay.
        GoldResource[] near = Many(3, i => GameFactory.CreateGameObject("Game/Gold/Gold0", new Vector3(100 + i * 2.6f, 3, 200)).GetComponent<GoldResource>());
        Run("wait 0.1");
        Obj("RemoveCloseGold", null, new Vector3(99, 3, 200)).AddComponent<RemoveCloseGold>();
        Run("wait 6");
        Assert.True(near[0] == null && near[1] == null && near[2] != null);
        Assert.Equal(9, GameModel.GoldResources.Count);

        // The player's side trains one gold miner through CharacterManager. A second miner made by
        // hand is turned into an enemy and given its own gate.
        Set(CharacterManager.Instance, "_units", new[] { UnitTypes.GoldMiner });
        CharacterManager.Instance.OnSelectUnit(0);
        CharacterManager.Instance.SpawnCharacter(Obj("Cell", null, new Vector3(-60, 3, 0)).transform);
        Character enemy = GameFactory.CreateGameObject("Units/GoldMiner", new Vector3(-60, 3, 0)).GetComponent<Character>();
        enemy.SetIsEnemy();
        enemy.SetResourceGatePosition(Obj("Gate", null, new Vector3(-60, 3, 0)).transform);
        // Enemy gold is zeroed and the player's is noted, so each side's gain over the next 15 s
        // can be checked on its own.
        EnemySpawner.Gold = 0;
        int gold = GameModel.Gold;
        Run("wait 15");
        Assert.Single(GameModel.PlayerGoldCollectors);
        // Each side's single miner is expected to bring in between 20 and 34 gold in 15 s.
        Assert.InRange(GameModel.Gold - gold, 20, 34);
        Assert.InRange(EnemySpawner.Gold, 20, 34);
    }

    [Theory]
    [InlineData(0.5f, "Tower", false, 0f)]
    [InlineData(0f, "Tower", true, 90f)]
    [InlineData(-3f, "Castle gate", true, 0f)]
    public void CastleExplodesAtZeroLives(float lives, string name, bool explodes, float fractureYaw)
    {
        StartGame();
        // Manager.victory is cleared first so only this castle can set it.
        Manager.victory = false;
        Castle c = Obj(name, null, new Vector3(40, 3, 30)).AddComponent<Castle>();
        c.tag = "Enemy Castle";
        Set(c, "_victoryOnDestroy", true);
        // The castle is turned to yaw 90. A Tower's fracture copy takes that yaw, while the Castle
        // gate case expects 0.
        c.transform.eulerAngles = new Vector3(0, 90, 0);
        c.fracture = Obj("Fracture", null, new Vector3(0, -50, 0));
        // Lives of 0.5 keep the castle. At 0 or below it is destroyed, the explosion and fracture
        // spawn and, with _victoryOnDestroy, victory is set.
        c.lives = lives;
        Run("wait 0.1");
        Assert.Equal(explodes, c == null);
        Assert.Equal(explodes, Manager.victory);
        Assert.Equal(explodes, GameObject.Find("Explosion(Clone)") != null);
        GameObject f = GameObject.Find("Fracture(Clone)");
        Assert.Equal(explodes, f != null);
        if (explodes) Assert.Equal(fractureYaw, f.transform.eulerAngles.y, 0.01f);
    }

    [Theory]
    [InlineData(-10f, 10f, false)]
    [InlineData(10f, -10f, false)]
    [InlineData(-10f, 10f, true)]
    [InlineData(10f, -10f, true)]
    public void CoverPointIsOnTheFarSideFromTheEnemy(float unitX, float enemyX, bool coverFull)
    {
        StartGame();
        CrouchCover cover = Obj("Cover", null, new Vector3(0, 3, 60)).AddComponent<CrouchCover>();
        cover.CoverPointsToAssign = new[] { Obj("L", cover.transform, new Vector3(-2, 0, 0)).transform, Obj("R", cover.transform, new Vector3(2, 0, 0)).transform };
        Set(cover, "_assignLRPointsAtStart", true);
        Run("wait 0.2");
        // Marks the first L and R points as taken or free, so the choice is checked both when the
        // cover is full and when it has room.
        cover.CoverPointsTakenL[0] = cover.CoverPointsTakenR[0] = coverFull;
        Vector3 p = cover.GetCoverPoint(Obj("Unit", null, new Vector3(unitX, 3, 60)).transform, Obj("Enemy", null, new Vector3(enemyX, 3, 60)).transform);
        // The point must sit on the opposite side of x 0 from the enemy: an enemy at x 10 needs a
        // point with negative x, such as L at -2.
        Assert.True(Math.Sign(p.x) == -Math.Sign(enemyX), "cover point " + p);
    }

    [Fact]
    public void MissionCompletionIsLoggedOnce()
    {
        StartGame();
        // Each call builds a fresh LocationInfo, so a single log line for M1 shows that the
        // once-only rule holds across instances.
        LocationInfo M(string name) => new LocationInfo(name, 0, 0, 0, 0, "", 1, 100, false, 200);
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        // Output is captured to count log lines. finally puts the console back even if a call
        // throws.
        Console.SetOut(log);
        try
        {
            M("M1").OnLogLevelComplete();
            M("M1").OnLogLevelComplete();
            M("M2").OnLogLevelComplete();
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Single(Regex.Matches(log.ToString(), "Completed M1"));
        Assert.Single(Regex.Matches(log.ToString(), "Completed M2"));
    }
}
