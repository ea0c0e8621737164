/*
 * Runs the scoreboard's global list against a local score server. ScoreServer reserves a free
 * loopback port, starts ScoreServer.dll under dotnet with a scores file found by walking up from
 * the test output folder, and waits until the port accepts connections. xUnit builds one
 * ScoreServer for the GlobalScoresTests class and disposes it after the class's tests. Each test
 * runs the host with its http_proxy set to an address, presses menu buttons and checks the printed
 * screens. Two tests use other addresses: a hand-written listener that answers 200 and then 500,
 * and a free port with nothing listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    /// <summary>The score server stand-in, started on a free port of this machine for the tests that need it.</summary>
    public sealed class ScoreServer : IDisposable
    {
        readonly Process server;
        /// <summary>
        /// The base URL that tests pass to the host as its proxy.
        /// </summary>
        public readonly string Address;

        public ScoreServer()
        {
            int port = FreePort();
            Address = "http://127.0.0.1:" + port;
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "InputSettings.txt"))) root = Path.GetDirectoryName(root);
            string scores = Path.Combine(root, "stubs", "ScoreServer", "scores.txt");
            // The port and the scores file path are passed as the two command-line arguments.
            server = Process.Start(new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "ScoreServer.dll") + "\" " + port + " \"" + scores + "\"") { RedirectStandardOutput = true });
            // Polls every 100 ms for up to about 10 s. If the port never answers, the constructor
            // still returns without error.
            for (int i = 0; i < 100 && !Answers(port); i++) Thread.Sleep(100);
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free port, which is read back and released. It only
        /// tends to stay free until the caller uses it.
        /// </summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static bool Answers(int port)
        {
            // Any accepted TCP connection counts as ready, and the client is closed right away.
            try { using var client = new TcpClient("127.0.0.1", port); return true; }
            catch (SocketException) { return false; }
        }

        public void Dispose()
        {
            // Runs once, after every test in the class is done.
            server.Kill();
            server.Dispose();
        }
    }

    public class GlobalScoresTests : IClassFixture<ScoreServer>
    {
        readonly ScoreServer server;

        public GlobalScoresTests(ScoreServer server) => this.server = server;

        [Fact]
        public void GoGlobalShowsTheServersColumnsPerLevelAndGoLocalComesBack()
        {
            // screens[1] is the first level's global list, screens[2] the list after ">", and
            // screens[3] the list after Go Local.
            string[] screens = HostRun.RunThroughProxy(server.Address, "Menus", HostRun.NewDocuments(),
                "wait 3", "press Select", "wait 3", "press Scoreboard", "wait 3", "press Go Global", "frames 3", "screen",
                "press >", "frames 3", "screen", "press Go Local", "frames 3", "screen").Split("> screen");
            // Each column is one label whose rows are joined by newlines.
            Assert.Contains("\"Ranger\\nKestrel\\nMarlow\\nPip\\nTundra\"", screens[1]);
            Assert.Contains("\"15200\\n12850\\n12850\\n9400\\n7125\"", screens[1]);
            // The second level has three rows, with ranks numbered 1 to 3.
            Assert.Contains("\"Kestrel\\nRanger\\nJuniper\"", screens[2]);
            Assert.Contains("\"1.\\n2.\\n3.\"", screens[2]);
            // In a fresh documents folder the local list shows Guest.
            Assert.Contains("\"<i>Guest</i>\"", screens[3]);
        }

        [Fact]
        public void StandAloneScoresToggleToTheServersList()
        {
            string[] screens = HostRun.RunThroughProxy(server.Address, "DisplayScores", HostRun.NewDocuments(),
                "wait 1", "press Toggle", "frames 3", "screen").Split("> screen");
            Assert.Contains("Scores List [Global]", screens[1]);
            Assert.Contains("\"Ranger\\nKestrel\\nMarlow\\nPip\\nTundra\"", screens[1]);
        }

        [Fact]
        public void StandAloneScoresShowAFailedRequestsErrorAndKeepTheirButtons()
        {
            // A server that answers the game's connection check, then fails every score request.
            var failing = new TcpListener(IPAddress.Loopback, 0);
            failing.Start();
            int requests = 0;
            var serving = new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using TcpClient client = failing.AcceptTcpClient();
                        var stream = client.GetStream();
                        var reader = new StreamReader(stream);
                        // Reads and discards the request headers up to the blank line. Any body is
                        // left unread.
                        while (reader.ReadLine() is string line && line.Length > 0) { }
                        // The first connection, the game's check, gets 200. Every later request
                        // gets 500.
                        string status = requests++ == 0 ? "200 OK" : "500 Internal Server Error";
                        byte[] reply = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                        stream.Write(reply, 0, reply.Length);
                    }
                }
                catch (SocketException) { }
            }) { IsBackground = true };
            serving.Start();
            string[] screens = HostRun.RunThroughProxy("http://127.0.0.1:" + ((IPEndPoint)failing.LocalEndpoint).Port, "DisplayScores", HostRun.NewDocuments(),
                "wait 1", "press Toggle", "frames 3", "screen").Split("> screen");
            failing.Stop();
            // The status code appears in the error, the loading text is gone, and the navigation
            // buttons remain.
            Assert.Contains("There was an error getting the high score: 500", screens[1]);
            Assert.DoesNotContain("Loading Global Scores...", screens[1]);
            Assert.Contains("button \"Next\\nLevel\"", screens[1]);
        }

        [Fact]
        public void WithTheServerDownTheScoreboardSaysSoAndTheGameGoesOn()
        {
            // A port released just now with nothing listening, so every request fails to connect.
            string proxy = "http://127.0.0.1:" + ScoreServer.FreePort();
            string[] screens = HostRun.RunThroughProxy(proxy, "Menus", HostRun.NewDocuments(),
                "wait 3", "press Select", "wait 3", "press Scoreboard", "wait 3", "press Go Global", "frames 3", "screen",
                "press Back", "wait 3", "screen").Split("> screen");
            Assert.Contains("\"Unable to connect to server!\"", screens[1]);
            // Going back still reaches the main menu's greeting.
            Assert.Contains("\"Welcome Guest\"", screens[2]);
        }
    }
}
