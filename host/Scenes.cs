// The scenes, built in code as the engine would load them from the scene files, with the
// inspector values the scripts need; and the host's `screen` and `objects` listings.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Hosting;

namespace Host
{
    /// <summary>
    /// Supplies the engine with scene names and their builders, and prints what the last GUI pass
    /// drew and which objects are active.
    /// </summary>
    public static class Scenes
    {
        /// <summary>The build's scene list: the menus, then the levels.</summary>
        public static List<string> Names => new[] { "Menus" }.Concat(ProfileManager.levelNames).Concat(new[] { "DisplayScores", "CreditsMenu" }).ToList();

        /// <summary>
        /// Any name that is not one of the three menu scenes is built as a level, so the level
        /// names need no case of their own.
        /// </summary>
        public static void Build(string name)
        {
            switch (name)
            {
                case "Menus":
                    Menus();
                    break;
                case "DisplayScores":
                    MainCamera(new Vector3(0, 1, -10));
                    new GameObject("DisplayScores").AddComponent<DisplayScores>().guiSkin = Resources.Load("customSpaceDSkin") as GUISkin;
                    break;
                case "CreditsMenu":
                    MainCamera(new Vector3(0, 1, -10));
                    new GameObject("CreditsMenu").AddComponent<CreditsMenu>().guiSkin = Resources.Load("customSpaceDSkin") as GUISkin;
                    break;
                default:
                    Levels.Build(name);
                    break;
            }
        }

        static GameObject MainCamera(Vector3 position)
        {
            var go = new GameObject("Main Camera") { tag = "MainCamera" };
            go.transform.position = position;
            go.transform.LookAt(Vector3.zero);
            go.AddComponent<Camera>();
            return go;
        }

        static void Menus()
        {
            GameObject camera = MainCamera(new Vector3(0, 1, -10));
            camera.AddComponent<CameraRotate>().bg = new Texture2D(1024, 768) { name = "bg" };
            camera.AddComponent<RotateCamera>();

            var menus = new GameObject("MainMenus");
            menus.AddComponent<AudioSource>().playOnAwake = false;
            MainMenus main = menus.AddComponent<MainMenus>();
            main.spaceDSkin = Resources.Load("customSpaceDSkin") as GUISkin;
            main.buttonHover = Resources.Load("Audio/SFXs/hover") as AudioClip;
            main.buttonTrigger = Resources.Load("Audio/clicked") as AudioClip;

            var music = new GameObject("BackgroundMusic");
            music.AddComponent<AudioSource>().clip = Resources.Load("Audio/SFXs/hover") as AudioClip;
            music.AddComponent<MenuMusic>();

            new GameObject("Game").AddComponent<Game>();
            var greeting = new GameObject("MainMenuProfileButton");
            greeting.transform.position = new Vector3(3, 2, 0);
            greeting.AddComponent<TextMesh>();
            greeting.AddComponent<MainMenuProfileButton>();
        }

        /// <summary>
        /// Strips opening and closing b, i, color and size tags and turns line breaks into spaces,
        /// so "&lt;color=red&gt;Play&lt;/color&gt;" becomes "Play"; the press command matches
        /// against this form.
        /// </summary>
        public static string Plain(string text) => Regex.Replace(text, "</?(b|i|color|size)[^>]*>", string.Empty).Replace('\n', ' ');

        /// <summary>Prints what the last GUI pass drew; a text drawn again within a few pixels (the shadow copies) is shown once.</summary>
        public static void PrintScreen()
        {
            var shown = new List<GUI.Drawn>();
            foreach (GUI.Drawn d in GUI.LastDrawn)
            {
                // Labels and boxes with empty text draw nothing readable and are skipped, while
                // other kinds are listed even without text.
                bool isText = d.Kind.StartsWith("label") || d.Kind.StartsWith("box");
                if (isText && d.Text.Length == 0) continue;
                // A repeat is dropped only if its kind and text match an already shown entry and
                // it lies within 6 pixels on both axes, so the same text elsewhere on the screen
                // is still listed.
                if (shown.Any(s => s.Kind == d.Kind && s.Text == d.Text && Mathf.Abs(s.Rect.x - d.Rect.x) <= 6 && Mathf.Abs(s.Rect.y - d.Rect.y) <= 6)) continue;
                shown.Add(d);
                System.Console.WriteLine("  " + d);
            }
        }

        /// <summary>" hp N" from a health script on the object (its GetHP, GetHp or GetCurrentHp, or its hp field).</summary>
        static string Health(GameObject go)
        {
            // GetComponentsInChildren also returns scripts on child objects, so scripts that are
            // not on this object itself are skipped.
            foreach (MonoBehaviour script in go.GetComponentsInChildren<MonoBehaviour>())
            {
                if (script.gameObject != go) continue;
                System.Type type = script.GetType();
                // The first parameterless method found, tried in the order GetHP, GetHp,
                // GetCurrentHp, is used; a field named hp is read only when none of them exists.
                System.Reflection.MethodInfo get = new[] { "GetHP", "GetHp", "GetCurrentHp" }.Select(n => type.GetMethod(n, System.Type.EmptyTypes)).FirstOrDefault(m => m != null);
                object hp = get != null ? get.Invoke(script, null) : type.GetField("hp")?.GetValue(script);
                // The first script that yields a value decides the result, and an object without
                // one gets no health text.
                if (hp != null) return " hp " + hp;
            }
            return string.Empty;
        }

        public static void PrintObjects()
        {
            // Yaw is wrapped into 0 to 360 and printed without decimals, so -90 is shown as 270; a
            // TextMesh's text and any health value are appended after it.
            foreach (GameObject go in Engine.ActiveObjects)
                System.Console.WriteLine("  " + go.name + " [" + go.tag + "] " + go.transform.position + " facing " + Mathf.Repeat(go.transform.eulerAngles.y, 360).ToString("0")
                    + (go.GetComponent<TextMesh>() is TextMesh text ? " text \"" + text.text + "\"" : string.Empty) + Health(go));
        }
    }
}
