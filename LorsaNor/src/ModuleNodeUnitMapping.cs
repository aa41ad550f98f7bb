using System;
using System.Collections.Generic;
using System.Collections;
using LorsaNor;

// This file contains the structs which are the backing fields that allow locally shared module/node/unit mappings
//  to work correctly.  They help us keep track of data coming in from different sources (auto-found or module.sys).

namespace LorsaNor
{
    // Module ID struct, which contains all data about a module.
    public struct ModuleDef : IEquatable<ModuleDef>
    {
        // non-UID based string description of the module model
        public string		m_strModuleName;
        public string       m_strModelName;
        public string       m_strModelNumber;
        // The module neuron ID -- used for shipping modules and OpenLon (or custom algorithms)
        public string		m_strNeuronID;
        // Software version of module
        public string		m_strSoftwareVersion;
        // Hardware version of module
        public string		m_strHardwareVersion;
        // Module's ID, given by the neuron chip (when installed) or it's parent processor module
        public ModuleID     m_nModuleID;
        // Network UID of the module
        public UnitID       m_UnitID;
        // Lonworks domain
        public short		m_sDomain;
        // Lonworks subnet
        public short		m_sSubnet;
        // Lonworks node
        public short		m_sNode;
        // Is the module present or not
        public bool			m_bIsPresent;

        // LI File used by processor modules to talk to the IO modules.
        // This field is set only by imported module.sys values, not by auto-found modules.
        public byte[]		liFile;
        // Interface Revision file, used by processor modules for device discovery, etc.
        // This field is set only by imported module.sys values, not by auto-found modules.
        public byte[]		irFile;
        // Firmware package used for pushing the module
        // This field is set only by imported module.sys values, not by auto-found modules.
        public byte[]		fwsFile;
        // modem you would like to use for pushing the device
        public string		m_strModemName;
        // TCP address of the server box (currently not enabled in our UI)
        public string       m_strTCPAddress;
        // TCP port of the server IO server (CM and FC both listen on
        //  port 7500, also currently not enabled in our UI)
        public UInt16       m_TCPPort;
        // Phone number of the site.  NOTE!!!  This field contains a lot of data in it.
        //   If we are using the new field, this is the area code field
        //   Else, it will be an XML object of the form:
        //   "<TelParts><cc>...</cc><ac>...</ac><pre>...</pre><post>...</post></TelParts>"
        //   (Don't ask why I chose an XML storage mechanism, it just happened).
        public string       m_strPhoneNumber;
        // Flag for denoting the combine method used for the phone number, and the reason the field exists
        //   If true, using combine method 1 (which is the old OMNX field)
        //   if false, field not present or combine method 2 (TelParts tagging)
        public bool         m_oldStylePhoneNumberField;
        // The interface that we connect to this module over.  Path should be selected
        //  from list after shared local sites is connected.
        public ENUM_COMM_PORT_TYPE_EX m_eCommPortType;
        // The actual com port number that the device is on.  Only valid when m_eCommPortType
        //  is ECOMMPORTTYPE_VIRTUAL or ECOMMPORTTYPE_SERIAL.  Other types will ignore this.
        //  This value is based to the OpenCom function as a -1 value (so the OpenCom works
        //  properly directly from the field.  It's still a 1-based number, like this:
        //  #define ECOMMPORT_COM1			1
        //  #define ECOMMPORT_COM2			2....
        public int         m_nCommPort;
        // The Baud rate that this site uses.  Required to be a valid baud rate value
        public int            m_nBaudRate;
        // If we have downloaded the clipboard information to the module or not
        public bool         m_bPushed;
        // The checksum of the module to ensure it is correct off the relay chain
        public UInt32		m_uChecksum;

