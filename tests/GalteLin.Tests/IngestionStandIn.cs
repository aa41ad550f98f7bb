using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json.Linq;

/// <summary>
/// Runs the ingestion server stand-in (stubs/IngestionServer, built beside the tests) on two free
/// ports of 127.0.0.1 with the one account meter / secret, and reads the lines it prints.
/// </summary>
public class IngestionStandIn : IDisposable
{
    public const string AuthService = "/services/authorization/requestToken", DataService = "/iplistener";
    public readonly string AuthUrl, WsUrl;
    private readonly string _accounts = Path.GetTempFileName();
    private readonly Process _process;
    private readonly List<string> _printed = new List<string>();
    private int _read;

    public IngestionStandIn()
    {
        File.WriteAllText(_accounts, "meter secret\n");
        var listeners = new[] { new TcpListener(IPAddress.Loopback, 0), new TcpListener(IPAddress.Loopback, 0) };
        foreach (TcpListener l in listeners) l.Start();
        int authPort = ((IPEndPoint)listeners[0].LocalEndpoint).Port, wsPort = ((IPEndPoint)listeners[1].LocalEndpoint).Port;
        foreach (TcpListener l in listeners) l.Stop();
        AuthUrl = "http://127.0.0.1:" + authPort;
        WsUrl = "ws://127.0.0.1:" + wsPort;
        _process = Process.Start(new ProcessStartInfo("mono", string.Format("IngestionServer.exe {0} {1} \"{2}\"", authPort, wsPort, _accounts))
        {
            WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false, RedirectStandardOutput = true
        });
        _process.OutputDataReceived += (s, e) =>
        {
            if (e.Data == null) return;
            lock (_printed) { _printed.Add(e.Data); Monitor.PulseAll(_printed); }
        };
        _process.BeginOutputReadLine();
        Next(1); // listening
    }

    /// <summary>
    /// The next lines it prints, waiting for them: "Token given to meter", "Token refused to meter",
    /// or one a received action, "Create Site North weir: Success {...the resource as sent...}".
    /// </summary>
    public string[] Next(int count)
    {
        var lines = new string[count];
        lock (_printed)
        {
            for (int i = 0; i < count; i++)
            {
                while (_read == _printed.Count)
                    if (!Monitor.Wait(_printed, 20000)) throw new TimeoutException("printed: " + string.Join(" | ", _printed));
                lines[i] = _printed[_read++];
            }
        }
        return lines;
    }

    /// <summary>A line without its resource.</summary>
    public static string Summary(string line)
    {
        return line.Contains(" {") ? line.Substring(0, line.IndexOf(" {")) : line;
    }

    public static JObject Resource(string line)
    {
        return JObject.Parse(line.Substring(line.IndexOf(" {") + 1));
    }

    /// <summary>Lines printed that Next has not given yet.</summary>
    public int Unread { get { lock (_printed) return _printed.Count - _read; } }

    public virtual void Dispose()
    {
        if (!_process.HasExited) _process.Kill();
        _process.WaitForExit();
        _process.Dispose();
        File.Delete(_accounts);
    }
}
