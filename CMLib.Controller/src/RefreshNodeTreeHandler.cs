/*
 * Declares a parameterless void delegate type used for node tree refresh callbacks.
 */
namespace CMLib
{
	public delegate void RefreshNodeTreeHandler();
}
