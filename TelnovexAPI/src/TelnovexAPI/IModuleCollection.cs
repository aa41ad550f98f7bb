/*
 * Defines a collection that can also be read through an indexer keyed by an ID type. It also
 * defines a module collection built on it that adds a membership test for a boxed module ID.
 */
namespace TelnovexAPI
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using LorsaNor;

    using ModuleDef = LorsaNor.ModuleDef;

    public interface IIndexedCollection<T, I> : ICollection<T>
    {
        T this[I index] { get; }
    }

    /// <summary>
    /// Naming the indexer Item makes it the default member for languages that honour DefaultMember.
    /// </summary>
    [DefaultMember("Item")]
    public interface IModuleCollection : IIndexedCollection<Module, ModuleID>
    {
        /// <summary>
        /// The boolean result is marshaled as a single byte.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        bool HasModuleID(ValueType moduleID);
    }
}
