using System;

namespace Utility
{
    /// <summary>
    /// Thrown when the CrypKey licensing library cannot answer a licence request.
    /// </summary>
    public class CrypKeyExceptionNET : Exception
    {
        public CrypKeyExceptionNET(string message) : base(message)
        {
        }
    }
}
