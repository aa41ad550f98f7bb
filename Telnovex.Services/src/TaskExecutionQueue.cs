/*
 * Runs tasks one at a time on a single background thread, while any thread may queue them. Add
 * enqueues under m_taskQueueLock and pulses the waiting thread. ExecuteTasks dequeues and runs
 * each task, then either wakes the caller blocked in Execute (for delegate-based InternalTask
 * items) or raises TaskCompleted. SerializeState and ReconstructState save and replace the queued
 * serializable tasks as text, one line per task.
 */
using System;
using Utility;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Collections;

namespace Telnovex.Services
{

	#region TaskExecutionQueue class

	/// <summary>
	/// A Task execution queue. Implements a producer / consumer thread queue for executing tasks.
	/// Any thread can add a Task to the queue, but only one dedicated thread is allowed to
	/// execute the tasks.
	/// </summary>
	internal class TaskExecutionQueue
	{
        public enum TaskExecutionQueueState
		{
			Idle,
			ExecutingTask,
			Stopped,
			Error,
		}

		// Internal task class for the 'Execute' method.
		private class InternalTask : ITask
		{
			private TaskExecutionQueueDelegate m_executionMethod;
			private object m_returnValue;
			private Exception m_exception;

			/// <summary>
			/// One lock per Execute call: the caller waits on it and the execution thread pulses
			/// it.
			/// </summary>
			private readonly object m_lockObject = new object();

			public InternalTask(TaskExecutionQueueDelegate executionMethod)
			{
				// Starts as false; the execution thread overwrites it before Execute reads it.
				m_returnValue = false;
				m_executionMethod = executionMethod;
			}

			public object ReturnValue
			{
				get { return m_returnValue; }
				set { m_returnValue = value; }
			}

			public Exception Exception
			{
				get { return m_exception; }
				set { m_exception = value; }
			}

			public object LockObject
			{
				get { return m_lockObject; }
			}


			#region ITask Members

			public bool Execute()
			{
				return m_executionMethod();
			}

			public string Name
			{
				get {return "internal task";}
			}

			#endregion
		}


		#region Fields

        private readonly object m_taskQueueLock = new object();
		private Queue<ITask> m_taskQueue;
		private bool m_runExecutionThread;
		private Thread m_executionThread;
		#endregion 

		#region Constructors
		public TaskExecutionQueue() : this(null, ApartmentState.MTA)
		{
		}

		public TaskExecutionQueue(string name) : this(name, ApartmentState.MTA)
		{
		}

		public TaskExecutionQueue(string name, ApartmentState apartmentState)
		{
			m_taskQueue = new Queue<ITask>();
			// The apartment state must be set before the thread starts, so Start is the
			// constructor's last step. The background flag lets the process exit while this thread
			// is waiting.
			m_executionThread = new Thread(new ThreadStart(ExecuteTasks));
			m_executionThread.Name = name;
			m_executionThread.SetApartmentState(apartmentState);
			m_executionThread.IsBackground = true;
			Start();
		}
		#endregion

		#region Events

		public event TaskCompletedEventDelegate TaskCompleted;
		#endregion

		#region Properties
		public bool IsRunning
		{
			get {return m_runExecutionThread;}
			// Setting this to false, unlike Stop, does not wake a thread that is waiting on an
			// empty queue; that thread stops only after the next Add or pulse.
			set {m_runExecutionThread = value;}
		}
		#endregion

		#region Public methods

		public void Start()
		{
			m_runExecutionThread = true;
			// Starts the thread only when it is not alive; otherwise only the run flag is set.
			if ( !m_executionThread.IsAlive) 
			{
				m_executionThread.Start();
			}
		}

		public void Stop()
		{
			// Clears the flag, then pulses under the lock so that a thread waiting on an empty
			// queue wakes, re-checks the flag and leaves the loop. The current task finishes, and
			// tasks still queued are not run.
			m_runExecutionThread = false;
			lock (m_taskQueueLock) 
			{
				Monitor.Pulse(m_taskQueueLock);
			}
		}

		public void Abort()
		{
			// Thread.Abort raises ThreadAbortException in the execution thread; ExecuteTasks logs
			// it and clears the run flag.
			m_executionThread.Abort();
		}

		public int Size
		{
			get 
			{
				lock (m_taskQueueLock) 
				{
					return m_taskQueue.Count;
				}
			}
		}

		/// <summary>
		/// Add a Task to the execution queue. 
		/// </summary>
		/// <param name="task">The task to add to the queue</param>
		public void Add(ITask task)
		{
			lock (m_taskQueueLock) 
			{
				m_taskQueue.Enqueue(task);
				Monitor.Pulse(m_taskQueueLock);
			}
		}

		public bool ContainsTask(ITask task)
		{
			lock ( m_taskQueueLock)
			{
				return m_taskQueue.Contains(task);
			}
		}

		/// <summary>
		/// Execute a task and wait for its completion. Once it completes, the
		/// method returns the return value from the execution method.
		/// </summary>
		/// <param name="executionMethod">The method to execute</param>
		/// <returns> Return value from the execution method. </returns>
		public object Execute(TaskExecutionQueueDelegate executionMethod)
		{
			// The lock on LockObject is taken before Add and released by Monitor.Wait, so the
			// execution thread cannot pulse until this thread is waiting; without it the pulse
			// could come first and be lost. A task running on this queue that calls Execute blocks
			// forever, because its own thread is the one that would have to run the new task.
			InternalTask internalTask = new InternalTask(executionMethod);

