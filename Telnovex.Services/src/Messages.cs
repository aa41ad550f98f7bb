/*
 * Fixed English texts the schedule service logs: one message when it starts, and two when it
 * stops, after an unexpected error or because the license is not valid.
 */
namespace Telnovex.Services
{
	internal static class InformationMessages
	{
		internal static string SchedulerStartedMsg { get { return "The TelnoVex Schedule Service started."; } }
	}

	internal static class ErrorMessages
	{
		internal static string UnexpectedErrorStoppingServiceMsg { get { return "An unexpected error occurred: the TelnoVex Schedule Service is stopping."; } }
		internal static string ErrSchedulerShutdownInvalidLicense { get { return "The TelnoVex Schedule Service is shutting down: the license is not valid."; } }
	}
}
