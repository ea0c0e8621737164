using System;
using System.Diagnostics;
using System.IO;

namespace Tests
{
    /// <summary>Runs the start command (the host) on a scene with a player's input commands, in its own process, with its profiles kept in a fresh folder.</summary>
    public static class HostRun
    {
        public static string NewDocuments() => Directory.CreateTempSubdirectory("documents").FullName;

        public static string Run(string scene, string documents, params string[] commands)
        {
            var info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" " + scene)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            info.Environment["XDG_DOCUMENTS_DIR"] = documents;
            using Process host = Process.Start(info);
            var output = host.StandardOutput.ReadToEndAsync();
            foreach (string command in commands) host.StandardInput.WriteLine(command);
            host.StandardInput.Close();
            if (!host.WaitForExit(120000)) host.Kill();
            return output.Result;
        }
    }
}