        // constructor just to make construction easier.
        public ModuleDef( ModuleDef d )
        {
            // Plain assignment of a struct would share the three byte arrays between the two
            // values, so this constructor is how to get an independent copy. The strings are
            // shared, which is harmless because .NET strings are immutable.
            m_strModuleName = d.m_strModuleName;
            m_strModelName = d.m_strModelName;
            m_strModelNumber = d.m_strModelNumber;
            m_strNeuronID = d.m_strNeuronID;
            m_strSoftwareVersion = d.m_strSoftwareVersion;
            m_strHardwareVersion = d.m_strHardwareVersion;
            m_nModuleID = d.m_nModuleID;
            m_UnitID = d.m_UnitID;
            m_sDomain = d.m_sDomain;
            m_sSubnet = d.m_sSubnet;
            m_sNode = d.m_sNode;
            m_bIsPresent = d.m_bIsPresent;

            // Each file array gets its own copy, so changing the new module's bytes leaves d
            // unchanged. A null array stays null rather than becoming an empty one.
            liFile = null;
            if( d.liFile != null )
            {
                liFile = new byte[d.liFile.Length];
                d.liFile.CopyTo( liFile, 0 );
            }
            irFile = null;
            if( d.irFile != null )
            {
                irFile = new byte[d.irFile.Length];
                d.irFile.CopyTo( irFile, 0 );
            }
            fwsFile = null;
            if( d.fwsFile != null )
            {
                fwsFile = new byte[d.fwsFile.Length];
                d.fwsFile.CopyTo( fwsFile, 0 );
            }

            // Connection settings are plain values or strings and are copied as they are.
            m_strModemName = d.m_strModemName;
            m_strPhoneNumber = d.m_strPhoneNumber;
            m_oldStylePhoneNumberField = d.m_oldStylePhoneNumberField;
            m_eCommPortType = d.m_eCommPortType;
            m_nCommPort = d.m_nCommPort;
            m_nBaudRate = d.m_nBaudRate;
            m_bPushed = d.m_bPushed;
            m_uChecksum = d.m_uChecksum;
            m_strTCPAddress = d.m_strTCPAddress;
            m_TCPPort = d.m_TCPPort;
        }

        // override for debugging
        public override string ToString()
        {
            // Byte arrays print only their type name, not their contents, and a null field prints
            // as an empty string.
            return m_strModuleName + " " + m_strModelName + " " + m_strModelNumber + " " + m_strNeuronID + " "
                + string.Format("{0} {1} {2} {3}", m_strSoftwareVersion, m_strHardwareVersion, m_nModuleID, m_UnitID)
                + string.Format("{0} {1} {2} {3}", m_sDomain, m_sSubnet, m_sNode, m_bIsPresent)
                + string.Format("{0} {1} {2} {3} {4}", liFile, irFile, fwsFile, m_strModemName, m_strTCPAddress)
                + string.Format("{0} {1} {2} {3}", m_TCPPort, m_strPhoneNumber, m_oldStylePhoneNumberField, m_eCommPortType)
                + string.Format("{0} {1} {2} {3}", m_nCommPort, m_nBaudRate, m_bPushed, m_uChecksum );
        }

