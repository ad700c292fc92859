/*
 * Drives the game headlessly from text commands. Main reads optional prefs, boots the scene
 * through Boot, then feeds each input line to Execute. Execute turns a command into simulated
 * input on the static Input and EngineLoop, and advances fixed 0.02 s frames. Screen then reads
 * the live scene state back out of GameScene, GameModel and the alert stub. All of these share one
 * engine clock and input state, so commands run strictly in the order they are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Prime31;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The start: does Unity's part for scene "Game". Boots the scene, then reads typed commands,
    /// one a line, runs frames of fixed length and prints the screen after each command.
    /// </summary>
    public static class Program
    {
        /// <summary>Length of one frame, seconds.</summary>
        public const float FrameLength = 0.02f;

        /// <summary>
        /// Execute returns this for any unknown command. Each case's when guard also sends a wrong
        /// argument count or an unparsable number here.
        /// </summary>
        const string Help =
            "commands: press <ButtonName> | tap <x> <z> | key <KeyCode> | drag <dx> <dy> | pinch <pixels> | " +
            "answer <alert button text> | wait <seconds> | screen";

        public static int Main(string[] args)
        {
            string prefs = null;
            // The bound i + 1 < args.Length ignores a trailing "--prefs" with no value. If the
            // flag repeats, the last one wins.
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--prefs") prefs = args[i + 1];
            }
            Boot(prefs);
            Console.Write(Screen());
            string line;
            // QuitRequested is tested before the next read, so the loop stops right after the
            // command that made the game quit. ReadLine gives null at end of input.
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                // Blank lines and lines starting with # are skipped without an echo, so a command
                // script can carry comments.
                if (line.Length == 0 || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                // A failing command prints the exception instead of its output, including no
                // screen. The loop then goes on with the next line.
                try
                {
                    Console.Write(Execute(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e);
                }
            }
            // The exit code is always 0, even after command errors.
            return 0;
        }

        /// <summary>
        /// Unloads a previous game, clears the engine (EngineLoop.Reset), registers scene "Game"
        /// and the Resources prefabs (once per process), loads "Game" and runs 0.5 s of frames so
        /// the scene has started (cells and unit buttons are set up). prefsPath, when given,
        /// becomes PlayerPrefs.FilePath.
        /// </summary>
        public static void Boot(string prefsPath = null)
        {
            if (_registered)
            {
                // Unload the previous game with OnDisable/OnDestroy, so no destroyed unit stays
                // subscribed to GameModel's static events; Reset then clears the rest.
                UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
            }
            else
            {
                // This registration runs only on the first Boot in a process. Later Boots reuse it
                // and take the unload path above.
                Prefabs.Register();
                GameScene.Register();
                UnityEngine.SceneManagement.SceneManager.RegisterScene("Empty", () => { });
                _registered = true;
            }
            EngineLoop.Reset();
            // The path is set before "Game" loads, so the scene's scripts read prefs from this
            // file as they start. Without the argument, FilePath keeps its previous value.
            if (prefsPath != null)
            {
                PlayerPrefs.FilePath = prefsPath;
            }
            UnityEngine.SceneManagement.SceneManager.LoadScene("Game");
            // This runs 25 frames of 0.02 s.
            EngineLoop.Run(0.5f, FrameLength);
        }

        static bool _registered;

        /// <summary>Runs one command line and returns what it prints: a note, if any, then the screen.</summary>
        public static string Execute(string line)
        {
            // Arguments come from splitting on spaces with empties dropped. rest is the trimmed
            // text after the first word, with its inner spacing kept, so "answer  Buy now" gives
            // rest "Buy now".
            string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Only the command word is lower-cased. Arguments such as button names keep their
            // case.
            string cmd = a.Length > 0 ? a[0].ToLowerInvariant() : "";
            string rest = a.Length > 1 ? line.Trim().Substring(a[0].Length).Trim() : "";
            string note = null;
            switch (cmd)
            {
                case "press" when a.Length == 2:
                    note = Press(a[1]);
                    break;
                case "tap" when a.Length == 3 && Num(a[1], out float x) && Num(a[2], out float z):
                    note = Tap(x, z);
                    break;
                // Enum.TryParse ignores case here and also accepts numeric strings, so "key 13"
                // parses too. The key is held for one frame and released for one.
                case "key" when a.Length == 2 && Enum.TryParse(a[1], true, out KeyCode key):
                    Input.SetKey(key, true);
                    Step(1);
                    Input.SetKey(key, false);
                    Step(1);
                    break;
                case "drag" when a.Length == 3 && Num(a[1], out float dx) && Num(a[2], out float dy):
                    Drag(new Vector2(dx, dy));
                    break;
                case "pinch" when a.Length == 2 && Num(a[1], out float amount):
                    Pinch(amount);
                    break;
                case "answer" when rest.Length > 0:
                    // A note appears only when no shown alert has a button with that text. The
                    // frame is stepped either way.
                    note = EtceteraAndroid.AnswerAlert(rest) ? null : "no alert with a button \"" + rest + "\"";
                    Step(1);
                    break;
                // A negative or unparsable duration falls through to the help text.
                case "wait" when a.Length == 2 && Num(a[1], out float seconds) && seconds >= 0:
                    EngineLoop.Run(seconds, FrameLength);
                    break;
                case "screen" when a.Length == 1:
                    break;
                default:
                    return Help + "\n";
            }
            // A reloaded scene is shown once it has started: its Starts ran, then the unit prices.
            while (Time.timeSinceLevelLoad < 1.5f * FrameLength && Time.timeScale > 0) Step(1);
            return (note != null ? note + "\n" : "") + Screen();
        }

        /// <summary>
        /// Formats with at most one decimal, culture-free: 12.345 gives "12.3" and 5 gives "5".
        /// </summary>
        static string F(float v) => v.ToString("0.#", CultureInfo.InvariantCulture);

        static bool Num(string s, out float value)
        {
            // The invariant culture makes "1.5" parse the same on any system locale.
            // NumberStyles.Float also accepts a sign and an exponent.
            return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        static void Step(int frames)
        {
            // Every step advances exactly FrameLength, so command timing is deterministic.
            for (int i = 0; i < frames; i++) EngineLoop.Step(FrameLength);
        }

        static string Press(string name)
        {
            if (!GameScene.Buttons.TryGetValue(name, out Button button))
            {
                return "no button \"" + name + "\"";
            }
            // A null entry is a destroyed button and is reported as locked. Visibility is checked
            // before enabled/interactable, so a hidden button reads "not shown".
            if (button == null) return name + " is not pressable (locked)";
            if (!button.gameObject.activeInHierarchy) return name + " is not pressable (not shown)";
            if (!button.enabled || !button.interactable) return name + " is not pressable (locked)";
            // onClick is invoked directly, with no pointer or raycast. Three frames then let the
            // game react.
            button.onClick.Invoke();
            Step(3);
            return null;
        }

        /// <summary>Mouse press on the ground point (x, z) for one frame, release the next.</summary>
        static string Tap(float x, float z)
        {
            // The ground point at GroundY is projected to the screen. The raycast only names what
            // lies under it for the note; the tap itself is delivered through Input.
            Vector3 screen = Camera.main.WorldToScreenPoint(new Vector3(x, GameScene.GroundY, z));
            string hit = Physics.Raycast(Camera.main.ScreenPointToRay(screen), out RaycastHit info)
                ? info.collider.gameObject.name : "nothing";
            // Down for one frame, up the next. Clearing the touches afterwards returns the touch
            // count to zero.
            Pointer(screen, true, TouchPhase.Began);
            Step(1);
            Pointer(screen, false, TouchPhase.Ended);
            Step(1);
            Input.SetTouches();
            return "tap at screen (" + (int)screen.x + ", " + (int)screen.y + ") on " + hit;
        }

        /// <summary>
        /// Mouse and a single touch are set together, so code reading either one sees the same
        /// pointer.
        /// </summary>
        static void Pointer(Vector2 p, bool down, TouchPhase phase, Vector2 delta = default)
        {
            Input.SetMousePosition(p);
            Input.SetMouseButton(0, down);
            Input.SetTouches(NewTouch(0, p, delta, phase));
        }

        static Touch NewTouch(int id, Vector2 p, Vector2 delta, TouchPhase phase)
        {
            return new Touch { fingerId = id, position = p, deltaPosition = delta, phase = phase };
        }

        /// <summary>One finger (and the mouse) down mid-screen, moved by (dx, dy) pixels over 10 frames.</summary>
        static void Drag(Vector2 d)
        {
            const int frames = 10;
            // The drag starts at half the width and 40% of the height. Each frame moves by d/10,
            // so "drag 100 50" moves (10, 5) per frame and ends at start + (100, 50).
            Vector2 p = new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.4f);
            Vector2 step = d / frames;
            Pointer(p, true, TouchPhase.Began);
            Step(1);
            for (int i = 0; i < frames; i++)
            {
                p += step;
                Pointer(p, true, TouchPhase.Moved, step);
                // The mouse axes get a tenth of the per-frame pixel step (10 px gives 1). They are
                // zeroed after the loop so nothing keeps scrolling.
                Input.SetAxis("Mouse X", step.x * 0.1f);
                Input.SetAxis("Mouse Y", step.y * 0.1f);
                Step(1);
            }
            Input.SetAxis("Mouse X", 0);
            Input.SetAxis("Mouse Y", 0);
            Pointer(p, false, TouchPhase.Ended);
            Step(1);
            Input.SetTouches();
            Step(1);
        }

        /// <summary>Two fingers mid-screen moving apart (positive) or together (negative) by that many pixels over 10 frames.</summary>
        static void Pinch(float amount)
        {
            const int frames = 10;
            Vector2 c = new Vector2(UnityEngine.Screen.width * 0.5f, UnityEngine.Screen.height * 0.5f);
            // The start gap is max(200, 50 − amount). Pinching in by 400 starts 450 px apart and
            // ends 50 px apart. Pinching out by 100 starts at 200 and ends at 300.
            float gap = Math.Max(200f, -amount + 50f);
            // Each finger covers half of amount. For amount 100, each moves 5 px per frame in
            // opposite directions.
            Vector2 step = new Vector2(amount / frames / 2, 0);
            Vector2 p0 = c - new Vector2(gap / 2, 0), p1 = c + new Vector2(gap / 2, 0);
            Input.SetTouches(NewTouch(0, p0, Vector2.zero, TouchPhase.Began), NewTouch(1, p1, Vector2.zero, TouchPhase.Began));
            Step(1);
            for (int i = 0; i < frames; i++)
            {
                p0 -= step;
                p1 += step;
                // Each finger's deltaPosition equals its own per-frame move, so pinch code can
                // read the spread from the deltas.
                Input.SetTouches(NewTouch(0, p0, -step, TouchPhase.Moved), NewTouch(1, p1, step, TouchPhase.Moved));
                Step(1);
            }
            Input.SetTouches(NewTouch(0, p0, Vector2.zero, TouchPhase.Ended), NewTouch(1, p1, Vector2.zero, TouchPhase.Ended));
            Step(1);
            Input.SetTouches();
            Step(1);
        }

        /// <summary>
        /// The screen as text: time and level, active panels, texts, unit buttons, other pressable
        /// buttons, troop counts, a shown alert, and QUIT once the game asked to quit.
        /// </summary>
        public static string Screen()
        {
            StringBuilder sb = new StringBuilder();
            // The time shown restarts on each level load. "(paused)" marks a zero time scale.
            sb.Append("== ").Append(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name)
              .Append(" t=").Append(Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture))
              .Append(Time.timeScale == 0 ? " (paused)" : "")
              .Append(" saved level=").Append(GameModel.Level).Append('\n');

            List<string> panels = new List<string>();
            foreach (GameObject p in GameScene.Panels)
            {
                // Null entries are destroyed panels and are skipped.
                if (p != null && p.activeInHierarchy) panels.Add(p.name);
            }
            sb.Append("panels: ").Append(string.Join(", ", panels)).Append('\n');

            List<string> texts = new List<string>();
            foreach (Text t in GameScene.Texts)
            {
                // Texts named "Unit…" are left out here because the units line already shows unit
                // prices.
                if (t != null && t.gameObject.activeInHierarchy && t.enabled && !string.IsNullOrEmpty(t.text) && !t.name.StartsWith("Unit"))
                    texts.Add(t.name + ": " + t.text);
            }
            sb.Append("texts: ").Append(string.Join(" | ", texts)).Append('\n');

            List<string> units = new List<string>(), buttons = new List<string>();
            foreach (var entry in GameScene.Buttons)
            {
                Button b = entry.Value;
                bool unit = entry.Key.StartsWith("Unit");
                // Destroyed buttons are skipped silently here, whereas Press reports them as
                // locked.
                if (b == null)
                {
                    continue;
                }
                if (!b.gameObject.activeInHierarchy) continue;
                bool pressable = b.enabled && b.interactable;
                if (unit)
                {
                    // The digits after "Unit" index UnitButtons and are matched against
                    // SelectedUnit: "Unit2" gives 2.
                    int i = int.Parse(entry.Key.Substring(4));
                    // The price is the child named key + "Price", such as "Unit2Price". It is
                    // shown only while that child is active.
                    Text price = b.transform.Find(entry.Key + "Price")?.GetComponent<Text>();
                    string s = entry.Key + " " + GameScene.UnitButtons[i].Type + " " + (price != null && price.gameObject.activeInHierarchy ? price.text : "");
                    if (CharacterManager.Instance != null && CharacterManager.Instance.SelectedUnit == i) s += " [selected]";
                    if (!pressable) s += " [locked]";
                    units.Add(s);
                }
                else if (pressable)
                {
                    buttons.Add(entry.Key);
                }
            }
            // The units line is left out when no unit button is shown, while the buttons line is
            // always printed.
            if (units.Count > 0) sb.Append("units: ").Append(string.Join(" | ", units)).Append('\n');
            sb.Append("buttons: ").Append(string.Join(" ", buttons)).Append('\n');

            Camera camera = Camera.main;
            if (camera != null)
            {
                Vector3 c = camera.transform.position;
                sb.Append("camera: (").Append(F(c.x)).Append(", ").Append(F(c.y)).Append(", ").Append(F(c.z))
                  .Append(") fov ").Append(F(camera.fieldOfView)).Append('\n');
            }
            // The troops line appears only once the model has troop lists.
            if (GameModel.PlayerTroops != null)
            {
                // The ally list includes the player's own units, so they are subtracted: 7 allies
                // in all with 3 of the player's gives 4.
                int allies = GameModel.AllyAllUnits.Count - GameModel.PlayerAllUnits.Count;
                sb.Append("troops: player ").Append(GameModel.PlayerTroops.Count)
                  .Append(", ally ").Append(allies)
                  .Append(", enemy ").Append(GameModel.EnemyTroops.Count).Append('\n');
            }
            if (EtceteraAndroid.ShownAlert != null)
            {
                var alert = EtceteraAndroid.ShownAlert;
                sb.Append("alert: ").Append(alert.Title).Append(": ").Append(alert.Message)
                  .Append(" [").Append(alert.PositiveButton).Append("] [").Append(alert.NegativeButton).Append("]\n");
            }
            // QUIT comes last, once the game has asked to quit.
            if (Application.QuitRequested) sb.Append("QUIT\n");
            return sb.ToString();
        }
    }
}
