/*
 * Values are 1, 2 and 5; default 0 names no mode.
 */
namespace LorsaNor
{	
	public enum InsertMode
	{
		APPEND		    = 1,
		OVERWRITE		= 2,
        ALWAYS_INSERT   = 5
	}
}
