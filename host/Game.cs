/*
 * Drives the game from typed text. The constructor loads the scene with the rank URL and runs
 * StartFrames frames, and each Run call then applies one command and answers with the Screen text.
 * Input commands change the Input state and advance one frame, so the game reacts before the
 * screen is read; "frames" and "escape" advance frames themselves. Objects are named by PathOf, a
 * slash path from the root, and Find matches a command's argument against the end of that path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Runs frames, takes the typed commands and prints the screen after each.</summary>
    public sealed class Game
    {
        /// <summary>
        /// Frames run right after the scene loads, so the game has already run when Program prints
        /// the first screen.
        /// </summary>
        public const int StartFrames = 60;

        /// <summary>
        /// Set by the quit command or by the application's quitting event; Program's read loop
        /// stops once it is true.
        /// </summary>
        public bool Quit { get; private set; }

        public Game(string rankUrl)
        {
            // If game code quits the application, the host loop ends as if quit had been typed.
            Application.quitting += () => Quit = true;
            Scene.Load(rankUrl);
            Frames(StartFrames);
        }

        /// <summary>
        /// Advances the engine n whole frames; n of 0 runs nothing.
        /// </summary>
        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Engine.Frame();
            }
        }

        /// <summary>Carries out one command line and gives back the screen, or what was wrong with the line.</summary>
        public string Run(string line)
        {
            // Splits into at most two parts, so the argument keeps any inner spaces: "frames 30"
            // gives the command "frames" and the argument "30", and a blank line gives no words at
            // all.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = words.Length > 1 ? words[1].Trim() : "";
            // A blank line makes FirstOrDefault null, which is answered like "show" with no frame
            // advanced.
            switch (words.FirstOrDefault())
            {
                case null:
                case "show":
                    return Screen();
                // A negative or non-numeric count fails the guard and falls through to the
                // unknown-command answer.
                case "frames" when int.TryParse(arg, out int n) && n >= 0:
                    Frames(n);
                    return Screen();
                // Any argument other than "space" fails both guards and is answered as an unknown
                // command.
                case "hold" when arg == "space":
                case "release" when arg == "space":
                    // The key stays held or released across later frames until the opposite
                    // command is given.
                    Input.SetKey(KeyCode.Space, words[0] == "hold");
                    break;
                case "touch" when int.TryParse(arg, out int touches):
                    Input.touchCount = touches;
                    break;
                // Invariant culture makes "0.5" parse the same on every locale; only the y axis of
                // the acceleration is set, x and z become 0.
                case "tilt" when float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float y):
                    Input.acceleration = new Vector3(0, y, 0);
                    break;
                // Escape is held for exactly one frame and released before the screen is read, so
                // it never stays pressed into later frames; this case skips the shared frame at
                // the end.
                case "escape":
                    Input.SetKey(KeyCode.Escape, true);
                    Engine.Frame();
                    Input.SetKey(KeyCode.Escape, false);
                    return Screen();
                case "click":
                case "press":
                    // "click" looks for a Button component, while "press" takes any component that
                    // handles pointer-down.
                    var found = Find(arg, words[0] == "click" ? typeof(Button) : typeof(IPointerDownHandler));
                    // Zero or several matches return the list of matching paths (empty for zero)
                    // with no frame advanced, so a shared name such as BuyBtn needs a longer path
                    // like tiShi/BuyBtn.
                    if (found.Count != 1)
                    {
                        return (found.Count == 0 ? "no active " : "more than one ") + arg + ": " + string.Join(", ", found.Select(PathOf));
                    }
                    if (found[0] is Button button)
                    {
                        // Runs the persistent calls the scene wired to the button, here its
                        // handler's onBtnLisenter.
                        button.onClick.Invoke();
                    }
                    else
                    {
                        ((IPointerDownHandler)found[0]).OnPointerDown(new PointerEventData());
                    }
                    break;
                case "quit":
                    Quit = true;
                    return "";
                default:
                    return "unknown command: " + line;
            }
            // All input commands that reach here get one frame, so the game reacts before the
            // screen is taken.
            Engine.Frame();
            return Screen();
        }

        /// <summary>Active components of the type whose object's path ends with the given path.</summary>
        private static List<Component> Find(string path, Type type) =>
            Engine.Objects.Where(o => o.activeInHierarchy && ("/" + PathOf(o)).EndsWith("/" + path))
                .Select(o => o.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType)).Where(c => c != null).ToList();

        /// <summary>Names from the root; a name that its siblings share gets #k, its place among them.</summary>
        public static string PathOf(Component c) => PathOf(c.gameObject);

        /// <summary>
        /// The path is built by recursing up the parents, so the root's name comes first.
        /// </summary>
        public static string PathOf(GameObject o)
        {
            string name = o.name;
            Transform parent = o.transform.parent;
            if (parent != null)
            {
                // The list includes o itself. For three children all named Item, they become
                // Item#0, Item#1 and Item#2 in child order; a name used once gets no suffix.
                var same = Enumerable.Range(0, parent.childCount).Select(parent.GetChild).Where(t => t.name == name).ToList();
                if (same.Count > 1)
                {
                    name += "#" + same.IndexOf(o.transform);
                }
                return PathOf(parent.gameObject) + "/" + name;
            }
            return name;
        }

        public string Screen()
        {
            var screen = new StringBuilder();
            UI ui = UI._instance;
            // Only the dialogs in UI's list and the three popups are checked; any other active
            // object does not appear on this line.
            var open = ui.DlgList.Concat(new[] { ui.showNewInfo, ui.notEnoughTiShi, ui.ShowAddPlayer }).Where(d => d.activeInHierarchy);
            screen.AppendLine("dialogs: " + string.Join(" ", open.Select(d => d.name)));
            // Snapshot with ToList so that the loop does not run over the live object collection.
            foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy).ToList())
            {
                Text text = o.GetComponent<Text>();
                // Texts that are empty are left out, so a blank label does not print a line.
                if (text != null && text.text.Length > 0)
                {
                    screen.AppendLine(PathOf(o) + ": " + text.text);
                }
            }
            var buttons = Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Select(PathOf);
            screen.AppendLine("buttons: " + string.Join(" ", buttons));
            // Equal records are counted together: Shot, Shot, Success prints as "Shot x2,
            // Success".
            var heard = Engine.TakeRecords().GroupBy(r => r).Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
            screen.AppendLine("heard: " + string.Join(", ", heard));
            return screen.ToString();
        }
    }
}
