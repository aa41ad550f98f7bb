using System;
using System.Runtime.InteropServices;

/// <summary>
/// One point of a data-points table: a level and its flow or velocity value.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct DATABANK
{
    public double m_dLevel;
    public double m_dValue;
}

/// <summary>
/// Data-points table as MFlowConversion lays it out: the point count in the first byte, then up
/// to 50 DATABANK points from offset 8 (808 bytes in all).
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 808)]
public struct DATAPOINTSET
{
    public byte m_nPoints;
}

/// <summary>
/// One sample record of the native side, 48 bytes; ZeroDoubleRecord clears it.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
internal unsafe struct doublet_ext
{
    public double m_dValue;
    public double m_dSampleTime;
    public double m_dHealth;
    public int m_pdeHealthState;
    public int m_enDataSource;
    public long m_fievPointer;
    public int m_bOriginal;
}

/// <summary>
/// Memory and numeric helpers that MFlowConversion calls.
/// </summary>
unsafe partial class Module1
{
    internal static void* @new(uint size)
    {
        return (void*)Marshal.AllocHGlobal((int)size);
    }

    /// <summary>
    /// A zeroed block, released with delete.
    /// </summary>
    internal static void* AllocateBuffer(uint size)
    {
        byte* p = (byte*)@new(size);
        for (uint i = 0; i < size; i++)
            p[i] = 0;
        return p;
    }

    internal static double dPow(double x, double y)
    {
        return Math.Pow(x, y);
    }

    /// <summary>
    /// Sorts the points by ascending level and returns how many distinct levels there are, so a
    /// table with a repeated level (which cannot be interpolated) returns less than its count.
    /// </summary>
    internal static byte BubbleSort(DATABANK* points, byte count)
    {
        for (int i = 0; i < count - 1; i++)
            for (int j = 0; j < count - 1 - i; j++)
                if (points[j].m_dLevel > points[j + 1].m_dLevel)
                {
                    DATABANK t = points[j];
                    points[j] = points[j + 1];
                    points[j + 1] = t;
                }

        byte distinct = (byte)(count > 0 ? 1 : 0);
        for (int i = 1; i < count; i++)
            if (points[i].m_dLevel != points[i - 1].m_dLevel)
                distinct++;
        return distinct;
    }

    /// <summary>
    /// Value at dLevel by straight lines between the sorted points; outside the table the first or
    /// last segment is extended.
    /// </summary>
    internal static double dCalculate(double dLevel, DATAPOINTSET* set)
    {
        int count = set->m_nPoints;
        DATABANK* points = (DATABANK*)((byte*)set + 8);
        int i = 1;
        while (i < count - 1 && dLevel > points[i].m_dLevel)
            i++;
        DATABANK a = points[i - 1];
        DATABANK b = points[i];
        return a.m_dValue + (dLevel - a.m_dLevel) * (b.m_dValue - a.m_dValue) / (b.m_dLevel - a.m_dLevel);
    }
}
