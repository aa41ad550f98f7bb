namespace Telnovex.Services
{
	/// <summary>
	/// A unit of work run by the TaskExecutionQueue.
	/// </summary>
	internal interface ITask
	{
		bool Execute();
		string Name { get; }
	}

	/// <summary>
	/// A task that can be written to one line (TaskFactory rebuilds it).
	/// </summary>
	internal interface ISerializableTask : ITask
	{
		string SerializeState();
	}

	internal enum ExecutionStatus
	{
		Queued,
		Executing,
		Completed,
		Failed,
	}

	internal delegate bool TaskExecutionQueueDelegate();

	internal delegate void TaskCompletedEventDelegate(TaskCompletedEventArgs eventArgs);
}
