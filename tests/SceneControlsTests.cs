/*
 * Checks scene controls and UI behaviour: camera drag and pinch limits, the castle-proximity
 * checks, the Escape quit dialog, the attack/defend tactic buttons and the team colour materials.
 * The tactic and colour tests build their components by hand, inject private fields with `Set` and
 * register buttons in `Buttons`, so the text commands can press them.
 */
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Player.GameScene;

/// <summary>Camera controls, quit dialog, tactic buttons and unit colours.</summary>
public class SceneControlsTests : GameTest
{
    [Fact]
    public void CameraDragAndPinchStayInBounds()
    {
        StartGame();
        // Two troops are placed before Battle, so the battle view, and with it camera control, is
        // available.
        Run("tap -20 0");
        Run("tap -20 4");
        Run("press Battle");
        Transform cam = Camera.main.transform;
        Vector3 lo = cam.position, hi = cam.position;
        // Each direction is dragged six times; every step must stay inside x ∈ [-60, 60] and z ∈
        // [0, 20], and the extremes reached show the camera really hits those edges.
        foreach (string d in new[] { "-1500 0", "1500 0", "0 300", "0 -1000" })
        {
            for (int i = 0; i < 6; i++)
            {
                Run("drag " + d);
                Assert.InRange(cam.position.x, -60f, 60f);
                Assert.InRange(cam.position.z, 0f, 20f);
                lo = Vector3.Min(lo, cam.position);
                hi = Vector3.Max(hi, cam.position);
            }
        }
        Assert.True(hi.x > 50 && lo.x < -40 && lo.z < 4 && cam.position.z > 10, lo + " " + hi);
        // Pinching far either way must clamp the field of view to 45 and 60.
        Run("pinch 3000");
        Assert.Equal(45f, Camera.main.fieldOfView);
        Run("pinch -3000");
        Assert.Equal(60f, Camera.main.fieldOfView);
    }

    [Theory]
    [InlineData(53.5f, true, false)]
    [InlineData(52.5f, false, false)]
    [InlineData(-50.5f, false, true)]
    public void CameraNearCastleWithinSevenOrTenOfTheBounds(float x, bool nearEnemy, bool nearPlayer)
    {
        StartGame();
        Transform cam = Camera.main.transform;
        cam.position = new Vector3(x, cam.position.y, cam.position.z);
        Inertia inertia = cam.GetComponent<Inertia>();
        Assert.Equal(nearEnemy, inertia.CameraNearEnemyCastle());
        Assert.Equal(nearPlayer, inertia.CameraNearPlayerCastle());
    }

    [Fact]
    public void EscapeAsksCancelStaysOkOrSecondEscapeQuits()
    {
        StartGame();
        Assert.Contains("alert: Battle Simulator: Are you sure you want to quit? [Ok] [Cancel]", Run("key Escape"));
        string screen = Run("answer Cancel");
        Assert.DoesNotContain("alert:", screen);
        Assert.DoesNotContain("QUIT", screen);
        // Ok quits; afterwards a new game checks that a second Escape while the dialog is open
        // also quits.
        Run("key Escape");
        Assert.Contains("QUIT", Run("answer Ok"));
        StartGame();
        Run("key Escape");
        Assert.Contains("QUIT", Run("key Escape"));
    }

    [Fact]
    public void TacticButtonsSwitchAttackAndDefend()
    {
        StartGame();
        // Location info is set before the component is built, so its setup has a location to read.
        GameModel.LocationInfo = new LocationInfo("M1", 0, 0, 0, 0, "", 1, 100, true);
        UnitActionsButtons ua = Obj("UnitActions").AddComponent<UnitActionsButtons>();
        GameObject background = Obj("Background", null, default, false);
        Set(ua, "_showUnitActionsBackground", background);
        Set(ua, "_colorSelected", Color.yellow);
        Set(ua, "_colorSelectable", Color.white);
        string[] names = { "Attack", "Defense" };
        Action[] handlers = { ua.OnSelectAttack, ua.OnSelectDefense };
        GameObject[] circles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject go = Obj(names[i], ua.transform);
            Set(ua, "_image" + names[i], go.AddComponent<Image>());
            Button b = go.AddComponent<Button>();
            Set(ua, i == 0 ? "_buttonAttack" : "_buttonDefnse", b);
            Set(ua, "_circle" + names[i], circles[i] = Obj(names[i] + "Circle", go.transform));
            // Copies the handler into a local, because a lambda that captured the shared loop
            // variable `i` would see 2 and index past the array when clicked.
            Action h = handlers[i];
            b.onClick.AddListener(() => h());
            // Registers the button under its name so `press Attack` and `press Defense` can find
            // it.
            Buttons[names[i]] = b;
        }
        Run("wait 0.1");
        // Defend is the default: its button is not pressable and its circle shows, with the
        // background on.
        Assert.Contains("Defense is not pressable", Run("press Defense"));
        Assert.True(background.activeSelf && circles[1].activeSelf && !circles[0].activeSelf);

        Run("press Attack");
        Assert.Equal(TacticTypes.Attack, GameModel.PlayerTactic);
        Assert.True(circles[0].activeSelf && !circles[1].activeSelf);
        Assert.Equal(Color.yellow, Buttons["Attack"].GetComponent<Image>().color);
        Assert.Equal(Color.white, Buttons["Defense"].GetComponent<Image>().color);
        // The selected tactic's button turns not pressable, so pressing it again does nothing.
        Assert.Contains("Attack is not pressable", Run("press Attack"));

        Run("press Defense");
        Assert.Equal(TacticTypes.Defend, GameModel.PlayerTactic);
        Assert.True(circles[1].activeSelf && !circles[0].activeSelf && Buttons["Attack"].enabled);
    }

    [Fact]
    public void UnitColoursFollowTheColourSelection()
    {
        StartGame();
        // The enemy colour is set before the units exist, so they pick it up at startup.
        GameModel.EnemyUnitColor = 4;
        UnitColors Unit(bool enemy)
        {
            UnitColors u = Obj("Unit").AddComponent<UnitColors>();
            u.IsEnemy = enemy;
            Set(u, "_renderers", new Renderer[] { u.gameObject.AddComponent<MeshRenderer>() });
            Set(u, "_lazerSwordSpriteRenderers", new[] { Obj("Saber", u.transform).AddComponent<SpriteRenderer>() });
            return u;
        }
        UnitColors player = Unit(false), enemy = Unit(true);
        Run("wait 0.1");
        MaterialsSettings settings = MaterialsSettings.Instance;
        // The player starts on material 0.
        Assert.Same(settings.Materials[0], player.GetComponent<MeshRenderer>().sharedMaterial);

        GameModel.PlayerColor = 3;
        // Reads the private static event's delegate and invokes it as a selection would; it is
        // null, and the call throws, unless a `UnitColors` has subscribed.
        var raise = (Action)typeof(ColorSelectController).GetField("OnColorSelected", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        raise();
        Assert.Same(settings.Materials[3], player.GetComponent<MeshRenderer>().sharedMaterial);
        Assert.Same(settings.LightSaberSprites[3], player.GetComponentInChildren<SpriteRenderer>().sprite);
        // The enemy keeps material 4 after the player's colour changes.
        Assert.Same(settings.Materials[4], enemy.GetComponent<MeshRenderer>().sharedMaterial);
    }
}
