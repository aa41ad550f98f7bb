using System;

namespace Telnovex.UI
{
    /// <summary>
    /// Exception thrown when binding with a given property name fails.
    /// </summary>
    public class PropertyNotFoundException : ApplicationException
    {
        #region 'Structors
        /// <summary>
        /// Initializes a new instance of this exception type.
        /// </summary>
        public PropertyNotFoundException()
            : base()
        {
        }

        /// <summary>
        /// Initializes the instance with the specified message.
        /// </summary>
        /// <param name="message">Text used to initialize exception instance message.</param>
        public PropertyNotFoundException(String message)
            : base(message)
        {
        }
        #endregion
    }
}
