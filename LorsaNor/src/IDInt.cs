/*
 * Int64 identifier; object's inherited ToString already satisfies the declared ToString.
 */
using System;

namespace LorsaNor
{
    public interface IDInt
    {
        System.Int64 IDValue { get; }
        string ToString();
    }
}
