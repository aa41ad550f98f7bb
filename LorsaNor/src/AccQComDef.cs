/*
 * Holds a long id together with a UnitID, both publicly settable.
 */
namespace LorsaNor
{
    public struct AccQComDef
    {
        public long id;
        public UnitID unitID;
    }
}
