// The start: a console program that does the engine's part. It builds the scenes (Scenes.cs),
// runs frames at a fixed 1/60 s step and feeds a player's input, one command a line, from
// standard input. Usage: Host [SCENE] (default "Menus").
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    /// <summary>
    /// Drives the game from standard input: each command line sets input state or queues GUI events
    /// and then steps the engine by whole frames, so every command's effect is settled before the
    /// next line is read.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// The arguments are joined with spaces so that a scene name containing spaces can be
        /// passed unquoted; the loop ends at end of input or as soon as a frame has requested quit.
        /// </summary>
        public static int Main(string[] args)
        {
            Start(args.Length > 0 ? string.Join(" ", args) : "Menus");
            string line;
            while (!Engine.QuitRequested && (line = System.Console.In.ReadLine()) != null)
                Execute(line);
            return 0;
        }

        /// <summary>Finds the project's root (the folder with Resources/ and the input settings) and loads the first scene.</summary>
        public static void Start(string scene)
        {
            // Walks up from the program's folder one parent at a time; GetDirectoryName returns
            // null past the root, which ends the search and raises the error below.
            string root = AppContext.BaseDirectory;
            while (root != null && !File.Exists(Path.Combine(root, "InputSettings.txt"))) root = Path.GetDirectoryName(root);
            if (root == null) throw new DirectoryNotFoundException("InputSettings.txt not found above " + AppContext.BaseDirectory);
            Resources.Root = Path.Combine(root, "Resources");
            Input.LoadSettings(Path.Combine(root, "InputSettings.txt"));
            // The host's scene list and Scenes.Build are handed to the engine before the first
            // scene is loaded by name.
            Engine.SceneNames = Scenes.Names;
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene(scene);
        }

        static void Frames(int n)
        {
            // Stops early once a frame has requested quit, so no frames run after
            // Application.Quit.
            for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame();
        }

        /// <summary>
        /// Sets the key for Input and queues a matching GUI event, then runs one frame so both the
        /// script's Update and OnGUI see it; mouse keys become button indices, for example Mouse1
        /// gives button 1.
        /// </summary>
        static void Key(KeyCode key, bool pressed)
        {
            Input.SetKey(key, pressed);
            if (key >= KeyCode.Mouse0 && key <= KeyCode.Mouse2)
                GUI.Queue(pressed ? EventType.MouseDown : EventType.MouseUp, button: key - KeyCode.Mouse0);
            else
                GUI.Queue(pressed ? EventType.KeyDown : EventType.KeyUp, key);
            Frames(1);
        }

        static void Pointer(float x, float y)
        {
            GUI.MovePointer(x, y);
            Input.SetMousePosition(x, y);
        }

        /// <summary>
        /// Press and release each run a frame, so a click takes two frames at the same pointer
        /// position.
        /// </summary>
        static void Click(float x, float y)
        {
            Pointer(x, y);
            Key(KeyCode.Mouse0, true);
            Key(KeyCode.Mouse0, false);
        }

        /// <summary>
        /// Invariant culture keeps "0.5" meaning one half whatever the machine's locale.
        /// </summary>
        static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        /// <summary>Runs one input command; what it shows goes to standard output.</summary>
        public static void Execute(string line)
        {
            // Splits off only the command word, so "click 120 340" gives "click" and "120 340".
            string[] parts = line.Trim().Split(' ', 2);
            string arg = parts.Length > 1 ? parts[1] : string.Empty;
            System.Console.WriteLine("> " + line.Trim());
            switch (parts[0])
            {
                case "": break;
                // Seconds are turned into whole frames: "wait 1" at a 1/60 s frame time runs 60
                // frames, and "wait 0.01" rounds 0.6 up to 1.
                case "wait": Frames((int)Math.Round(F(arg) / Engine.FrameTime)); break;
                case "frames": Frames(int.Parse(arg)); break;
                case "key": Key(Enum.Parse<KeyCode>(arg), true); Key(Enum.Parse<KeyCode>(arg), false); break;
                case "hold": Key(Enum.Parse<KeyCode>(arg), true); break;
                case "release": Key(Enum.Parse<KeyCode>(arg), false); break;
                case "mouse": { string[] xy = arg.Split(' '); Pointer(F(xy[0]), F(xy[1])); Frames(1); break; }
                case "click": { string[] xy = arg.Split(' '); Click(F(xy[0]), F(xy[1])); break; }
                case "press":
                {
                    // An exact text match is tried first, then the text with its rich-text tags
                    // stripped; the click lands at the rectangle's centre, for example x 100 with
                    // width 200 gives 200.
                    GUI.Drawn target = GUI.LastDrawn.FirstOrDefault(d => d.Text == arg)
                        ?? GUI.LastDrawn.FirstOrDefault(d => Scenes.Plain(d.Text) == arg);
                    if (target == null) System.Console.WriteLine("nothing drawn with the text \"" + arg + "\"");
                    else Click(target.Rect.x + target.Rect.width / 2, target.Rect.y + target.Rect.height / 2);
                    break;
                }
                case "type":
                    // Each character is queued as its own KeyDown carrying the character and no
                    // key code, and all of them are handled in a single frame.
                    foreach (char c in arg) GUI.Queue(EventType.KeyDown, KeyCode.None, c);
                    Frames(1);
                    break;
                case "screen": Scenes.PrintScreen(); break;
                case "objects": Scenes.PrintObjects(); break;
                case "load": Application.LoadLevel(arg); Frames(1); break;
                default: System.Console.WriteLine("unknown command: " + parts[0]); break;
            }
            if (Engine.QuitRequested) System.Console.WriteLine("Application.Quit called: the program ends.");
        }
    }
}
