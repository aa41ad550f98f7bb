using System;

namespace Telnovex.Services
{
	/// <summary>
	/// Thrown to a remote controller whose Run-now request failed.
	/// </summary>
	[Serializable]
	public class RemoteSchedulerControllerException : Exception
	{
		public RemoteSchedulerControllerException() : base("The scheduler could not run the schedule.")
		{
		}

		protected RemoteSchedulerControllerException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
		{
		}
	}
}
