/*
 * Defines value types that each wrap one 64-bit integer key, plus factories that turn a type code
 * and a raw key into the matching wrapper, a holder for index metadata, and two codecs for stored
 * address strings. Every wrapper compares, hashes and prints by its long alone, and can be tested
 * against a plain long with ==, != and ordering operators. Five of the wrappers also report a
 * fixed node type, and NodeIDFactory maps that same type code back to the same wrapper, so a
 * pointer can be rebuilt from a stored (type, id) pair. NodePointerCreator and UnitPointerCreator
 * only forward to the static factories, giving callers an instance to hold.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;

namespace LorsaNor
{
    /// <summary>
    /// Wraps one long key as its own type; a default instance (default(DataID) or new DataID())
    /// holds 0 because no constructor runs. Equality and hashing both depend only on value, so
    /// instances behave correctly as dictionary keys and set members.
    /// </summary>
    public struct DataID :
        IDInt, IEquatable<DataID>
    {
        /// <summary>
        /// The only state, and readonly, so an instance never changes after construction and every
        /// copy stays equal to its source.
        /// </summary>
        public readonly long value;

        /// <summary>
        /// Stores any long as given, with no range check, so zero and negative keys are accepted.
        /// </summary>
        public DataID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        /// <summary>
        /// Exposes the key through IDInt so code holding the interface can read it without knowing
        /// the concrete struct.
        /// </summary>
        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<DataID> Members

        /// <summary>
        /// Typed equality; EqualityComparer&lt;DataID&gt;.Default picks this up through IEquatable,
        /// so hashed collections compare keys without boxing.
        /// </summary>
        public bool Equals(DataID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// Returns true only for a boxed DataID with the same key: a null argument makes the
        /// unboxing cast throw NullReferenceException and any other type throws
        /// InvalidCastException, and both are caught to yield false. A boxed long with the same
        /// number therefore compares false here, even though the == overload that takes a long
        /// returns true.
        /// </summary>
        public override bool Equals(object o)
        {
            try
            {
                return this == (DataID)o;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same hash as the raw long, which keeps it consistent with Equals since both read only
        /// value; new DataID(42) hashes like 42L.
        /// </summary>
        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        /// <summary>
        /// Prints just the number, so new DataID(42) gives "42"; strings from different ID kinds
        /// carrying the same key look identical.
        /// </summary>
        public override string ToString()
        {
            return value.ToString();
        }

        #endregion


        /// <summary>
        /// Compares through IDValue, which returns value, so this agrees with both Equals
        /// overloads.
        /// </summary>
        public static bool operator ==(DataID a, DataID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(DataID a, DataID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(DataID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(DataID a, long b)
        {
            return (a.IDValue != b);
        }
        /// <summary>
        /// Ordering exists only against a raw long on the right, as in id &lt; 100; two DataID
        /// values cannot be ordered with &lt;, and 100 &gt; id does not compile because no overload
        /// takes the long first and no conversion from long is declared.
        /// </summary>
        public static bool operator <(DataID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(DataID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(DataID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(DataID a, long b)
        {
            return a.IDValue >= b;
        }
    }


    /// <summary>
    /// Same shape and value-only equality as DataID; being a separate type, a NodeID and a DataID
    /// with the same number cannot be compared with ==, and Equals(object) between them returns
    /// false through the caught cast.
    /// </summary>
    public struct NodeID :
        IDInt, IEquatable<NodeID>
    {
        public readonly long value;

        public NodeID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<NodeID> Members

        public bool Equals(NodeID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (NodeID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Goes through IDValue rather than the field, which gives the same text since IDValue
        /// returns value unchanged.
        /// </summary>
        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(NodeID a, NodeID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(NodeID a, NodeID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(NodeID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(NodeID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(NodeID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(NodeID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(NodeID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(NodeID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    #region INodeIDPointer derived types.
    /// <summary>
    /// The first struct that also implements INodeIDPointer: besides its key it reports a fixed
    /// node type, and NodeIDFactory maps NODE_TYPE_GRAPH back to GraphID, so
    /// CreateNodePointer(g.NodeType, g.IDValue) yields a value equal to g.
    /// </summary>
    public struct GraphID :
        IDInt, INodeIDPointer, IEquatable<GraphID>
    {
        public readonly long value;

        public GraphID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion

        #region INodeIDProperty Members

        /// <summary>
        /// Constant for every instance, including the default one whose key is 0; the type comes
        /// from the struct, never from the stored number.
        /// </summary>
        public ENUM_NODE_TYPE_EX NodeType { get => ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH; }

        #endregion

        #region IEquatable<GraphID> Members

        public bool Equals(GraphID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                // Boxed pointers handed out by NodeIDFactory compare through this override, so a
                // boxed GraphID equals another with the same key but never a boxed FolderID with
                // that key.
                return this == (GraphID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(GraphID a, GraphID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(GraphID a, GraphID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(GraphID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(GraphID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(GraphID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(GraphID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(GraphID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(GraphID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Pointer key for NODE_TYPE_FOLDER; NodeIDFactory builds a FolderID for that type, so the
    /// (NodeType, IDValue) pair round-trips as it does for GraphID.
    /// </summary>
    public struct FolderID :
        IDInt, INodeIDPointer, IEquatable<FolderID>
    {
        public readonly long value;

        public FolderID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<FolderID> Members

        public bool Equals(FolderID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (FolderID)o;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region INodeIDProperty Members

        /// <summary>
        /// Must stay matched to the FolderID case in NodeIDFactory, or a stored (type, id) pair
        /// would rebuild into a different struct.
        /// </summary>
        public ENUM_NODE_TYPE_EX NodeType { get => ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER; }

        #endregion

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(FolderID a, FolderID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(FolderID a, FolderID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(FolderID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(FolderID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(FolderID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(FolderID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(FolderID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(FolderID a, long b)
        {
            return a.IDValue >= b;
        }
    }
    /// <summary>
    /// Serializable, so formatters that honor the attribute write its one value field. The field
    /// and constructor sit at the end here, but the members act exactly like those of the other
    /// keys; NodeType is NODE_TYPE_SCHED_TASK and the factory maps that type back to this struct.
    /// </summary>
    [Serializable]
    public struct ScheduleTaskID :
        IDInt, INodeIDPointer, IEquatable<ScheduleTaskID>
    {
        #region INodeIDProperty Members

        public ENUM_NODE_TYPE_EX NodeType { get => ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK; }

        #endregion

        #region IDInt Members

        /// <summary>
        /// Expression-bodied getter returning the field directly, the same result as the block
        /// getters elsewhere.
        /// </summary>
        public long IDValue { get => this.value; }

        #endregion

        #region IScheduleTaskIDStructure Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (ScheduleTaskID)o;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public bool Equals(ScheduleTaskID other)
        {
            return this.value == other.value;
        }        

        public static bool operator ==(ScheduleTaskID a, ScheduleTaskID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(ScheduleTaskID a, ScheduleTaskID b)
        {
            return (a.IDValue != b.IDValue);
        }

        public static bool operator ==(ScheduleTaskID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(ScheduleTaskID a, long b)
        {
            return (a.IDValue != b);
        }

        public static bool operator <(ScheduleTaskID a, long b)
        {
            return a.IDValue < b;
        }

        public static bool operator <=(ScheduleTaskID a, long b)
        {
            return a.IDValue <= b;
        }

        public static bool operator >(ScheduleTaskID a, long b)
        {
            return a.IDValue > b;
        }

        public static bool operator >=(ScheduleTaskID a, long b)
        {
            return a.IDValue >= b;
        }

        public ScheduleTaskID(long value)
        {
            this.value = value;
        }
        public readonly long value;
    }

    /// <summary>
    /// Serializable like ScheduleTaskID, and its SecurityPermission attribute places a link demand
    /// for serialization-formatter permission on callers. NodeType is NODE_TYPE_SCHED_TIME, which
    /// NodeIDFactory maps back to this struct.
    /// </summary>
    [Serializable]
    [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
    public struct ScheduleTimeID :
        IDInt, INodeIDPointer, IEquatable<ScheduleTimeID>
    {
        #region INodeIDProperty Members

        public ENUM_NODE_TYPE_EX NodeType { get => ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME; }

        #endregion

        #region IDInt Members

        public long IDValue { get => this.value; }

        #endregion

        #region IScheduleTimeIDStructure Members

        public override bool Equals(object o)
        {
            try
            {
                // Same caught-cast pattern as the other keys: null or any type other than a boxed
                // ScheduleTimeID gives false rather than an exception.
                return this == (ScheduleTimeID)o;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public bool Equals(ScheduleTimeID other)
        {
            return this.value == other.value;
        }

        public static bool operator ==(ScheduleTimeID a, ScheduleTimeID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(ScheduleTimeID a, ScheduleTimeID b)
        {
            return (a.IDValue != b.IDValue);
        }

        public static bool operator ==(ScheduleTimeID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(ScheduleTimeID a, long b)
        {
            return (a.IDValue != b);
        }

        public static bool operator <(ScheduleTimeID a, long b)
        {
            return a.IDValue < b;
        }

        public static bool operator <=(ScheduleTimeID a, long b)
        {
            return a.IDValue <= b;
        }

        public static bool operator >(ScheduleTimeID a, long b)
        {
            return a.IDValue > b;
        }

        public static bool operator >=(ScheduleTimeID a, long b)
        {
            return a.IDValue >= b;
        }

        public ScheduleTimeID(long value)
        {
            this.value = value;
        }

        public readonly long value;
    }

    /// <summary>
    /// Pointer key for NODE_TYPE_SITE_INFO, the last type in the group whose NodeType is fixed by
    /// the struct and matched by a case in NodeIDFactory.
    /// </summary>
    public struct SiteInfoID :
        IDInt, INodeIDPointer, IEquatable<SiteInfoID>
    {
        public readonly long value;

        public SiteInfoID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<SiteInfoID> Members

        public bool Equals(SiteInfoID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (SiteInfoID)o;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region INodeIDProperty Members

        /// <summary>
        /// Type reported for every SiteInfoID whatever its key, so the stored number alone never
        /// tells the node kind.
        /// </summary>
        public ENUM_NODE_TYPE_EX NodeType { get => ENUM_NODE_TYPE_EX.NODE_TYPE_SITE_INFO; }

        #endregion

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(SiteInfoID a, SiteInfoID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(SiteInfoID a, SiteInfoID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(SiteInfoID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(SiteInfoID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(SiteInfoID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(SiteInfoID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(SiteInfoID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(SiteInfoID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    #endregion INodeIDPointer derived types.

    /// <summary>
    /// A plain key with no node type; neither factory in this code creates it, so it is only ever
    /// built directly through its constructor.
    /// </summary>
    public struct DataUnitID :
        IDInt, IEquatable<DataUnitID>
    {
        public readonly long value;

        public DataUnitID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<DataUnitID> Members

        public bool Equals(DataUnitID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (DataUnitID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(DataUnitID a, DataUnitID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(DataUnitID a, DataUnitID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(DataUnitID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(DataUnitID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(DataUnitID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(DataUnitID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(DataUnitID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(DataUnitID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Plain key that can also be built from an ENUM_GENQUAN_EX member, so enum-based and
    /// number-based construction lead to the same comparisons.
    /// </summary>
    public struct GenericQuantityID :
        IDInt, IEquatable<GenericQuantityID>
    {
        public readonly long value;

        public GenericQuantityID(long value)
        {
            this.value = value;
        }

        /// <summary>
        /// Convert.ToInt64 takes the numeric value of the enum member, so new GenericQuantityID(e)
        /// equals new GenericQuantityID(that number); a member whose value does not fit in a long
        /// would make Convert throw OverflowException.
        /// </summary>
        public GenericQuantityID(ENUM_GENQUAN_EX value)
        {
            // Convert enum to long
            this.value = Convert.ToInt64(value);
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<GenericQuantityID> Members

        public bool Equals(GenericQuantityID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (GenericQuantityID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(GenericQuantityID a, GenericQuantityID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(GenericQuantityID a, GenericQuantityID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(GenericQuantityID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(GenericQuantityID a, long b)
        {
            return (a.IDValue != b);
        }
        /// <summary>
        /// Enum-built keys compare here by their numeric value, so ordering follows the numbers
        /// assigned in the enum, not the order of the member names.
        /// </summary>
        public static bool operator <(GenericQuantityID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(GenericQuantityID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(GenericQuantityID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(GenericQuantityID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Another plain key with no node type, given the same value-only equality, hashing and long
    /// comparisons as DataID.
    /// </summary>
    public struct ElnonoQuantityID :
        IDInt, IEquatable<ElnonoQuantityID>
    {
        public readonly long value;

        public ElnonoQuantityID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<ElnonoQuantityID> Members

        public bool Equals(ElnonoQuantityID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (ElnonoQuantityID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(ElnonoQuantityID a, ElnonoQuantityID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(ElnonoQuantityID a, ElnonoQuantityID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(ElnonoQuantityID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(ElnonoQuantityID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(ElnonoQuantityID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(ElnonoQuantityID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(ElnonoQuantityID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(ElnonoQuantityID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Plain key with no node type; two ExtendedInfoID values are equal exactly when their longs
    /// are equal.
    /// </summary>
    public struct ExtendedInfoID :
        IDInt, IEquatable<ExtendedInfoID>
    {
        public readonly long value;

        public ExtendedInfoID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<ExtendedInfoID> Members

        public bool Equals(ExtendedInfoID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        /// <summary>
        /// A boxed long never equals an ExtendedInfoID here, even with the same number, since
        /// unboxing to this struct type fails and the catch returns false.
        /// </summary>
        public override bool Equals(object o)
        {
            try
            {
                return this == (ExtendedInfoID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(ExtendedInfoID a, ExtendedInfoID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(ExtendedInfoID a, ExtendedInfoID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(ExtendedInfoID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(ExtendedInfoID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(ExtendedInfoID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(ExtendedInfoID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(ExtendedInfoID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(ExtendedInfoID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Plain key with no node type; like the others it has no implicit conversion, so it must be
    /// built explicitly from a long.
    /// </summary>
    public struct NotificationGroupID :
        IDInt, IEquatable<NotificationGroupID>
    {
        public readonly long value;

        public NotificationGroupID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<NotificationGroupID> Members

        public bool Equals(NotificationGroupID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (NotificationGroupID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        /// <summary>
        /// Decimal text of the key only; a caller that needs to tell kinds apart in text must add
        /// the type itself.
        /// </summary>
        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(NotificationGroupID a, NotificationGroupID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(NotificationGroupID a, NotificationGroupID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(NotificationGroupID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(NotificationGroupID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(NotificationGroupID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(NotificationGroupID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(NotificationGroupID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(NotificationGroupID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Plain key with no node type; default(AlarmID) holds 0 and compares equal to new AlarmID(0).
    /// </summary>
    public struct AlarmID :
        IDInt, IEquatable<AlarmID>
    {
        public readonly long value;

        public AlarmID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<AlarmID> Members

        public bool Equals(AlarmID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (AlarmID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        /// <summary>
        /// Value comparison, so two separately constructed AlarmID values with key 5 are equal.
        /// </summary>
        public static bool operator ==(AlarmID a, AlarmID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(AlarmID a, AlarmID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(AlarmID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(AlarmID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(AlarmID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(AlarmID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(AlarmID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(AlarmID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Plain key with no node type; hashing the key directly keeps equal LogID values in the same
    /// hash bucket.
    /// </summary>
    public struct LogID :
        IDInt, IEquatable<LogID>
    {
        public readonly long value;

        public LogID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<LogID> Members

        public bool Equals(LogID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                return this == (LogID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(LogID a, LogID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(LogID a, LogID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(LogID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(LogID a, long b)
        {
            return (a.IDValue != b);
        }
        /// <summary>
        /// Compares with a raw long on the right only; two LogID values have no ordering operator
        /// between them.
        /// </summary>
        public static bool operator <(LogID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(LogID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(LogID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(LogID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    /// <summary>
    /// Instance wrapper over the static factory so it can be passed wherever an INodePointerCreator
    /// is expected; it holds no state, so one instance can be shared.
    /// </summary>
    public class NodePointerCreator : INodePointerCreator
    {
        #region INodePointerCreator Members

        /// <summary>
        /// Same results and same ArgumentException as NodeIDFactory.CreateNodePointer for the given
        /// type and id.
        /// </summary>
        public INodeIDPointer Create(ENUM_NODE_TYPE_EX nodeType, long id)
        {
            return NodeIDFactory.CreateNodePointer(nodeType, id);
        }

        #endregion
    }

    /// <summary>
    /// Maps a node type code plus a raw key to the concrete pointer struct; the private constructor
    /// leaves only the static method usable.
    /// </summary>
    public class NodeIDFactory
    {
        public static INodeIDPointer CreateNodePointer(
            ENUM_NODE_TYPE_EX nodeType, long id)
        {
            // Every case below either assigns or throws, so the variable is always set before the
            // return.
            INodeIDPointer nodeID = null;
            // NOTE:  Our convention is to return sentinel values for NODE_TYPE_XXX == NODE_SPEC_XXX_ID
            switch (nodeType)
            {
                // Struct results are boxed into the INodeIDPointer, so the caller holds a copy:
                // (NODE_TYPE_GRAPH, 7) returns a boxed GraphID whose IDValue is 7 and whose
                // NodeType is NODE_TYPE_GRAPH.
                case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE:
                    nodeID = new SiteID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_MODULE:
                    nodeID = new ModuleID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_DATASET:
                    nodeID = new DataSetID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_DEVICE:
                    nodeID = new DeviceID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_CMDEVICE:
                    nodeID = new CMDeviceID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_MGD:
                    nodeID = new MGDDeviceID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_GRAPH:
                    nodeID = new GraphID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_FOLDER:
                    nodeID = new FolderID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_SITE_INFO:
                    nodeID = new SiteInfoID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TASK:
                    nodeID = new ScheduleTaskID(id);
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_SCHED_TIME:
                    nodeID = new ScheduleTimeID(id);
                    break;
                // These four types ignore id and return the shared members of NonPointingNodeIDs,
                // so (NODE_TYPE_ROOT, 5) and (NODE_TYPE_ROOT, 0) give the same result.
                case ENUM_NODE_TYPE_EX.NODE_TYPE_UNKNOWN:
                    nodeID = NonPointingNodeIDs.Unknown;
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_ROOT:
                    nodeID = NonPointingNodeIDs.Root;
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_GROUP:
                    nodeID = NonPointingNodeIDs.Group;
                    break;
                case ENUM_NODE_TYPE_EX.NODE_TYPE_ERROR:
                    nodeID = NonPointingNodeIDs.Error;
                    break;
                // Any other enum value, including an integer cast to the enum that names no
                // member, ends here with ArgumentException.
                default:
                    throw new ArgumentException("Invalid Node Type.");
            }
            return nodeID;
        }

        // Force users to call the static method.
        private NodeIDFactory()
        {
        }
    }

    // Added this as a way to create unit pointers from a db row.
    // This should be useful in NDI, and possibly others.
    public class UnitPointerCreator : IUnitPointerCreator
    {
        /// <summary>
        /// Forwards to UnitIDFactory.CreateUnitPointer, so only the four unit types handled there
        /// succeed and any other UNIT_TYPE throws ArgumentException.
        /// </summary>
        public IUnitIDPointer Create(UNIT_TYPE unitType, long id)
        {
            return UnitIDFactory.CreateUnitPointer(unitType, id);
        }
    }
    /// <summary>
    /// static factory for creating concrete IUnitIDPointer objects
    /// from nodes
    /// </summary>
    public class UnitIDFactory
    {
        /// <summary>
        /// Maps each of the four unit types to its ID struct, boxed as IUnitIDPointer. Unlike the
        /// node factory it has no cases that ignore id, and every other UNIT_TYPE throws
        /// ArgumentException.
        /// </summary>
        public static IUnitIDPointer CreateUnitPointer(UNIT_TYPE type, long id)
        {
            IUnitIDPointer unitPointer = null;
            switch (type)
            {
                case UNIT_TYPE.MODULE:
                    unitPointer = new ModuleID(id);
                    break;

                case UNIT_TYPE.MGD:
                    unitPointer = new MGDDeviceID(id);
                    break;

                case UNIT_TYPE.DEVICE:
                    unitPointer = new DeviceID(id);
                    break;

                case UNIT_TYPE.CMDEVICE:
                    unitPointer = new CMDeviceID(id);
                    break;

                default:
                    throw new ArgumentException("Invalid unit type.");
            }
            return unitPointer;
        }

        ///<summary>Static class should not be instantiated.</summary>
        private UnitIDFactory()
        {
        }

    }


    /// <summary>
    /// Plain key with no node type and the same value-only equality, hashing and long comparisons
    /// as DataID.
    /// </summary>
    public struct TimeSyncConfigID : IDInt, IEquatable<TimeSyncConfigID>
    {
        public readonly long value;

        public TimeSyncConfigID(long value)
        {
            this.value = value;
        }

        #region IDInt Members

        public long IDValue
        {
            get { return value; }
        }

        #endregion


        #region IEquatable<TimeSyncConfigID> Members

        public bool Equals(TimeSyncConfigID other)
        {
            return this.value == other.value;
        }

        #endregion

        #region IComparable Members

        public override bool Equals(object o)
        {
            try
            {
                // Null or any type other than a boxed TimeSyncConfigID makes the cast throw, and
                // the catch turns that into false.
                return this == (TimeSyncConfigID)o;
            }
            catch
            {
                return false;
            }
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        #endregion

        public override string ToString()
        {
            return this.IDValue.ToString();
        }

        public static bool operator ==(TimeSyncConfigID a, TimeSyncConfigID b)
        {
            return a.IDValue == b.IDValue;
        }

        public static bool operator !=(TimeSyncConfigID a, TimeSyncConfigID b)
        {
            return (a.IDValue != b.IDValue);
        }
        // If we want to let people compare to values, we can add more operators

        public static bool operator ==(TimeSyncConfigID a, long b)
        {
            return a.IDValue == b;
        }

        public static bool operator !=(TimeSyncConfigID a, long b)
        {
            return (a.IDValue != b);
        }
        public static bool operator <(TimeSyncConfigID a, long b)
        {
            return a.IDValue < b;
        }
        public static bool operator <=(TimeSyncConfigID a, long b)
        {
            return a.IDValue <= b;
        }
        public static bool operator >(TimeSyncConfigID a, long b)
        {
            return a.IDValue > b;
        }
        public static bool operator >=(TimeSyncConfigID a, long b)
        {
            return a.IDValue >= b;
        }
    }

    #region Database layer related structures.

    /// <summary>
    /// A structure representing index info.
    /// </summary>
    public class IndexInfo
    {
        private string table_; // Table that owns this index.
        private string name_; // Index name.
        /// <summary>
        /// Set only by the constructor; only a getter exposes it.
        /// </summary>
        private bool isClustered_;
        /// <summary>
        /// Created with the object so AddField works at once; names keep the order they were added
        /// and duplicates are not filtered.
        /// </summary>
        private List<string> fields_ = new List<string>();

        public string Table
        {
            get { return table_; }
        }
        public string Name // Index name.
        {
            get { return name_; }
        }
        /// <summary>
        /// Returns the live list, not a copy, so a caller adding or removing through it changes
        /// this index's fields.
        /// </summary>
        public List<string> Fields
        {
            get { return fields_; }
        }
        public bool IsClustered
        {
            get { return isClustered_; }
        }

        /// <summary>
        /// Table, name and clustered flag are fixed from here on, since only getters expose them;
        /// the field list starts empty and is filled through AddField.
        /// </summary>
        public IndexInfo(string table, string name, bool isClustered)
        {
            table_ = table;
            name_ = name;
            isClustered_ = isClustered;
        }

        public void AddField(string field)
        {
            fields_.Add(field);
        }
    }
    #endregion

    /// <summary>
    /// Reads and writes a field that holds either a bare legacy phone number or '|'-tagged parts
    /// for a phone number and an address.
    /// </summary>
    public class PhoneNumberFieldParser
    {
        public static string Encode(string phoneNumber, string tcpAddress)
        {
			return string.Format("|P{0}|A{1}", phoneNumber, tcpAddress);
        }

        private static bool ParseComponent(string s, ref int offset, out char componentType, out string component)
        {
            componentType = ' ';
            component = "";
            // A lone trailing '|' fails this check and stops the walk, while "|P" at the end still
            // parses as tag 'P' with empty text.
            if (s.Length < offset + 2) // Need atleast 2 chars to continue.
                return false;

            if (s[offset++] != '|') // sync lost
                return false;

            // Any single character is taken as the tag; Decode alone decides which tags it keeps.
            componentType = s[offset++];
            while (offset < s.Length && s[offset] != '|')
                component += s[offset++];
            return true;
        }
        /// <summary>
        /// Legacy and new style field support. 
        /// </summary>
        public static void Decode(string s, out string phoneNumber, out string tcpAddress, out bool oldStyle)
        {
            // Outputs start empty and oldStyle starts true, so both early returns below report the
            // legacy form.
            phoneNumber = "";
            tcpAddress = "";
            oldStyle = true;
            // Null or empty input yields two empty strings with oldStyle true.
            if (string.IsNullOrEmpty(s))
            {
                return;
            }
            // Legacy fields hold only the phone number: "5550100" gives phoneNumber "5550100", an
            // empty tcpAddress and oldStyle true.
            if (s[0] != '|')
            {
                phoneNumber = s;
                return;
            }
            char componentType;
            string component;
            int offset = 0;
            // Unknown tags are skipped and a repeated tag overwrites the earlier one, so "|P1|P2"
            // leaves phoneNumber "2".
            while (ParseComponent(s, ref offset, out componentType, out component))
            {
                if (componentType == 'P')
                {
                    phoneNumber = component;
                }
                else if (componentType == 'A')
                {
                    tcpAddress = component;
                }
            }
            // Set whenever the input starts with '|', even if the walk stopped early on a part
            // that lost sync.
            oldStyle = false;
        }
    }

    /// <summary>
    /// Splits "address:port" text, handling bracketed addresses and unbracketed IPv6 addresses, and
    /// falls back to a default port when none is given.
    /// </summary>
    public class IPAddressParser
    {
        public static string Encode(string tcpAddress, UInt16 tcpPort)
        {
            if (string.IsNullOrEmpty(tcpAddress))
                return "";

            return string.Format("{0}:{1}", tcpAddress, tcpPort);
        }
        /// <summary>
        /// Tries the bracketed form first, then decides by the number of colons. s must not be
        /// null, since Regex.Match throws ArgumentNullException for null input.
        /// </summary>
        public static bool Decode(string s, out string tcpAddress, out UInt16 tcpPort)
        {
            tcpAddress = "";
            // Port reported whenever the input carries no port of its own.
            tcpPort = 1700;
            // Matches anywhere in s: the text between '[' and the last ']' becomes the address,
            // and an optional ':digits' after it becomes the port. "[::1]:8080" gives "::1" and
            // 8080, while "[::1]" gives "::1" and 1700.
            System.Text.RegularExpressions.Regex bracketRegex = new System.Text.RegularExpressions.Regex(@"\[(.+)\](\:\d+)?");
            System.Text.RegularExpressions.Match bracketMatch = bracketRegex.Match(s);
            if (bracketMatch.Success)
            {
                tcpAddress = bracketMatch.Groups[1].Value;
                if (!string.IsNullOrEmpty(bracketMatch.Groups[2].Value))
                {
                    // Substring(1) drops the colon the group captured along with the digits.
                    string port = bracketMatch.Groups[2].Value.Substring(1);
                    // Convert.ToUInt16 throws OverflowException for digits above 65535, as in
                    // "[::1]:70000", and that exception leaves Decode.
                    tcpPort = Convert.ToUInt16(port);
                }
                return true;
            }
            // Without brackets the colon count picks the form: two or more colons mean an IPv6
            // address with no port split off, one means host:port, and none means a bare host.
            int componentCount = 0;
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == ':')
                    componentCount++;
            }
            // "fe80::1" has three colons, so the whole string becomes the address and the port
            // stays 1700.
            if (componentCount >= 2)
            {
                // Ipv6 address.
                tcpAddress = s;
                return true;
            }
            else if (componentCount == 1)
            {
                // The greedy (.+) takes everything before the single colon, and the port needs at
                // least one digit, so "host:8080" gives "host" and 8080, while "host:" or
                // "host:abc" does not match and falls through to return false.
                System.Text.RegularExpressions.Regex v4Regex = new System.Text.RegularExpressions.Regex(@"(.+)(\:\d+)");
                bracketMatch = v4Regex.Match(s);
                if (bracketMatch.Success)
                {
                    tcpAddress = bracketMatch.Groups[1].Value;
                    if (!string.IsNullOrEmpty(bracketMatch.Groups[2].Value))
                    {
                        string port = bracketMatch.Groups[2].Value.Substring(1);
                        // Port digits are range-checked the same way as in the bracketed case, so
                        // anything above 65535 throws OverflowException.
                        tcpPort = Convert.ToUInt16(port);
                    }
                    return true;
                }
            }
            else if (componentCount == 0)
            {            
                // The empty string also lands here, returning true with an empty address and port
                // 1700.
                tcpAddress = s;
                return true;
            }
            // Reached only when the single colon is not followed by digits.
            return false;
        }
    }
}
