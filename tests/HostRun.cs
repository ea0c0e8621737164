using System;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Hosting;

namespace Tests
{
    /// <summary>Runs the start command (the host) on a scene with a player's input commands, in its own process, with its profiles kept in a folder of its own.</summary>
    public static class HostRun
    {
        public static string NewDocuments(string profilesXml = null)
        {
            string documents = Directory.CreateTempSubdirectory("documents").FullName;
            if (profilesXml != null)
            {
                Directory.CreateDirectory(Path.Combine(documents, "MireRel", "SolneDor"));
                File.WriteAllText(Path.Combine(documents, "MireRel", "SolneDor", "profiles.xml"), profilesXml);
            }
            return documents;
        }

        /// <summary>The output, cut at each "screen" command: element 0 is what came before the first.</summary>
        public static string[] Screens(string scene, string documents, params string[] commands) => Run(scene, documents, commands).Split("> screen");

        public static string Run(string scene, string documents, params string[] commands) => RunThroughProxy(null, scene, documents, commands);

        /// <summary>Clicks through a level's briefing: the first click finishes the typing, the second fades in and starts the level.</summary>
        public static readonly string[] Briefing = { "wait 1", "click 500 400", "click 500 400", "wait 2" };

        /// <summary>Runs a level through the host from its start, with the briefing clicked through.</summary>
        public static string RunLevel(string scene, params string[] commands) => Run(scene, NewDocuments(), Briefing.Concat(commands).ToArray());

        /// <summary>x, z, facing and hit points ("" when none) of the last listed object of that name.</summary>
        public static (float X, float Z, float Facing, string Hp) Obj(string objects, string name)
        {
            Match m = Regex.Matches(objects, "  " + Regex.Escape(name) + " \\[[^\\]]*\\] \\((\\S+), \\S+, (\\S+)\\) facing (\\d+)( hp (\\S+))?").Last();
            float F(int i) => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
            return (F(1), F(2), F(3), m.Groups[5].Value);
        }

        /// <summary>In this process: loads the level through the host, runs its first frame, then starts it with input on; returns the player.</summary>
        public static GameObject StartLevel(string scene)
        {
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", NewDocuments());
            Host.Program.Start(scene);
            Engine.Frame();
            GameManager.instance.ResetLevelData();
            GameManager.instance.SetIsLevelStarted(true);
            GameManager.InputEnabled = true;
            return GameObject.FindGameObjectWithTag("Player");
        }

        /// <summary>In this process: runs that many seconds of frames.</summary>
        public static void Frames(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Engine.FrameTime); i++) Engine.Frame();
        }

        /// <summary>As Run, with the game's HTTP requests sent through the proxy at that address.</summary>
        public static string RunThroughProxy(string proxy, string scene, string documents, params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + scene)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.Environment["XDG_DOCUMENTS_DIR"] = documents;
            if (proxy != null) info.Environment["http_proxy"] = proxy;
            using Process host = Process.Start(info);
            var output = host.StandardOutput.ReadToEndAsync();
            foreach (string command in commands) host.StandardInput.WriteLine(command);
            host.StandardInput.Close();
            if (!host.WaitForExit(120000)) host.Kill();
            return output.Result;
        }
    }
}
