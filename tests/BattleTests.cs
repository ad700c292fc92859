/*
 * Drives whole battles through the text commands that Run takes (tap a cell, press a named button,
 * wait seconds, drag). It then checks GameModel state, which panels are active, Time.timeScale,
 * PlayerPrefs and the screen text that Run and Player.Program.Screen return. Each test starts with
 * StartGame at a level, after marking any premium mode as bought, and most then place troops and
 * start the battle through Battle. Until polls a condition between 0.1 s waits. CrosshairRay,
 * Crosshair and AimAtEnemy steer the sniper or rocket camera until its centre ray hits an enemy.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Player.GameScene;

public class BattleTests : GameTest
{
    /// <summary>
    /// Single throws when no panel or more than one has this name, so a missing or duplicated panel
    /// fails the test at once.
    /// </summary>
    static GameObject Panel(string name) => Player.GameScene.Panels.Single(p => p.name == name);

    /// <summary>
    /// Stops as soon as done is true or about seconds / 0.1 waits have run. It never asserts, so
    /// each caller checks the outcome itself afterwards.
    /// </summary>
    static void Until(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) Run("wait 0.1");
    }

    /// <summary>
    /// Invariant culture keeps a dot as the decimal sign in command text whatever the machine's
    /// culture, so 12.5 is written as "12.5".
    /// </summary>
    static string F(float v) => v.ToString(System.Globalization.CultureInfo.InvariantCulture);

    static Ray CrosshairRay() => Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0));

    /// <summary>Where the crosshair's ray is at a unit's mid-height.</summary>
    static Vector3 Crosshair()
    {
        Ray ray = CrosshairRay();
        // Solves origin.y + t * direction.y = 4 for t. With the camera at height 25 and
        // direction.y -0.5, t = (4 - 25) / -0.5 = 42.
        return ray.GetPoint((4 - ray.origin.y) / ray.direction.y);
    }

    /// <summary>
    /// Drags the sniper or rocket view until the crosshair's ray hits an enemy: small down-drags
    /// tilt the view nearer, while side-drags follow the enemies' mean x.
    /// </summary>
    static RaycastHit AimAtEnemy()
    {
        RaycastHit hit = default;
        // The raycast runs before the membership check and fills hit, so when the loop ends on an
        // enemy that same hit is returned. 80 drags is the cap.
        for (int i = 0; i < 80 && !(Physics.Raycast(CrosshairRay(), out hit) && GameModel.EnemyAllUnits.Contains(hit.transform.gameObject)); i++)
        {
            // dx is the sideways gap from the crosshair to the enemies' mean x. Dividing by 0.06
            // turns it into the drag's first number: a gap of 3 gives "drag 50 -20".
            float dx = GameModel.EnemyAllUnits.Average(e => e.transform.position.x) - Crosshair().x;
            Run($"drag {F(dx / 0.06f)} -20");
        }
        // Fails the test when all 80 drags pass without hitting an enemy.
        Assert.Contains(hit.transform.gameObject, GameModel.EnemyAllUnits);
        return hit;
    }

    /// <summary>Places troops on the given cells and starts the battle.</summary>
    static void Battle(params (int x, int z)[] cells)
    {
        // Taps run in the order given, and the tests rely on PlayerTroops following that order,
        // reading [0] and [1] as the first and second cell.
        foreach (var c in cells) Run($"tap {c.x} {c.z}");
        Run("press Battle");
    }

    [Fact]
    public void BattleWithoutTroopsShowsNotificationAndPausesUntilOk()
    {
        StartGame(0);
        Run("press Battle");
        Assert.True(Panel("NotificationWindow").activeInHierarchy);
        Assert.Contains("Please add more soldiers first!", Run("wait 1"));
        Assert.Equal(0, Time.timeScale);
        Assert.Empty(GameModel.EnemyTroops);
        Run("press OK");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Panel("NotificationWindow").activeInHierarchy);
        Assert.True(Panel("GameUI").activeSelf);
    }

    [Fact]
    public void BattleSpawnsArmiesAndGivesAttackOrder()
    {
        StartGame(0);
        Battle((-20, 0));
        // Right after the press the player's side still holds Defend. The switch to Attack and the
        // enemy spawn come within the next 0.3 s.
        Assert.Equal(TacticTypes.Defend, GameModel.PlayerTactic);
        Assert.True(Panel("BattleUI").activeSelf);
        Assert.False(Panel("GameUI").activeSelf);
        Run("wait 0.3");
        Assert.NotEmpty(GameModel.EnemyTroops);
        Assert.True(GameModel.AllyAllUnits.Count > GameModel.PlayerAllUnits.Count);
        Assert.Equal(TacticTypes.Attack, GameModel.PlayerTactic);
        Assert.Equal(TacticTypes.Attack, GameModel.OpponentTactic);
    }

    /// <summary>
    /// The cases expect the level's colour, moved on past the player's colour when the two match;
    /// level 9 with player 9 wraps to 0.
    /// </summary>
    [Theory]
    [InlineData(2, 0, 2)]
    [InlineData(13, 3, 4)] // the level wraps to 3, the player's colour is skipped
    [InlineData(9, 9, 0)]
    public void EnemyColourFollowsLevelAndSkipsPlayerColour(int level, int playerColor, int enemyColor)
    {
        StartGame(level);
        // Set after StartGame and before Battle, since the enemy colour is already fixed once
        // Battle returns.
        GameModel.PlayerColor = playerColor;
        Battle((-20, 0));
        Assert.Equal(enemyColor, GameModel.EnemyUnitColor);
        Run("wait 0.1");
        // Assert.Same compares references, so the Body renderer must use the very shared material
        // from MaterialsSettings, not a copy.
        Func<Transform, Material> worn = u => u.Find("Body").GetComponent<Renderer>().sharedMaterial;
        Assert.Same(MaterialsSettings.Instance.Materials[enemyColor], worn(GameModel.EnemyAllUnits[0].transform));
        Assert.Same(MaterialsSettings.Instance.Materials[playerColor], worn(GameModel.PlayerTroops[0]));
    }

    [Fact]
    public void UnitsTargetNearestUnitOfOtherSide()
    {
        StartGame(0);
        Battle((-44, -16), (0, 12));
        // far was placed at (-44, -16) and near at (0, 12). Every enemy is expected to pick near.
        Transform far = GameModel.PlayerTroops[0], near = GameModel.PlayerTroops[1];
        // 0.8 s gives the units time to choose targets before they are read.
        Run("wait 0.8");
        foreach (GameObject e in GameModel.EnemyAllUnits)
            Assert.Same(near, e.GetComponent<BaseCharacter>().currentTarget);
        // near's target must be whichever enemy is closest to it by straight-line distance at this
        // moment.
        Transform nearestEnemy = GameModel.EnemyAllUnits.OrderBy(e => Vector3.Distance(e.transform.position, near.position)).First().transform;
        Assert.Same(nearestEnemy, near.GetComponent<BaseCharacter>().currentTarget);
    }

    [Fact]
    public void VictorySavesNextLevelAndLoadsIt()
    {
        StartGame(0);
        // Six troops on one row are expected to win level 0 within 20 s.
        Battle((-44, -16), (-40, -16), (-36, -16), (-32, -16), (-28, -16), (-24, -16));
        Until(() => Panel("VictoryUI").activeSelf, 20);
        Assert.Empty(GameModel.EnemyTroops);
        // A saved LEVEL of 1 is shown as "Level 2" after the reload, just as a saved 20 shows
        // "Level 21" in the defeat test.
        Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
        Assert.Contains("Victory!", Player.Program.Screen());
        // After 2.8 s the victory panel is still up, so the reload comes later. The loop below
        // then steps 0.02 s at a time until the screen drops "Victory!".
        Run("wait 2.8");
        Assert.True(Panel("VictoryUI").activeSelf);
        string screen = Run("wait 0.02");
        while (screen.Contains("Victory!")) screen = Run("wait 0.02"); // the last wait ends on the reload's frame
        Assert.Contains("LevelText: Level 2", screen);
        Assert.Contains("Unit0 TerrorMelee 75", screen);
        Assert.True(Panel("GameUI").activeSelf);
        // After the reload the level starts with 444 gold, against the 400 that a level-0 restart
        // gives in PauseResumeAndRestart.
        Assert.Equal(444, GameModel.Gold);
    }

    [Fact]
    public void DefeatKeepsLevelAndReloadsIt()
    {
        StartGame(20);
        Battle((-20, 0));
        // Level 20 with a single troop is expected to lose. The next 0.1 s passes before the
        // enemies' positions are recorded.
        Until(() => GameModel.PlayerTroops.Count == 0, 20);
        Run("wait 0.1");
        // Only units with a Character component are recorded. The null check below skips any
        // destroyed since, which Unity-style objects report as null.
        var idle = GameModel.EnemyAllUnits.Where(e => e.GetComponent<Character>() != null).ToDictionary(e => e, e => e.transform.position);
        Until(() => Panel("YouLostUI").activeSelf, 20);
        foreach (var e in idle.Where(e => e.Key != null)) Assert.Equal(e.Value, e.Key.transform.position); // the enemies obey the idle order
        Assert.Empty(GameModel.PlayerTroops);
        Assert.NotEmpty(GameModel.EnemyTroops);
        // Defeat leaves the saved level at 20.
        Assert.Equal(20, PlayerPrefs.GetInt("LEVEL"));
        Run("wait 0.6");
        Assert.Contains("LevelText: Level 21", Player.Program.Screen());
        Assert.True(Panel("GameUI").activeSelf);
        // The reload clears the enemy troops again.
        Assert.Empty(GameModel.EnemyTroops);
    }

    [Fact]
    public void PauseResumeAndRestart()
    {
        StartGame(0);
        Battle((-20, 0));
        Run("press Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Panel("PauseUI").activeSelf);
        Assert.False(Panel("BattleUI").activeSelf);
        Run("press Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Panel("BattleUI").activeSelf);
        Assert.False(Panel("PauseUI").activeSelf);
        Run("press Pause");
        // Restart from the pause menu must also put timeScale back to 1, clear the placed troops
        // and bring gold back to 400.
        Run("press Restart");
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(GameModel.PlayerTroops);
        Assert.Equal(400, GameModel.Gold);
        Assert.True(Panel("GameUI").activeSelf);
        Assert.False(Panel("PauseUI").activeSelf);
    }

    [Fact]
    public void UnboughtModeAsksBillingAndIsNotEntered()
    {
        StartGame(5);
        Battle((-20, 0));
        // At level 5 the Sniper button is not shown at all. At level 6 it is shown, but pressing
        // it asks for a purchase instead of entering the mode.
        Assert.Contains("Sniper is not pressable (not shown)", Run("press Sniper"));
        StartGame(6);
        Battle((-20, 0));
        var log = new StringWriter();
        TextWriter old = Console.Out;
        // Console output is captured to read the purchase request. finally restores the old writer
        // even if the press throws.
        Console.SetOut(log);
        try { Run("press Sniper"); }
        finally { Console.SetOut(old); }
        Assert.Contains("[IAP] Purchase SniperMode requested", log.ToString());
        Assert.True(Panel("BattleUI").activeSelf);
        Assert.False(Panel("SniperUI").activeSelf);
        Assert.False(GameModel.FPSMode);
        Assert.False(GameModel.GtPremiumModePurchased(PremiumModes.SniperMode));
    }

    [Fact]
    public void SniperShotKillsEnemyAndEmptyMagazineNeedsReload()
    {
        // The purchase is marked before StartGame, so the mode is already bought when the game
        // starts.
        GameModel.SetPremiumModePurchased(PremiumModes.SniperMode);
        StartGame(6);
        Battle((-44, -16), (-44, -12), (-44, -8));
        Run("wait 5");
        Run("press Sniper");
        Assert.True(Panel("SniperUI").activeSelf);
        Run("wait 1"); // the camera sinks to height 25
        Assert.True(Crosshair().z > 12); // beyond the far row; dragging down tilts the view nearer
        GameObject enemy = AimAtEnemy().transform.gameObject;
        Character target = enemy.GetComponent<Character>();
        Run("press SniperShoot");
        Assert.DoesNotContain(enemy, GameModel.EnemyAllUnits);
        Assert.True(target.lives < 1);
        // The first shot plus these four use up the five bullets shown by SniperBullet0..4, so a
        // sixth press finds the button hidden.
        for (int i = 0; i < 4; i++) Run("press SniperShoot");
        Assert.Contains("SniperShoot is not pressable (not shown)", Run("press SniperShoot"));
        Func<int> bullets = () => Enumerable.Range(0, 5).Count(i => Panel("SniperUI").transform.Find("SniperBullet" + i).gameObject.activeSelf);
        Assert.Equal(0, bullets());
        Run("press SniperReload");
        // Reload refills all five icons and swaps the Reload button back for Shoot.
        Assert.Equal(5, bullets());
        Assert.True(Player.GameScene.Buttons["SniperShoot"].gameObject.activeSelf);
        Assert.False(Player.GameScene.Buttons["SniperReload"].gameObject.activeSelf);
    }

    [Fact]
    public void RocketExplodesOnImpactAndKillsEnemyNearby()
    {
        GameModel.SetPremiumModePurchased(PremiumModes.RPGMode);
        StartGame(6);
        Battle((-44, -16), (-44, -12), (-44, -8));
        Run("wait 5");
        Run("press Rocket");
        Assert.True(GameObject.Find("RocketMode").activeSelf);
        Run("wait 1");
        RaycastHit aim = AimAtEnemy();
        GameObject enemy = aim.transform.gameObject;
        Character target = enemy.GetComponent<Character>();
        Vector3 forward = Camera.main.transform.forward;
        Run("press RocketShoot");
        Transform rocket = GameObject.Find("Rocket(Clone)").transform;
        // A dot product above 0.99999 means the rocket leaves along the camera's forward
        // direction, less than about a quarter degree off.
        Assert.True(Vector3.Dot(forward, rocket.forward) > 0.99999f);
        // Still at full 20 lives: the rocket has not reached the target yet.
        Assert.Equal(20, target.lives);
        // rocket == null turns true once the rocket object is destroyed on impact, which must
        // happen within 3 s.
        Until(() => rocket == null, 3);
        Vector3 impact = GameObject.Find("Explosion2(Clone)").transform.position;
        // The explosion must land within 2 units of where the crosshair ray met the enemy.
        Assert.True(Vector3.Distance(aim.point, impact) < 2, aim.point + " " + impact);
        Run("wait 0.1");
        Assert.True(target.lives < 1);
        Assert.DoesNotContain(enemy, GameModel.EnemyAllUnits);

        // a rocket that drops low just before a wall explodes once
        GameObject.Find("Explosion2(Clone)").name = "FirstExplosion";
        // Renaming the first explosion leaves only new explosions to find. The wall's centre is
        // 1.3 ahead of the rocket placed at z 100, which faces +z with Quaternion.identity.
        Obj("Wall", null, new Vector3(0, 3, 101.3f)).AddComponent<BoxCollider>();
        UnityEngine.Object.Instantiate(Player.Prefabs.Rocket, new Vector3(0, 3, 100), Quaternion.identity);
        Run("wait 0.02");
        GameObject.Find("Explosion2(Clone)").name = "SecondExplosion";
        // The second explosion is renamed, so any further "Explosion2(Clone)" would be a duplicate
        // from the same rocket.
        Assert.Null(GameObject.Find("Explosion2(Clone)"));
    }

    [Fact]
    public void UnitCampsBehindCoverForTheWholeCampTimeEachTime()
    {
        StartGame();
        CrouchCover cover = Obj("Cover", null, new Vector3(0, 3, 60)).AddComponent<CrouchCover>();
        cover.CoverPointsToAssign = new[] { Obj("L", cover.transform, new Vector3(-2, 0, 0)).transform, Obj("R", cover.transform, new Vector3(2, 0, 0)).transform };
        Set(cover, "_assignLRPointsAtStart", true);
        // A distant enemy troop at x 40 gives the unit an opponent to run toward.
        GameModel.AddEnemyTroop(Obj("Target", null, new Vector3(40, 3, 60)).transform);
        Character unit = GameFactory.CreateGameObject("Units/TerrorMelee", new Vector3(-6, 3, 60)).GetComponent<Character>();
        // Min and max camp time are both 1 s, which fixes each camp at exactly one second.
        Set(unit, "_minCampTime", 1f);
        Set(unit, "_maxCampTime", 1f);
        Run("wait 0.2");
        for (int camp = 0; camp < 2; camp++)
        {
            // The cooldown is set to -1 before each run so that both passes may camp.
            Set(unit, "_campCooldown", -1f);
            unit.StartRunToOpponent();
            Until(() => unit.agent.isStopped, 2);
            // The unit must still be stopped 0.8 s into its 1 s camp, and moving again within the
            // next second, on both passes.
            Run("wait 0.8");
            Assert.True(unit.agent.isStopped, "camp " + camp);
            Until(() => !unit.agent.isStopped, 1);
        }
    }

    [Fact]
    public void WizardSummonsSkeletonsOfItsSide()
    {
        StartGame();
        Character wizard = GameFactory.CreateGameObject("Units/Wizard", new Vector3(0, 3, 60)).GetComponent<Character>();
        wizard.gameObject.AddComponent<Animator>();
        wizard.wizard = true;
        wizard.skeleton = (GameObject)Resources.Load("Units/TerrorMelee");
        wizard.skeletonAmount = 2;
        // The 10 s wait between summons keeps the 3 s run to one summon. Exactly two skeletons are
        // expected, both counted with the player's troops like the wizard itself.
        wizard.newSkeletonsWaitTime = 10;
        wizard.spawnEffect = Obj("SpawnEffect", wizard.transform).AddComponent<ParticleSystem>();
        Set(wizard, "_skeletonSpawnPos", Obj("SpawnPos", wizard.transform, new Vector3(0, 0, 2)).transform);
        Run("wait 3");
        Assert.Equal(2, GameModel.PlayerTroops.Count);
        Assert.All(GameModel.PlayerTroops, s => Assert.StartsWith("TerrorMelee", s.name));
    }

    [Fact]
    public void HealingRestoresUnitsInRangeThenRecharges()
    {
        GameModel.SetPremiumModePurchased(PremiumModes.HealingMode);
        StartGame(0);
        Battle((-20, 0));
        Run("press Healing");
        Assert.True(Panel("HealingTutorial").activeSelf);
        Character unit = GameModel.PlayerTroops[0].GetComponent<Character>();
        Func<string> tapUnit = () => Run($"tap {F(unit.transform.position.x)} {F(unit.transform.position.z)}");
        unit.Damage(5);
        Assert.True(unit.health.activeSelf);
        Assert.Equal(15, unit.healthbar.GetComponent<UnityEngine.UI.Slider>().value);
        // With healing mode open, tapping the unit's cell heals it back to 20 and uses up the
        // charge, turning the glow off.
        tapUnit();
        Assert.Equal(20, unit.lives);
        Assert.Equal(20, unit.healthbar.GetComponent<UnityEngine.UI.Slider>().value);
        Assert.False(GameUI.Instance.HealthBarGlow.activeSelf);
        unit.Damage(5);
        // While the charge refills, a second tap leaves lives at 15.
        tapUnit();
        Assert.Equal(15, unit.lives);
        // 3.4 s refill the HealthSlider above 0.99 and bring the glow back, so the next tap heals
        // to startLives.
        Run("wait 3.4");
        Assert.True(GameUI.Instance.HealthBarGlow.activeSelf);
        Assert.True(GameUI.Instance.HealthSlider.value > 0.99f);
        tapUnit();
        Assert.Equal(unit.startLives, unit.lives);
    }
}
