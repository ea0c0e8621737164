// A plain stand-in for the game's score server, written from the game's requests
// (src/MainMenus.cs GetInternetScores, src/DisplayScores.cs GetScores).
//
// Usage: dotnet run --project stubs/ScoreServer [-- PORT [DATAFILE]]
//   PORT defaults to 8089; DATAFILE defaults to scores.txt beside ScoreServer.csproj, and a relative
//   DATAFILE is resolved against the current directory. The game reaches it as an HTTP proxy:
//   export http_proxy=http://127.0.0.1:PORT  (HttpClient then sends the absolute-form target).
//
// GET .../getscore.php?level=<form-url-encoded level>&type=<1|2|3> answers one column, one row a
// line, rows sorted by score (highest first, ties by handle): 1 the ranks "1.", "2.", ...;
// 2 the handles; 3 the scores. A level without rows gives an empty body.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

static class Program
{
    static string dataFile;

    static async Task<int> Main(string[] args)
    {
        int port = 8089;
        if (args.Length > 0 && (!int.TryParse(args[0], out port) || port < 1 || port > 65535))
        {
            Console.Error.WriteLine("usage: ScoreServer [PORT] [DATAFILE]");
            return 2;
        }
        dataFile = args.Length > 1 ? Path.GetFullPath(args[1]) : Path.Combine(ProjectFolder(), "scores.txt");

        using var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
        using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Cancel(); });

        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"score server on http://127.0.0.1:{port}/ data {dataFile}");
        try
        {
            while (true)
            {
                TcpClient client = await listener.AcceptTcpClientAsync(stop.Token);
                _ = Task.Run(() => Serve(client));
            }
        }
        catch (OperationCanceledException) { }
        listener.Stop();
        Console.WriteLine("score server stopped");
        return 0;
    }

    // The folder holding ScoreServer.csproj, found upwards from the program; else the current directory.
    static string ProjectFolder()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            if (File.Exists(Path.Combine(dir.FullName, "ScoreServer.csproj"))) return dir.FullName;
        return Directory.GetCurrentDirectory();
    }

    static async Task Serve(TcpClient client)
    {
        using (client)
        {
            string requestLine = "";
            try
            {
                using var timeout = new CancellationTokenSource(TimeSpan.FromSeconds(5));
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                requestLine = await reader.ReadLineAsync(timeout.Token) ?? "";
                for (string line = requestLine; !string.IsNullOrEmpty(line);) line = await reader.ReadLineAsync(timeout.Token);
                (int status, string body) = Answer(requestLine);
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                string head = $"HTTP/1.1 {status} {Reason(status)}\r\nContent-Type: text/plain; charset=utf-8\r\n" +
                              $"Content-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                await stream.WriteAsync(Encoding.ASCII.GetBytes(head), timeout.Token);
                await stream.WriteAsync(bytes, timeout.Token);
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} {requestLine} -> {status}");
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is OperationCanceledException)
            {
                Console.WriteLine($"{DateTime.Now:HH:mm:ss} {requestLine} -> dropped ({e.Message})");
            }
        }
    }

    static string Reason(int status) => status switch
    {
        200 => "OK", 400 => "Bad Request", 404 => "Not Found", 405 => "Method Not Allowed", _ => "Internal Server Error"
    };

    static (int, string) Answer(string requestLine)
    {
        string[] parts = requestLine.Split(' ');
        if (parts.Length != 3 || !parts[2].StartsWith("HTTP/")) return (400, "bad request line\n");
        if (parts[0] != "GET") return (405, "only GET\n");
        string target = parts[1];
        // Absolute form (as a proxy): drop the scheme and authority, keeping the path and query.
        if (target.StartsWith("http://", StringComparison.OrdinalIgnoreCase))
        {
            int slash = target.IndexOf('/', 7);
            target = slash < 0 ? "/" : target.Substring(slash);
        }
        int q = target.IndexOf('?');
        string path = q < 0 ? target : target.Substring(0, q);
        if (!path.StartsWith("/") || !path.EndsWith("getscore.php")) return (404, "not found\n");

        var query = new Dictionary<string, string>();
        foreach (string pair in (q < 0 ? "" : target.Substring(q + 1)).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int eq = pair.IndexOf('=');
            string name = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
            query[name] = WebUtility.UrlDecode(eq < 0 ? "" : pair.Substring(eq + 1));
        }
        if (!query.TryGetValue("level", out string level) || level.Length == 0) return (400, "missing level\n");
        if (!query.TryGetValue("type", out string typeText) || !int.TryParse(typeText, out int type) || type < 1 || type > 3)
            return (400, "type must be 1, 2 or 3\n");

        string[] lines;
        try { lines = File.ReadAllLines(dataFile, Encoding.UTF8); }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
        {
            return (500, "cannot read the data file\n");
        }
        var rows = new List<(string Handle, long Score)>();
        foreach (string line in lines)
        {
            if (line.Length == 0 || line.StartsWith("#")) continue;
            string[] f = line.Split('\t');
            if (f.Length == 3 && f[0] == level && long.TryParse(f[2].Trim(), out long score)) rows.Add((f[1], score));
        }
        var column = rows.OrderByDescending(r => r.Score).ThenBy(r => r.Handle, StringComparer.Ordinal)
            .Select((r, i) => type == 1 ? (i + 1) + "." : type == 2 ? r.Handle : r.Score.ToString());
        return (200, string.Concat(column.Select(c => c + "\n")));
    }
}
