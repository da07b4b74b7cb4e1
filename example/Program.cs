using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: plays the Unity player's part. Registers the scenes, loads the first, steps frames and
    /// reads the player's commands from standard input, one a line (see README).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The data folder is the first argument if one is given, else the Assets folder beside
            // the executable.
            Scenes.SetDataPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "Assets"));
            Scenes.Register();
            Engine.LoadFirstScene();
            // One frame runs after the first scene loads, so it has been updated before the first
            // command is read.
            Engine.Step();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line.Trim()))
                {
                    break;
                }
            }
            // The scripts get OnApplicationQuit both on "quit" and when standard input ends.
            Engine.SendToAll("OnApplicationQuit");
            return 0;
        }

        /// <summary>Runs one command; false once the player quits.</summary>
        public static bool Run(string line)
        {
            // Runs of spaces give no empty words, so a blank line has zero words and is ignored
            // like a "#" comment.
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0 || w[0].StartsWith("#"))
            {
                return true;
            }
            switch (w[0])
            {
                case "key":
                    if (!Counted(w, 2))
                    {
                        goto default;
                    }
                    try
                    {
                        // This call is only a probe: an unknown key name throws ArgumentException
                        // and falls to the usage line.
                        Input.GetKey(w[1]);
                    }
                    catch (ArgumentException)
                    {
                        goto default;
                    }
                    Hold(() => Input.SetKey(w[1], true), () => Input.SetKey(w[1], false), Frames(w, 2));
                    break;
                case "button":
                    if (!Counted(w, 2) || !Named(w[1]))
                    {
                        goto default;
                    }
                    Hold(() => Input.SetButton(w[1], true), () => Input.SetButton(w[1], false), Frames(w, 2));
                    break;
                case "axis":
                    // The axis name may hold spaces ("Mouse X"): it runs up to the value.
                    int v = w.Length < 2 ? -1 : Array.FindIndex(w, 2, IsNumber);
                    if (!Counted(w, v + 1))
                    {
                        goto default;
                    }
                    string axis = string.Join(" ", w, 1, v - 1);
                    if (!Named(axis))
                    {
                        goto default;
                    }
                    Hold(() => Input.SetAxis(axis, Number(w[v])), () => Input.SetAxis(axis, 0), Frames(w, v + 1));
                    break;
                case "mouse":
                    if (w.Length < 3 || !IsNumber(w[1]) || !IsNumber(w[2]))
                    {
                        goto default;
                    }
                    Mouse(new Vector3(Number(w[1]), Number(w[2]), 0));
                    break;
                case "pads":
                    if (w.Length < 2 || !Counted(w, 1))
                    {
                        goto default;
                    }
                    // "pads 2" names the pads "Pad 1" and "Pad 2".
                    Input.SetJoystickNames(Enumerable.Range(1, int.Parse(w[1])).Select(i => "Pad " + i).ToArray());
                    Engine.Step();
                    break;
                case "wait":
                    if (!Counted(w, 1))
                    {
                        goto default;
                    }
                    // With no count, one frame is stepped.
                    Engine.Step(Frames(w, 1));
                    break;
                case "click":
                    Click(string.Join(" ", w.Skip(1)));
                    break;
                case "show":
                    Console.WriteLine(Screen());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine("? " + line + "  (key K N | button B N | axis A V N | mouse X Y | pads N | wait N | click NAME | show | quit)");
                    break;
            }
            return true;
        }

        /// <summary>Whether the game's input settings hold this button or axis (the names the input manager reads).</summary>
        private static bool Named(string name)
        {
            InputManager inputs = UnityEngine.Object.FindObjectOfType<InputManager>();
            return inputs != null && inputs.inputs.Exists(i => i.inputName == name);
        }

        /// <summary>Whether the words before w[i] are there and w[i], the frame count, is a whole number or absent.</summary>
        private static bool Counted(string[] w, int i) { return i > 0 && w.Length >= i && (w.Length == i || int.TryParse(w[i], out _)); }

        /// <summary>
        /// The frame count defaults to 1 when it is absent.
        /// </summary>
        private static int Frames(string[] w, int i) { return w.Length > i ? int.Parse(w[i]) : 1; }

        /// <summary>
        /// The invariant culture makes "0.5" parse the same way under every locale.
        /// </summary>
        private static bool IsNumber(string s) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _); }

        private static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        /// <summary>
        /// Press, hold for the given frames, then release and step one more frame so the release is
        /// seen before the next command.
        /// </summary>
        private static void Hold(Action press, Action release, int frames)
        {
            press();
            Engine.Step(frames);
            release();
            Engine.Step();
        }

        /// <summary>Moves the mouse: the Mouse X / Mouse Y axes give the move (times Unity's default sensitivity 0.1) for a frame.</summary>
        private static void Mouse(Vector3 to)
        {
            // This must be read before SetMousePosition. Example: from (100, 100) to (150, 80),
            // the move is (5, -2).
            Vector3 move = (to - Input.mousePosition) * 0.1f;
            Input.SetMousePosition(to);
            Hold(() => { Input.SetAxis("Mouse X", move.x); Input.SetAxis("Mouse Y", move.y); },
                () => { Input.SetAxis("Mouse X", 0); Input.SetAxis("Mouse Y", 0); }, 1);
        }

        /// <summary>Presses a button by its object's name, as a click on it does.</summary>
        public static void Click(string name)
        {
            GameObject go = GameObject.Find(name);
            Button b = go == null ? null : go.GetComponent<Button>();
            if (b == null)
            {
                Console.WriteLine("no button " + name);
                return;
            }
            b.onClick.Invoke();
            Engine.Step();
        }

        /// <summary>The screen: the active scene and the text of every active UI Text.</summary>
        public static string Screen()
        {
            // Empty Texts are skipped. Line breaks become " / " so each Text stays on one output
            // line.
            string texts = string.Join("\n", UnityEngine.Object.FindObjectsOfType<Text>()
                .Where(t => !string.IsNullOrEmpty(t.text))
                .Select(t => "  " + t.name + ": " + t.text.Replace("\n", " / ")));
            // Only sources that are playing a clip are listed, with their volume to two decimals.
            string sounds = string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null)
                .Select(a => a.clip.name + " " + a.volume.ToString("0.00", CultureInfo.InvariantCulture)));
            return "[" + SceneManager.GetActiveScene().name + "]\n" + texts + (sounds.Length > 0 ? "\n  sounds: " + sounds : "");
        }
    }
}
