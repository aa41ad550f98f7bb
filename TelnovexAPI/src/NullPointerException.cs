/*
 * Thrown by RefCountedPointer member access when the wrapper holds no counter block.
 */
using System;

class NullPointerException : Exception
{
    public NullPointerException() : base() { }
}
