/*
 * Checks the formation screen through the game's text-command driver: what a level shows at start,
 * how unit and tab buttons select and lock, how tapping a formation cell buys a troop and how
 * Clear undoes it. It also checks the gold formula, premium-mode flags and the enemy pools drawn
 * at each level. Each test starts a game, drives it with `Run` commands, then reads `GameModel`
 * and the scene buttons directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FormationTests : GameTest
{
    /// <summary>
    /// Finds the formation button at world position (x, 3, z); `Single` throws if no button, or
    /// more than one, sits exactly there.
    /// </summary>
    static Transform Cell(float x, float z) =>
        FormationButtonsVisuals.Instance.Buttons.Single(b => b.transform.position == new Vector3(x, 3, z)).transform;

    /// <summary>
    /// Reads `activeSelf` of a named child under a button in the scene's button map; `Find` gives
    /// null for a missing child, so a renamed child fails here.
    /// </summary>
    static bool Active(string parent, string child) =>
        Player.GameScene.Buttons[parent].transform.Find(child).gameObject.activeSelf;

    [Fact]
    public void LevelStartsWithTextsGoldEasyModeAndCells()
    {
        StartGame(3);
        string screen = Player.Program.Screen();
        // The gold shown on screen is the model value times 2.5: 532 × 2.5 = 1330.
        Assert.Contains("LevelText: Level 4 | DateText: January 13 2070 | GoldText: 1330", screen);
        Assert.Equal(532, GameModel.Gold);
        Assert.Equal(96, FormationButtonsVisuals.Instance.Buttons.Count(b => b.activeSelf));
        Assert.True(GameModel.EasyModeSet);
        bool easy = GameModel.EasyModePrefs;
        // Rebooting under six different random seeds must keep the same easy-mode value, so it has
        // to come from the saved prefs and not from the random draw.
        for (int seed = 1; seed <= 6; seed++)
        {
            UnityEngine.Random.InitState(seed);
            Player.Program.Boot(PlayerPrefs.FilePath);
            Assert.Equal(easy, GameModel.EasyMode);
        }
    }

    [Fact]
    public void ChoosingUnitMovesHighlightLocksByLevelAndSwitchesTabs()
    {
        StartGame(3);
        Assert.True(Active("Tab1", "NewTabPistol"));
        Assert.True(GameModel.IsTabSquareShown(3));
        Run("press Unit1");
        Assert.Equal(1, CharacterManager.Instance.SelectedUnit);
        Assert.True(Active("Unit1", "Unit1Selected"));
        Assert.False(Active("Unit0", "Unit0Selected"));
        // Tab2 stays locked at this level, so pressing it reports the lock and leaves the tabs
        // unchanged.
        Assert.Contains("Tab2 is not pressable (locked)", Run("press Tab2"));
        Run("press Tab1");
        Assert.False(Active("Tab1", "NewTabPistol"));
        Assert.True(Player.GameScene.Buttons["Unit4"].gameObject.activeInHierarchy);
        Assert.False(Player.GameScene.Buttons["Unit0"].gameObject.activeInHierarchy);
        // Unit5 is shown but not interactable, and pressing it must leave unit 1 selected.
        Assert.False(Player.GameScene.Buttons["Unit5"].interactable);
        Assert.Contains("Unit5 is not pressable (locked)", Run("press Unit5"));
        Assert.Equal(1, CharacterManager.Instance.SelectedUnit);
        Run("press Unit4");
        Assert.Equal(4, CharacterManager.Instance.SelectedUnit);
        // After a reboot the opened tab's marker must stay off, so seeing it is saved and not just
        // held in memory.
        Player.Program.Boot(PlayerPrefs.FilePath);
        Assert.False(Active("Tab1", "NewTabPistol"));
    }

    [Fact]
    public void TappingCellSpendsPriceAndHidesCellButNotWithoutGold()
    {
        StartGame(0);
        // The expected charge is read from the registry, so the test does not change when unit
        // prices are tuned.
        int price = UnitsRegistry.UnitsInfo[UnitTypes.TerrorMelee].TroopCosts;
        Assert.Contains("on FormationButton", Run("tap -20 0"));
        Assert.Equal(400 - price, GameModel.Gold);
        // The on-screen text casts to int after the 2.5 multiply, so odd gold values are
        // truncated.
        Assert.Contains("GoldText: " + (int)((400 - price) * 2.5f), Player.Program.Screen());
        Assert.False(Cell(-20, 0).gameObject.activeSelf);
        Assert.Single(GameModel.PlayerTroops);
        Assert.Equal(new Vector3(-20, 3, 0), GameModel.PlayerTroops[0].position);
        // One gold short of the price: the next tap must buy nothing, change no gold and leave the
        // cell visible.
        GameModel.Gold = price - 1;
        Run("tap -16 0");
        Assert.Equal(price - 1, GameModel.Gold);
        Assert.True(Cell(-16, 0).gameObject.activeSelf);
        Assert.Single(GameModel.PlayerTroops);
    }

    [Fact]
    public void ClearRestoresGoldAndCellsAndRemovesTroops()
    {
        StartGame(0);
        Run("tap -20 0");
        Run("tap -16 4");
        // The troop object is captured before Clear; Unity's overloaded `==` reports a destroyed
        // object as null, which the final assert depends on.
        GameObject troop = GameModel.PlayerTroops[0].gameObject;
        Run("press Clear");
        Assert.Equal(400, GameModel.Gold);
        // Refunded gold is back to 400, shown as 400 × 2.5 = 1000.
        Assert.Contains("GoldText: 1000", Player.Program.Screen());
        Assert.Equal(96, FormationButtonsVisuals.Instance.Buttons.Count(b => b.activeSelf));
        Assert.Empty(GameModel.PlayerTroops);
        Assert.Empty(GameModel.PlayerAllUnits);
        Assert.Empty(GameModel.AllyAllUnits);
        Assert.True(troop == null);
    }

    [Theory]
    [InlineData(10, false, 840)]
    [InlineData(60, false, 2820)]
    [InlineData(23, true, 1412)]
    [InlineData(60, true, 3840)]
    public void ResetGoldByLevelCappedAt55(int level, bool features, int gold)
    {
        GameModel.Level = level;
        GameModel.AddedFeatures = features;
        GameModel.ResetGold();
        Assert.Equal(gold, GameModel.Gold);
    }

    [Fact]
    public void NothingIsBoughtByDefaultAndABoughtModeUnlocksOnlyItself()
    {
        foreach (PremiumModes m in System.Enum.GetValues(typeof(PremiumModes)))
            Assert.False(GameModel.GtPremiumModePurchased(m));
        GameModel.SetPremiumModePurchased(PremiumModes.SniperMode);
        Assert.True(GameModel.GtPremiumModePurchased(PremiumModes.SniperMode));
        Assert.False(GameModel.GtPremiumModePurchased(PremiumModes.RPGMode));
    }

    [Theory]
    [InlineData(5, "TerrorMelee TerrorMeleeWeapon")]
    [InlineData(6, "TerrorMelee TerrorMeleeWeapon TerrorMeleeWeaponL TerrorMeleeWeaponLArmored")]
    [InlineData(13, "TerrorMelee TerrorMeleeWeapon TerrorMeleeWeaponL TerrorMeleeWeaponLArmored TerrorAKSU TerrorShotgunA")]
    [InlineData(26, "TerrorMelee TerrorMeleeWeapon TerrorMeleeWeaponL TerrorMeleeWeaponLArmored TerrorAKSU TerrorShotgunA TerrorMeleeWeaponLArmored2 TerrorMeleeWeaponLArmored3 TerrorAKSUMask TerrorShotgunAMask")]
    public void RandomEnemyUnitPoolsByLevel(int level, string pool)
    {
        GameModel.Level = level;
        UnitsRegistry.Init();
        // Two thousand draws are enough to reach every member of each pool, and comparing the
        // sorted distinct draws against the sorted list fails on a missing type and on an extra
        // one alike.
        var drawn = Enumerable.Range(0, 2000).Select(_ => UnitsRegistry.GetRandomUnit().ToString());
        Assert.Equal(pool.Split(' ').OrderBy(s => s), drawn.Distinct().OrderBy(s => s));
    }
}
