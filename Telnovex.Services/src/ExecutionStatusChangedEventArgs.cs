/*
 * Carries the new status that a task's StatusChanged event reports to its subscribers.
 */
using System;

namespace Telnovex.Services
{
	internal class ExecutionStatusChangedEventArgs : EventArgs
	{
		private ExecutionStatus m_status;

		public ExecutionStatusChangedEventArgs(ExecutionStatus status)
		{
			m_status = status;
		}

		public ExecutionStatus Status
		{
			get { return m_status; }
		}
	}
}
