using System;

namespace Telnovex.UI
{
    /// <summary>
    /// Event arguments used in binding error handler delegates.
    /// </summary>
    public class BindingErrorEventArgs : EventArgs
    {
        private string m_errorText;
        private Exception m_exception;

        /// <summary>
        /// Constructs an instance with just the error text.
        /// </summary>
        /// <param name="errorText">A message associated with the binding error.</param>
        public BindingErrorEventArgs(string errorText)
        {
            // The exception stays null with this constructor, so handlers must check Exception
            // before using it.
            m_errorText = errorText;
        }

        /// <summary>
        /// Constructs an instance with the error text and the associated exception.
        /// </summary>
        /// <param name="errorText">A message associated with the binding error.</param>
        /// <param name="exception">A reference to the unhandled exception associated
        /// with the binding error.</param>
        public BindingErrorEventArgs(string errorText, Exception exception)
        {
            m_errorText = errorText;
            m_exception = exception;
        }

        /// <summary>
        /// Gets the error text associated with this event.
        /// </summary>
        public string ErrorText
        {
            get
            {
                return m_errorText;
            }
        }

        /// <summary>
        /// Get the exception associated with this event (if any).
        /// </summary>
        public Exception Exception
        {
            get
            {
                // This is null when the instance was built with only the error text, or when a
                // null exception was passed in.
                return m_exception;
            }
        }
    }
}
