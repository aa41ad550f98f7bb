using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

// The C runtime heap of the native half (operator new, malloc, free). The native code keeps
// pointers in 32-bit fields, as the 32-bit process it was built for did, so the blocks come from
// one region reserved below 2 GB; each block carries its size class just before it.
internal unsafe partial class Module1
{
    const uint HeapSize = 64u << 20;
    static byte* s_heap;
    static uint s_heapTop;
    static readonly Dictionary<uint, Stack<IntPtr>> s_freeBlocks = new Dictionary<uint, Stack<IntPtr>>();
    static readonly object s_heapLock = new object();

    [DllImport("libc", SetLastError = true)]
    static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    static byte* ReserveLowRegion()
    {
        const int PROT_READ_WRITE = 3, MAP_PRIVATE_ANONYMOUS = 0x22, MAP_32BIT = 0x40;
        bool x64 = RuntimeInformation.ProcessArchitecture == Architecture.X64;
        // MAP_32BIT exists on x86-64 only; elsewhere ask for low addresses until one is granted.
        for (long hint = 0x10000000; hint < 0x70000000; hint += 0x08000000)
        {
            IntPtr p = mmap(x64 ? IntPtr.Zero : (IntPtr)hint, (UIntPtr)HeapSize, PROT_READ_WRITE,
                MAP_PRIVATE_ANONYMOUS | (x64 ? MAP_32BIT : 0), -1, IntPtr.Zero);
            if (p != (IntPtr)(-1) && (ulong)p.ToInt64() + HeapSize <= 0x80000000UL)
                return (byte*)p;
            if (x64)
                break;
        }
        throw new OutOfMemoryException("no native heap below 2 GB");
    }

    internal static void* @new(uint size)
    {
        uint sizeClass = (size + 15u) & ~15u;
        lock (s_heapLock)
        {
            if (s_heap == null)
                s_heap = ReserveLowRegion();
            byte* block;
            Stack<IntPtr> free;
            if (s_freeBlocks.TryGetValue(sizeClass, out free) && free.Count > 0)
                block = (byte*)free.Pop();
            else
            {
                if (s_heapTop + sizeClass + 16u > HeapSize)
                    return null;
                block = s_heap + s_heapTop + 16;
                s_heapTop += sizeClass + 16u;
            }
            *(uint*)(block - 4) = sizeClass;
            for (uint i = 0; i < sizeClass; i++)
                block[i] = 0;
            return block;
        }
    }

    internal static void* malloc(uint size)
    {
        return @new(size);
    }

    internal static void free(void* pointer)
    {
        if (pointer == null)
            return;
        lock (s_heapLock)
        {
            uint sizeClass = *(uint*)((byte*)pointer - 4);
            Stack<IntPtr> free;
            if (!s_freeBlocks.TryGetValue(sizeClass, out free))
                s_freeBlocks[sizeClass] = free = new Stack<IntPtr>();
            free.Push((IntPtr)pointer);
        }
    }
}
