/*
 * Kinds of extended data info, numbered 0 to 3, NONE as default.
 */
namespace LorsaNor
{
    public enum ExtendedDataInfoType
    {
        NONE = 0,
        MGD = 1,
        EVENT = 2,
        HVAC_STATE_INFO = 3
    }
}
