/*
 * Exception carrying a message and an optional inner exception, with the three usual constructors.
 */
namespace TelnovexAPI
{
    using System;

    public class TaskException : Exception
    {
        public TaskException(String message, Exception exception) 
            : base(message, exception)
        { }

        public TaskException(String message)
            : base(message)
        { }

        public TaskException()
        { }
    }
}
