namespace WakeupMonitor
{
	public delegate void NoArgEvent();

	/// <summary>
	/// The scheduler service as the monitor window drives it.
	/// </summary>
	public interface IWakeupMonitorModel
	{
		bool IsServiceRunning { get; }
		void StartService();
		void StopService();
		event NoArgEvent ServiceStarted;
		event NoArgEvent ServiceStopped;
	}
}
