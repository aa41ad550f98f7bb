using System.Runtime.InteropServices;

/// <summary>
/// The SHA-1 state the Sha1Functions methods work on by byte offset: the five hash words at 0,
/// the bit count low word at 20 and high word at 24, the 64-byte message block at 28, the block
/// index at 92, and the computed and corrupted flags at 96 and 100.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 104)]
internal unsafe struct SHA1Context
{
    [FieldOffset(0)] public fixed uint Intermediate_Hash[5];
    [FieldOffset(20)] public uint Length_Low;
    [FieldOffset(24)] public uint Length_High;
    [FieldOffset(28)] public fixed byte Message_Block[64];
    [FieldOffset(92)] public int Message_Block_Index;
    [FieldOffset(96)] public int Computed;
    [FieldOffset(100)] public int Corrupted;
}
