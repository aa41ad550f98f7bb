/*
 * Declares a void delegate type that takes two site name strings.
 */
namespace CMLib
{
	public delegate void DifferentSiteThanExpected(string telnovexSiteName, string deviceSiteName);
}
