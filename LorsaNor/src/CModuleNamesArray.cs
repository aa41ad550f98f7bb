/*
 * Pairs an array of module name strings with a separate count field.
 */
using System;
using CMLib;

namespace LorsaNor
{
    public struct CModuleNamesArray
    {
        public int m_nCount;
        public String[] m_strModuleNames;
    }
}
