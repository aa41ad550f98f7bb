/*
 * Holds a generic quantity's description, its ID and a permanent flag.
 */
using System;
using CMLib;

namespace LorsaNor
{
    public struct CGenericQuanDataEx
    {
        public String m_strDescription;
        public GenericQuantityID m_nGenericQuantityID;
        public bool isPermanent;
    }
}