        public static bool operator==( ModuleDef obj1, ModuleDef obj2 )
        {
            if(System.Object.ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if( ((object)obj1 == null) || ((object)obj2 == null) )
            {
                return false;
            }

            return obj1.m_strModuleName == obj2.m_strModuleName && obj1.m_strModelName == obj2.m_strModelName && obj1.m_strModelNumber == obj2.m_strModelNumber && obj1.m_strNeuronID == obj2.m_strNeuronID 
                && obj1.m_strSoftwareVersion == obj2.m_strSoftwareVersion && obj1.m_strHardwareVersion == obj2.m_strHardwareVersion && obj1.m_nModuleID == obj2.m_nModuleID 
                && obj1.m_UnitID == obj2.m_UnitID && obj1.m_sDomain == obj2.m_sDomain && obj1.m_sSubnet == obj2.m_sSubnet && obj1.m_sNode == obj2.m_sNode 
                && obj1.m_bIsPresent == obj2.m_bIsPresent && StructuralComparisons.StructuralEqualityComparer.Equals( obj1.liFile, obj2.liFile )
                && StructuralComparisons.StructuralEqualityComparer.Equals( obj1.irFile, obj2.irFile ) && StructuralComparisons.StructuralEqualityComparer.Equals( obj1.fwsFile, obj2.fwsFile )
                && obj1.m_strModemName == obj2.m_strModemName && obj1.m_strTCPAddress == obj2.m_strTCPAddress && obj1.m_TCPPort == obj2.m_TCPPort && obj1.m_strPhoneNumber == obj2.m_strPhoneNumber 
                && obj1.m_oldStylePhoneNumberField == obj2.m_oldStylePhoneNumberField && obj1.m_eCommPortType == obj2.m_eCommPortType && obj1.m_nCommPort == obj2.m_nCommPort 
                && obj1.m_nBaudRate == obj2.m_nBaudRate && obj1.m_bPushed == obj2.m_bPushed && obj1.m_uChecksum == obj2.m_uChecksum;        
        }
	
        /// <summary>
        /// Defined as the negation of ==, so a field added to == is covered here as well.
        /// </summary>
        public static bool operator!=( ModuleDef obj1, ModuleDef obj2 )
        {
            return !(obj1 == obj2);
        }

        #region IEquatable<ModuleDef> Members

        public bool Equals(ModuleDef other)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            // basically a struct.byte[] comparison for this element
            bool bTempArray = StructuralComparisons.StructuralEqualityComparer.Equals( liFile, other.liFile );
            // StructuralEqualityComparer compares arrays element by element. Two null arrays count
            // as equal, but a null against a non-null array does not. The three results are folded
            // into one flag, so any differing file makes the whole comparison false.
            bTempArray &= StructuralComparisons.StructuralEqualityComparer.Equals( irFile, other.irFile );
            bTempArray &= StructuralComparisons.StructuralEqualityComparer.Equals( fwsFile, other.fwsFile );

            return string.Equals( m_strModuleName, other.m_strModuleName ) && string.Equals( m_strModelName, other.m_strModelName ) && string.Equals( m_strModelNumber, other.m_strModelNumber )
                && string.Equals( m_strNeuronID, other.m_strNeuronID ) && string.Equals( m_strSoftwareVersion, other.m_strSoftwareVersion ) && string.Equals( m_strHardwareVersion, other.m_strHardwareVersion )
                && m_nModuleID.Equals( other.m_nModuleID ) && m_UnitID.Equals( other.m_UnitID ) && m_sDomain.Equals( other.m_sDomain ) && m_sSubnet.Equals( other.m_sSubnet )
                && m_sNode.Equals( other.m_sNode ) && m_bIsPresent.Equals( other.m_bIsPresent ) && bTempArray && string.Equals( m_strModemName, other.m_strModemName )
                && string.Equals( m_strTCPAddress, other.m_strTCPAddress ) && m_TCPPort.Equals( other.m_TCPPort ) && string.Equals( m_strPhoneNumber, other.m_strPhoneNumber ) 
                && m_oldStylePhoneNumberField.Equals( other.m_oldStylePhoneNumberField ) && m_eCommPortType.Equals( other.m_eCommPortType )
                && m_nCommPort.Equals( other.m_nCommPort ) && m_nBaudRate.Equals( other.m_nBaudRate ) && m_oldStylePhoneNumberField.Equals( other.m_oldStylePhoneNumberField )
                && m_eCommPortType.Equals( other.m_eCommPortType ) && m_bPushed.Equals( other.m_bPushed ) && m_uChecksum.Equals( other.m_uChecksum );
        }

        #endregion

        /// <summary>
        /// Boxed ModuleDef values reach this overload from object-typed callers. The exact type
        /// check rejects every other type before the unboxing cast.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(obj, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            // The type check above has passed, so this unboxing cast cannot fail. It works on a
            // copy of the value.
            return Equals((ModuleDef)obj);
        }

