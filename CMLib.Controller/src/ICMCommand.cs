/*
 * Declares the single Execute method that every command class implements.
 */
namespace CMLib
{
	public interface ICMCommand
	{
		void Execute();
	}
}
