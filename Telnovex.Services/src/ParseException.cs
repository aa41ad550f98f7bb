using System;

namespace Telnovex.Services
{
	/// <summary>
	/// Thrown when a serialized task line cannot be parsed.
	/// </summary>
	public class ParseException : Exception
	{
		/// <summary>
		/// Carries no message; the type alone tells callers the line was rejected.
		/// </summary>
		public ParseException()
		{
		}
	}
}
