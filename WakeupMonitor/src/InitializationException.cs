using System;

namespace WakeupMonitor
{
	/// <summary>
	/// The tray application could not be set up (the cause is logged).
	/// </summary>
	class InitializationException : Exception
	{
		public InitializationException() : base("The Wakeup Monitor could not be initialized.")
		{
		}
	}
}
