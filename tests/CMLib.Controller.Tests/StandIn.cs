using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;

/// <summary>
/// A device stand-in of stubs/ run as its own program on 127.0.0.1, on a free port, holding a copy
/// of the folder it ships with (Folder, which the test may change). The line it prints first gives
/// its port; each line after it is a request it took.
/// </summary>
public sealed class StandIn : IDisposable
{
    readonly Process _process;
    readonly List<string> _requests = new List<string>();
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "standin_" + Guid.NewGuid().ToString("N"));
    public readonly ushort Port;

    /// <summary>program.exe and its folder, both beside the test assembly.</summary>
    public StandIn(string program, string folder)
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        foreach (string file in Directory.GetFiles(Path.Combine(dir, folder), "*", SearchOption.AllDirectories))
        {
            string copy = Path.Combine(Folder, file.Substring(Path.Combine(dir, folder).Length + 1));
            Directory.CreateDirectory(Path.GetDirectoryName(copy));
            File.Copy(file, copy);
        }
        _process = Process.Start(new ProcessStartInfo(Path.Combine(dir, program + ".exe"), "0 \"" + Folder + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
        Port = ushort.Parse(Regex.Match(_process.StandardOutput.ReadLine() ?? "", @"127\.0\.0\.1:(\d+)").Groups[1].Value);
        new Thread(() =>
        {
            string line;
            while ((line = _process.StandardOutput.ReadLine()) != null)
                lock (_requests) _requests.Add(line);
        }) { IsBackground = true }.Start();
    }

    /// <summary>Whether a request like this comes within 10 seconds.</summary>
    public bool Took(Func<string, bool> request)
    {
        for (int i = 0; i < 100; i++, Thread.Sleep(100))
            lock (_requests)
                if (_requests.Any(request))
                    return true;
        return false;
    }

    public void Dispose()
    {
        _process.Kill();
        _process.WaitForExit();
        _process.Dispose();
        Directory.Delete(Folder, true);
    }
}
