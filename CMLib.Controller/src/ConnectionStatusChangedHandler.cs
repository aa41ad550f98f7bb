/*
 * Declares a parameterless void delegate type used for status change callbacks.
 */
namespace CMLib
{
	public delegate void ConnectionStatusChangedHandler();
}
