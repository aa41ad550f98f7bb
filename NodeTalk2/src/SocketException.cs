/*
 * Exception whose message is given directly or built with string.Format.
 */
using System;

[Serializable]
public class SocketException : Exception
{
public SocketException(string format, params object[] args)
: base(string.Format(format, args))
{ }

public SocketException(string s)
: base(s)
{ }
}
