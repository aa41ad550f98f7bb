/*
 * Declares one static long, UNKNOWN_VALUE, that has no initializer.
 */
namespace LorsaNor
{
    public class Constants
    {
        public static long UNKNOWN_VALUE;
    }
}
