/*
 * Declares a parameterless delegate that returns nothing, for retrieving options.
 */
namespace BradeTra
{
	public delegate void RetrieveOptionsHandler();
}
