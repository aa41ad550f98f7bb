using System;
#pragma warning disable 0105
namespace Telnovex.MGDIntegration
{
    /// <summary>
    /// Class to represent events that are triggered by the CMGDCommunications object.
    /// </summary>
    public class MGDCommunicationsEventArgs : EventArgs
    {
        /// <summary>
        /// Constructor for the event args that takes a message and parameter for that message.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="param"></param>
        public MGDCommunicationsEventArgs(CommunicationsMessages message, uint param)
        {
            // The message and parameter are fixed at construction, and the class exposes no
            // setters.
            m_message = message;
            m_param = param;
        }

        /// <summary>
        /// Get the communications message associated with this event.
        /// </summary>
        public CommunicationsMessages Message
        {
            get { return m_message; }
        }

        /// <summary>
        /// Get the communications message parameter associated with this event.
        /// </summary>
        public uint Param
        {
            // Param is a raw uint, and what it means depends on Message.
            get { return m_param; }
        }

        /// <summary>
        /// The communications messages associated with this event.
        /// </summary>
        private CommunicationsMessages m_message;

        /// <summary>
        /// The parameter of the communications message.
        /// </summary>
        private uint m_param;
    }
}