        /// <summary>
        /// Fields are combined with XOR, so swapped values give the same hash. For example, domain
        /// 1 with subnet 2 hashes the same as domain 2 with subnet 1, because 1 ^ 2 == 2 ^ 1.
        /// </summary>
        public override int GetHashCode()
        {
            return ( m_strModuleName ?? "" ).GetHashCode() ^ ( m_strModelName ?? "" ).GetHashCode() ^ ( m_strModelNumber ?? "" ).GetHashCode() ^ ( m_strNeuronID ?? "" ).GetHashCode()
                ^ ( m_strSoftwareVersion ?? "" ).GetHashCode() ^ ( m_strHardwareVersion ?? "" ).GetHashCode() ^ m_nModuleID.GetHashCode()
                ^ m_UnitID.GetHashCode() ^ m_sDomain.GetHashCode() ^ m_sSubnet.GetHashCode() ^ m_sNode.GetHashCode()
                ^ m_bIsPresent.GetHashCode() ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode( liFile )
                ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode( irFile ) ^ StructuralComparisons.StructuralEqualityComparer.GetHashCode( fwsFile )
                ^ ( m_strModemName ?? "" ).GetHashCode() ^ ( m_strTCPAddress ?? "" ).GetHashCode() ^ m_TCPPort.GetHashCode()
                ^ ( m_strPhoneNumber ?? "" ).GetHashCode() ^ m_oldStylePhoneNumberField.GetHashCode()
                ^ m_eCommPortType.GetHashCode() ^ m_nCommPort.GetHashCode() ^ m_nBaudRate.GetHashCode()
                ^ m_bPushed.GetHashCode() ^ m_uChecksum.GetHashCode();
        }
    };

    // Node ID struct, which represents the allowable node pointing configurations
    //  which can be present in the database.  All allowable ones are enumerated.
    public class NodeDef : IEquatable<NodeDef>
    {
        // Unique ID for the Node.  See CreateNewNodeID function to create a guaranteed unique one
        private NodeID id;
        // Name of the node
        private string nameStr;
        // Sequencing of the node when it's firstly connected
        private short sequence;
        private bool nodeIsPermanent;
        // Which node or processor do we point to for this node
        private INodeIDPointer pointer;
        // Node ID of the Parent node.  NOTE!  This field is NOT stored in the ini or support file, so each time
        // a config is loaded or pushed, we need to reset the field to something valid. 
        private NodeID parentID;

        #region field properties
        public NodeID ID
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        public string Name
        {
            get
            {
                return nameStr;
            }
            set
            {
                nameStr = value;
            }
        }

        public short Sequence
        {
            get
            {
                return sequence;
            }
            set
            {
                sequence = value;
            }
        }

        public bool NodeIsPermanent
        {
            get
            {
                return nodeIsPermanent;
            }
            set
            {
                nodeIsPermanent = value;
            }
        }

        public INodeIDPointer Pointer
        {
            get
            {
                // A pointer that was never set, as after the default constructor, reads as
                // NonPointingNodeIDs.Unknown, so this getter never returns null.
                if( pointer == null )
                    return NonPointingNodeIDs.Unknown;

                return pointer;
            }
            set
            {
                // Assigning null stores Unknown, so after any set through this property the
                // backing field is non-null. Only the constructors can leave it null.
                pointer = value == null ? NonPointingNodeIDs.Unknown : value;
            }
        }

        public NodeID ParentID
        {
            get
            {
                return parentID;
            }
            set
            {
                parentID = value;
            }
        }
        #endregion

        /// <summary>
        /// A fresh node has ID 0 and parent ID 0, an empty name and no pointer. Pointer still reads
        /// back as Unknown.
        /// </summary>
        public NodeDef()
        {
            nodeIsPermanent = false;
            id = new NodeID(0L);
            sequence = 0;
            nameStr = "";
            pointer = null;
            parentID = new NodeID(0L);
        }

        /// <summary>
        /// other must not be null. parentID is copied too, even though it is not persisted, so it
        /// still has to be reset after a load or push.
        /// </summary>
        public NodeDef(NodeDef other)
        {
            id = other.id;
            nameStr = other.nameStr;
            sequence = other.sequence;
            nodeIsPermanent = other.nodeIsPermanent;
            // The pointer object is shared, not copied, so both nodes reference the same
            // INodeIDPointer.
            pointer = other.pointer;
            parentID = other.parentID;
        }

        public override string ToString()
        {
            // This prints the raw pointer field, so an unset pointer prints as an empty string
            // here rather than as Unknown.
            return string.Format("{0} {1} {2} {3} {4} {5}", id, nameStr, sequence, nodeIsPermanent, pointer, parentID);
        }

        public static bool operator==( NodeDef obj1, NodeDef obj2 )
        {
            if(System.Object.ReferenceEquals(obj1, obj2))
            {
                return true;
            }

            if( ((object)obj1 == null) || ((object)obj2 == null) )
            {
                return false;
            }

            return obj1.id == obj2.id && obj1.nameStr == obj2.nameStr && obj1.sequence == obj2.sequence
                && obj1.nodeIsPermanent == obj2.nodeIsPermanent && obj1.pointer == obj2.pointer
                && obj1.parentID == obj2.parentID;
        }
	
        public static bool operator!=( NodeDef obj1, NodeDef obj2 )
        {
            // Defined as the negation of ==, so a field added to == is covered here as well.
            return !(obj1 == obj2);
        }

        #region IEquatable<NodeDef> Members

        public bool Equals(NodeDef other)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, other))
            {
                return true;
            }

            return id.Equals(other.id) && nameStr.Equals(other.nameStr) && sequence.Equals(other.sequence)
                && nodeIsPermanent.Equals(other.nodeIsPermanent) && Object.Equals(pointer, other.pointer)
                && parentID.Equals(other.parentID);
        }

        #endregion

        /// <summary>
        /// Because of the exact GetType check below, a subclass of NodeDef never equals a plain
        /// NodeDef, even with identical fields.
        /// </summary>
        public override bool Equals(Object obj)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(obj, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, obj))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            // The type check above has passed, so this cast cannot throw.
            return Equals((NodeDef)obj);
        }

        public override int GetHashCode()
        {
            return id.GetHashCode() ^ nameStr.GetHashCode() ^ sequence.GetHashCode() ^ nodeIsPermanent.GetHashCode()
                ^ (pointer == null ? 0 : pointer.GetHashCode()) ^ parentID.GetHashCode();
        }
    };
}
