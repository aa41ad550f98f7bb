// Stand-in for System.ServiceProcess.ServiceController, i.e. the Windows service control manager:
// only what the Wakeup Monitor, the open-database form's service watcher, the scheduler settings
// and FLServerCnfg2 call. There is no service control manager here: no service is listed, a
// service reads as Stopped, and Start/Stop fail as ServiceController does when it can't reach it.
namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController : IDisposable
    {
        public ServiceController(string name) { ServiceName = name; }

        public static ServiceController[] GetServices() { return new ServiceController[0]; }

        public string ServiceName { get; set; }

        public ServiceControllerStatus Status { get { return ServiceControllerStatus.Stopped; } }

        public void Refresh() { }

        public void Start() { throw Unreachable("start"); }

        public void Stop() { throw Unreachable("stop"); }

        public void Dispose() { }

        private InvalidOperationException Unreachable(string action)
        {
            return new InvalidOperationException("Cannot " + action + " service " + ServiceName + " on computer '.': no service control manager here.");
        }
    }
}