			lock (internalTask.LockObject)
			{
				Add(internalTask);
				Monitor.Wait(internalTask.LockObject);
			}

			if ( internalTask.Exception != null)
			{
				// The exception caught on the execution thread is rethrown here, on the caller's
				// thread.
				throw internalTask.Exception;
			}

			return internalTask.ReturnValue;
		}
		#endregion

		#region Internal methods
		public string SerializeState()
		{
			// Writes only ISerializableTask items, each followed by '\n', so two such tasks A and
			// B give "A\nB\n"; internal tasks and other tasks are left out.
			string serializedString = "";
			lock (m_taskQueueLock) 
			{
				foreach ( ITask task in m_taskQueue)
				{
					if (task is ISerializableTask )
					{
						ISerializableTask sTask = task as ISerializableTask;
						serializedString = String.Format("{0}{1}\n", serializedString, sTask.SerializeState());
					}
				}
			}
			return serializedString;
		}

		/// <summary>
		/// Parses every line into a new queue outside the lock, logging and skipping lines that
		/// raise ParseException; other exceptions from TaskFactory.Create propagate. The current
		/// queue is then replaced as a whole, which discards the tasks queued before, and the pulse
		/// wakes the execution thread to run the restored tasks.
		/// </summary>
		public void ReconstructState(string serializedString)
		{
			Queue<ITask> newTaskQueue = new Queue<ITask>();
			StringReader sr = new StringReader(serializedString);
			string line;
			line = sr.ReadLine();
			while (line != null) 
			{
				try 
				{
					newTaskQueue.Enqueue(TaskFactory.Create(line));
				}
				catch (ParseException ) 
				{
					Logger.LogError("Could not parse the following line while restoring task execution queue: "+line);
				}
				line = sr.ReadLine();
			}
			lock (m_taskQueueLock) 
			{
				m_taskQueue = newTaskQueue;
				Monitor.Pulse(m_taskQueueLock);
			}
		}
		#endregion 
		
		#region Private methods
		private void ExecuteTasks()
		{
			try
			{
				while (m_runExecutionThread) 
				{
					ITask task;
					lock (m_taskQueueLock) 
					{
						if ( m_taskQueue.Count > 0)
						{
							task = m_taskQueue.Dequeue();
						}
						else 
						{
							task = null;
							// Wait releases the lock until Add, Stop or ReconstructState pulses.
							// task stays null, so the loop checks the run flag again before it
							// dequeues.
							Monitor.Wait(m_taskQueueLock);
						}
					}

					if ( task != null )
					{
						bool retValue = false;
						Exception exception = null;

						try 
						{
							Logger.LogDebug("TaskExecutionQueue.ExecuteTasks(): executing task '" + task.Name + "'");
							retValue = task.Execute();
						}
						catch ( Exception ex)
						{
							Logger.LogDebug(ex);
                            exception = ex;
						}

						// release the plugin's COM wrappers
						GC.Collect();
						// After the first collection, WaitForPendingFinalizers runs the queued
						// finalizers, and the second collection reclaims the objects those
						// finalizers released.
						GC.WaitForPendingFinalizers();
						GC.Collect();

						if (task is InternalTask)
						{
							InternalTask internalTask = task as InternalTask;
							internalTask.ReturnValue = retValue;
							internalTask.Exception = exception;

							lock (internalTask.LockObject)
							{
								Monitor.Pulse(internalTask.LockObject);
							}
						}
						else
						{
							TaskCompletedEventArgs eventargs;
							// Success needs both no exception and a true return from Execute. A
							// false return without an exception uses the exception constructor
							// with null, so ReturnValue and Exception are then both null.
							if ((exception == null) && (retValue == true))
							{
								eventargs = new TaskCompletedEventArgs(task, retValue);
							}
							else
							{
								eventargs = new TaskCompletedEventArgs(task, exception);
							}
							FireTaskCompleted(eventargs);
						}
					}
				}
			}
			catch (ThreadAbortException ex)
			{
				// The runtime raises ThreadAbortException again at the end of this catch, so the
				// thread still ends.
				Logger.LogError("TaskExecutionQueue.ExecuteTasks - ThreadAbortException: "+ex);
				m_runExecutionThread = false;
			}
			catch ( Exception ex )
			{
				// Exceptions from task code and from TaskCompleted handlers are caught earlier, so
				// only a failure elsewhere in the loop reaches this point, and it ends the thread.
				Logger.LogError("TaskExecutionQueue.ExecuteTasks - other exception: " + ex );
			}
		}

		private void FireTaskCompleted(TaskCompletedEventArgs eventArgs)
		{
            if (TaskCompleted != null)
            {
                try
                {
                    // Handler exceptions are logged here so that they do not leave the execution
                    // thread's loop.
                    TaskCompleted(eventArgs);
                }
                catch (Exception ex)
                {
                    Logger.LogError("TaskExecutionQueue.FireTaskCompleted - exception in event handler: " + ex);
                }
            }
		}

        #endregion 

    }


	#endregion
}
