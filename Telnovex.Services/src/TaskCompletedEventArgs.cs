using System;

namespace Telnovex.Services
{
    /// <summary>
    /// EventArgs for event indicating that a task completed execution
    /// </summary>
    internal class TaskCompletedEventArgs : EventArgs
    {
        private ITask m_task;
        private object m_returnValue;
        private Exception m_exception;

        /// <summary>
        /// Success path: Exception stays null.
        /// </summary>
        public TaskCompletedEventArgs(ITask task, object retunValue)
        {
            m_task = task;
            m_returnValue = retunValue;
        }

        /// <summary>
        /// ReturnValue is null here, but a successful task may also return null, so check Exception
        /// to tell failure apart.
        /// </summary>
        public TaskCompletedEventArgs(ITask task, Exception exception)
        {
            m_exception = exception;
            m_returnValue = null;
            m_task = task;
        }

        /// <summary>
        /// Task that completed execution
        /// </summary>
        public ITask Task
        {
            get { return m_task; }
        }

        /// <summary>
        /// The rturn value from task execution. Is null if task threw an exception.
        /// </summary>
        public object ReturnValue
        {
            get { return m_returnValue; }
        }

        /// <summary>
        /// Exception thrown by task. Is null if no exception was thrown.
        /// </summary>
        public Exception Exception
        {
            get { return m_exception; }
        }
    }
}
