namespace TelnovexAPI
{
    using System;

    /// <summary>
    /// Exception thrown when an unexpected result occurs.  These generally indicate either 
    /// a design issue or a problem in data validation.
    /// </summary>
    public class UnexpectedException : Exception
    {
        /// <summary>
        /// Constructor with message and inner exception.
        /// </summary>
        /// <param name="message">The message for this exception.</param>
        /// <param name="innerException">The exception that initiated this exception.</param>
        public UnexpectedException(String message, Exception innerException) 
            : base(message, innerException)
        { }

        /// <summary>
        /// Constructor with message.
        /// </summary>
        /// <param name="message">The message for this exception.</param>
        public UnexpectedException(String message)
            : base(message)
        { }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public UnexpectedException()
        { }
    }
}
