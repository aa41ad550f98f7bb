/*
 * Defines a pair of integer coordinates with sequential layout for COM interop.
 */
using System.Runtime.InteropServices;

namespace CMLib
{
    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
	{
		public int x;
		public int y;
	}
}
