/*
 * Names selectable page sizes; values count from zero, so LETTER is 0.
 */
namespace PDFLib
{
	public enum PDFPageSize
	{
		LETTER,
		PS85x11,
		PS11x17,
		A0,
		A1,
		A2,
		A3,
		A4,
		A5,
		A6
	}
}
