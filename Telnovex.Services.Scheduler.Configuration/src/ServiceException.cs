using System;

namespace Telnovex.Services
{
    /// <summary>
    /// Exception that is thrown for Services related errors.
    /// </summary>
    public class ServiceException : Exception
    {
        public ServiceException() : base(){}

        public ServiceException(string message) : base(message){}

        public ServiceException(string message, Exception innerException) : base(message, innerException){}

        public override string ToString()
        {
            // Appends the inner exception after a header line. With no inner exception the header
            // still appears, because concatenating null adds nothing.
            return base.ToString() + "\nInnerException: \n" + InnerException;
        }
    }

    /// <summary>
    /// Exception that is thrown for Services related errors were the source is an unknown event.
    /// </summary>
    public class UnexpectedErrorException : ServiceException
    {
        /// <summary>
        /// Derives from ServiceException, so handlers that catch ServiceException also catch this.
        /// </summary>
        public UnexpectedErrorException() : base(){}

        public UnexpectedErrorException(string message) : base(message){}

        public UnexpectedErrorException(string message, Exception innerException) : base(message, innerException) {}

        public override string ToString()
        {
            return base.ToString() + "\nInnerException: \n" + InnerException;
        }
    }
}
