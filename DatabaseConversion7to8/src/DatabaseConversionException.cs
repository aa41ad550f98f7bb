/*
 * Carries a conversion error code together with either the connection string involved or a wrapped
 * exception, so callers can switch on ErrorCode and read the details that apply.
 */
using System;

namespace DatabaseConversion7to8
{
    public class DatabaseConversionException : Exception
    {
        private DatabaseConversionError error_;
        private Exception ex_ = null;
        private string connectionString_ = "";

        public DatabaseConversionException(DatabaseConversionError error, string connectionString)
        {
            error_ = error;
            connectionString_ = connectionString;
        }

        /// <summary>
        /// Wrapping sets ErrorCode to EXCEPTION and leaves ConnectionString empty. The wrapped
        /// exception is exposed only through TheInnerException; the base InnerException and Message
        /// are not set from it.
        /// </summary>
        public DatabaseConversionException(Exception ex)
        {
            error_ = DatabaseConversionError.EXCEPTION;
            ex_ = ex;
        }

        public DatabaseConversionError ErrorCode
        {
            get { return error_; }
        }

        public string ConnectionString
        {
            get { return connectionString_; }
        }

        public Exception TheInnerException
        {
            get { return ex_; }
        }
    }
}
