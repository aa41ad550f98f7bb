/*
 * Names the fourteen standard PDF base fonts; values count from zero in declared order.
 */
namespace PDFLib
{
	public enum PDFFont
	{
		COURIER,
		COURIER_BOLD,
		COURIER_BOLD_OBLIQUE,
		COURIER_OBLIQUE,
		HELVETICA,
		HELVETICA_BOLD,
		HELVETICA_BOLD_OBLIQUE,
		HELVETICA_OBLIQUE,
		SYMBOL,
		TIMES_ROMAN,
		TIMES_BOLD,
		TIMES_BOLD_ITALIC,
		TIMES_ITALIC,
		ZAPF_DINGBATS
	}
}
