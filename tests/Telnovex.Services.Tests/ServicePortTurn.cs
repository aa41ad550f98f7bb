using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

/// <summary>
/// The service's IPC port ("SchedulerService"), the WMI stand-in's port and the scheduler settings
/// are one per machine: test processes that start the service, read what it publishes or change
/// its settings take turns, by a lock file only one can create.
/// </summary>
public sealed class ServicePortTurn : IDisposable
{
    private static readonly string LockPath = Path.Combine(Path.GetTempPath(), "SchedulerService.testlock");

    public ServicePortTurn()
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (true)
        {
            try
            {
                File.Open(LockPath, FileMode.CreateNew).Dispose();
                return;
            }
            catch (IOException) when (watch.Elapsed < TimeSpan.FromMinutes(1))
            {
                Thread.Sleep(200);
            }
            catch (IOException)
            {
                return; // left by a run that was killed
            }
        }
    }

    public void Dispose()
    {
        File.Delete(LockPath);
    }
}
