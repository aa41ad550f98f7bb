namespace Telnovex.UI
{
    using System;

    /// <summary>
    ///   Exception whose message may be shown to the user
    /// </summary>
    internal class UserShowableException : ApplicationException
    {
        public UserShowableException()
        {
        }

        /// <summary>
        /// The message may be shown to the user, so write it for them.
        /// </summary>
        public UserShowableException(string message)
            : base(message)
        {
        }

        public UserShowableException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
