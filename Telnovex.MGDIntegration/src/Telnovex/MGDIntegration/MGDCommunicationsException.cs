using System;
#pragma warning disable 0105
namespace Telnovex.MGDIntegration
{
    /// <summary>
    /// Exception class for dealing with exceptions when communicating with a logger.
    /// </summary>
    [Serializable()]
    public class MGDCommunicationsException : Exception
    {
        /// <summary>
        /// Exception constructor that takes a message detailing the exception.
        /// </summary>
        /// <param name="message"></param>
        public MGDCommunicationsException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Default exception constructor
        /// </summary>
        public MGDCommunicationsException()
            : base()
        {
        }
    }
}
