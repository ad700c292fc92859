/*
 * Checks scene props: obstacle layouts are seeded per level, overlap-cleaner components destroy
 * only the props their rules match, an energy ball hits a nearby enemy, and the random-look
 * components each apply exactly one of their configured options. Components are added to objects
 * built in the test, and their private fields are filled by reflection through `Set`, then one
 * short wait lets their startup code run.
 */
using System.Text;
using UnityEngine;
using Xunit;
using static Player.GameScene;

/// <summary>Obstacles, overlap cleanup and random looks.</summary>
public class PropsTests : GameTest
{
    /// <summary>
    /// Joins the positions of every generated obstacle into one string, as a fingerprint that can
    /// be compared across restarts.
    /// </summary>
    static string Obstacles()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Transform t in GameObject.Find("ObstaclesGenerator").transform) sb.Append(t.position);
        return sb.ToString();
    }

    [Fact]
    public void ObstaclesKeptAcrossReloadsOfOneLevel()
    {
        StartGame(3);
        string first = Obstacles();
        Assert.Equal(20, GameObject.Find("ObstaclesGenerator").transform.childCount);
        // Restarting the same level must give the identical layout string.
        GameController.Instance.OnRestart();
        Run("wait 0.5");
        Assert.Equal(first, Obstacles());
        // Changing the level must still give 20 obstacles, but a different layout.
        GameModel.Level = 4;
        GameController.Instance.OnRestart();
        Run("wait 0.5");
        Assert.Equal(20, GameObject.Find("ObstaclesGenerator").transform.childCount);
        Assert.NotEqual(first, Obstacles());
    }

    [Theory]
    [InlineData("DestroyOverlapping", "RoadItem", -1, 0, true)]
    [InlineData("DestroyOverlapping", "Wall", 1, 0, true)]
    [InlineData("DestroyOverlapping", "Wall", -1, 0, false)]
    [InlineData("DestroyOverlapping", "Fence", 0, 0, false)]
    [InlineData("DestroyOverlappingFence", "Fence", 0, 0, true)]
    [InlineData("DestroyOverlappingForward", "RoadItem", 0, 0.5f, true)]
    [InlineData("DestroyOverlappingForward", "RoadItem", 0, -0.5f, false)]
    [InlineData("DestroyOverlappingForward", "RoadItem", 0, 1.5f, false)]
    [InlineData("DestroyOverlappingForwardWExclusion", "RoadItem", 0, 0.5f, true)]
    [InlineData("DestroyOverlappingForwardWExclusion", "Excluded", 0, 0.5f, false)]
    public void OverlapCleanupRemovesTheRightProps(string cleaner, string tag, float x, float z, bool removed)
    {
        StartGame();
        // The cleaner is a 4 × 4 × 4 trigger box and the prop a 0.5 cube; each row sets the prop's
        // offset from the box and its tag, then expects it destroyed or kept.
        GameObject c = Obj("Cleaner", null, new Vector3(0, 50, 100));
        BoxCollider box = c.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(4, 4, 4);
        GameObject prop = Obj("Prop", null, new Vector3(x, 50, 100 + z));
        prop.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        // "Excluded" is not a scene tag: such a prop is tagged `RoadItem` like the row above it,
        // so only the exclusion list differs between the two rows.
        prop.tag = tag == "Excluded" ? "RoadItem" : tag;
        // Looks the cleaner type up by name in the game assembly; a misspelt name gives null, and
        // adding the component then fails.
        Component comp = c.AddComponent(typeof(GameController).Assembly.GetType(cleaner));
        // Fills the exclusion list before the wait, so it is in place before the cleaner starts
        // work.
        if (tag == "Excluded") Set(comp, "_exclusions", new[] { prop });
        Run("wait 0.1");
        Assert.Equal(removed, prop == null);
    }

    [Fact]
    public void EnergyBallFliesToTheNearestEnemyAndHurtsIt()
    {
        StartGame();
        // The caster and the enemy stand 12 apart on the same line, with the enemy the only target
        // added as an enemy troop.
        Character caster = GameFactory.CreateGameObject("Units/TerrorMelee", new Vector3(0, 3, 60)).GetComponent<Character>();
        Set(caster.gameObject.AddComponent<ShootEnergyBall>(), "_character", caster);
        Character enemy = GameFactory.CreateGameObject("Units/TerrorMelee", new Vector3(12, 3, 60)).GetComponent<Character>();
        GameModel.AddEnemyTroop(enemy.transform);
        // After 2.1 seconds one ball must exist, and after 1.5 more it must be gone, its hit
        // leaving the enemy's lives between 6 and 13.
        Run("wait 2.1");
        GameObject ball = GameObject.Find("EnergyBall(Clone)");
        Assert.NotNull(ball);
        Run("wait 1.5");
        Assert.True(ball == null);
        Assert.InRange(enemy.lives, 6, 13);
    }

    [Fact]
    public void RandomLooksPickOneOption()
    {
        StartGame();
        GameObject go = Obj("Prop", null, new Vector3(0, 50, 100));
        Material[] materials = Many(3, i => Asset<Material>("M" + i));
        Mesh[] meshes = Many(3, i => Asset<Mesh>("Mesh" + i));
        Sprite[] sprites = Many(3, i => Asset<Sprite>("S" + i));
        GameObject[] weapons = Many(3, i => Obj("Weapon" + i, go.transform));
        // The cliff templates are placed far below the play area; only their clones are checked.
        GameObject[] cliffs = Many(3, i => Obj("Cliff" + i, null, new Vector3(0, -50, 0)));
        MeshRenderer renderer = Obj("Body", go.transform).AddComponent<MeshRenderer>();
        MeshFilter filter = Obj("Mesh", go.transform).AddComponent<MeshFilter>();
        SpriteRenderer sprite = Obj("Sprite", go.transform).AddComponent<SpriteRenderer>();
        SetRandomMaterial material = go.AddComponent<SetRandomMaterial>();
        Set(material, "_meshRenderers", new Renderer[] { renderer });
        Set(material, "_materialsToSet", materials);
        Set(go.AddComponent<SetRandomMesh>(), "_meshFilter", filter);
        Set(go.GetComponent<SetRandomMesh>(), "_meshes", meshes);
        Set(go.AddComponent<RandomSprite>(), "_spriteRenderer", sprite);
        Set(go.GetComponent<RandomSprite>(), "_sprites", sprites);
        AddRandomMeleeWeaponPrefabs weapon = go.AddComponent<AddRandomMeleeWeaponPrefabs>();
        Set(weapon, "_weapons", weapons);
        GameObject cliff = Obj("Cliffs", null, new Vector3(5, 3, 90));
        cliff.transform.eulerAngles = new Vector3(0, 30, 0);
        Set(cliff.AddComponent<CreateCliffsPrefab>(), "_prefabs", cliffs);
        Run("wait 0.1");

        Assert.Same(materials[material.Index], renderer.sharedMaterial);
        Assert.Contains(filter.sharedMesh, meshes);
        Assert.Contains(sprite.sprite, sprites);
        // Exactly one weapon child stays active, the one at the component's chosen index.
        for (int i = 0; i < 3; i++) Assert.Equal(i == weapon.Index, weapons[i].activeSelf);
        Assert.Equal(1, cliff.transform.childCount);
        Transform made = cliff.transform.GetChild(0);
        Assert.Contains(made.name, new[] { "Cliff0(Clone)", "Cliff1(Clone)", "Cliff2(Clone)" });
        // The spawned cliff takes the spawner's position and its 30° yaw.
        Assert.Equal(new Vector3(5, 3, 90), made.position);
        Assert.Equal(30f, made.eulerAngles.y, 0.01f);
    }
}
