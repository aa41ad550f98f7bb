using System.ServiceProcess;

namespace Telnovex.Services
{
	static class Program
	{
		/// <summary>
		/// Runs the TelnoVex Schedule Service under the service control manager (under Mono:
		/// mono-service Telnovex.Services.exe).
		/// </summary>
		static void Main()
		{
			ServiceBase.Run(new ScheduleService { ServiceName = "TelnoVex Schedule Service" });
		}
	}
}
