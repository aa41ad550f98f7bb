/*
 * Wraps a failure with the file name, which also serves as the exception message.
 */
using System;

namespace CMLib
{
    public class ExportException : Exception
    {
        public string File { get; private set; }

        public ExportException(string file, Exception innerException)
            : base(file, innerException)
        {
            File = file;
        }
    }
}
