/*
 * Holds one device's description as public fields: identifying strings and IDs, three-part
 * software and boot-code revision numbers, a last-interrogation time, a byte array, and phone,
 * serial-port and TCP connection settings. Beyond storing these, the struct only copies, renders
 * and compares itself. The copy constructor takes over every field value, and ToString writes the
 * values out as one space-separated line. The == operator and both Equals overloads test the
 * fields for equality, with the object overload handing off to the typed one and != defined as the
 * negation of ==. GetHashCode folds all 23 field hashes into a single value.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using CMLib;
using webuiserialization;
using System.Windows.Forms;
using System.Xml.Serialization;
using DatabaseSchema;
using Newtonsoft.Json;

namespace LorsaNor
{
    /// <summary>
    /// A value type, so assigning or passing it copies every field, while the strings and the byte
    /// array are copied as references.
    /// </summary>
    public struct CMDeviceDef : IEquatable<CMDeviceDef>
    {
        public CMDeviceID _id; 
        public String _moduleName;
        public String _modelNumber;
        public String _modelName;
        public String _serialNumber;
        public UnitID _unitID; 
        /// <summary>
        /// The software revision is split into three parts; the third is a ushort and can reach
        /// 65535, while the first two stop at 255.
        /// </summary>
        public byte _majorSoftwareRev;
        public byte _minorSoftwareRev;
        public ushort _microSoftwareRev;
        /// <summary>
        /// The boot-code revision uses the same three-part layout as the software revision.
        /// </summary>
        public byte _majorBootCodeRev;
        public byte _minorBootCodeRev;
        public ushort _microBootCodeRev;
        public String _hardwareRev;
        public DateTime _lastInterrogationTime;
        /// <summary>
        /// An array reference, so every copy of the struct points at the same bytes.
        /// </summary>
        public byte[] _cloneFile;
        public string _modemName;
        public string _phoneNumber;
        public bool _oldStylePhoneNumberField;
        public ENUM_COMM_PORT_TYPE_EX _commPortType;
        public int _commPort;
        public int _baudRate;
        public string _tcpAddress;
        /// <summary>
        /// Limited by its ushort type to the range 0 through 65535.
        /// </summary>
        public ushort _tcpPort;

        /// <summary>
        /// Copies each field of d one by one. A struct constructor must assign every field before
        /// it returns, so any new field has to be added here too. The byte array is shared rather
        /// than duplicated, so editing its bytes through either copy shows in both.
        /// </summary>
        public CMDeviceDef(CMDeviceDef d) {
            this._id = d._id;
            this._moduleName = d._moduleName;
            this._modelNumber = d._modelNumber;
            this._modelName = d._modelName;
            this._serialNumber = d._serialNumber;
            this._unitID = d._unitID; 
            this._majorSoftwareRev = d._majorSoftwareRev;
            this._minorSoftwareRev = d._minorSoftwareRev;
            this._microSoftwareRev = d._microSoftwareRev;
            this._majorBootCodeRev = d._majorBootCodeRev;
            this._minorBootCodeRev = d._minorBootCodeRev;
            this._microBootCodeRev = d._microBootCodeRev;
            this._hardwareRev = d._hardwareRev;
            this._modemName = d._modemName;
            this._lastInterrogationTime = d._lastInterrogationTime;
            this._cloneFile = d._cloneFile;
            this._phoneNumber = d._phoneNumber;
            this._oldStylePhoneNumberField = d._oldStylePhoneNumberField;
            this._commPortType = d._commPortType;
            this._commPort = d._commPort;
            this._baudRate = d._baudRate;
            this._tcpAddress = d._tcpAddress;
            this._tcpPort = d._tcpPort;
        }
        /// <summary>
        /// Joins six formatted pieces. The byte array goes through its default ToString, which
        /// gives its type name rather than its contents.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3} {4} {5} ",
                _id, _moduleName, _modelNumber, _modelName, _serialNumber, _unitID)
                + string.Format("{0} {1} {2} ",
                _majorSoftwareRev, _minorSoftwareRev, _microSoftwareRev)
                + string.Format("{0} {1} {2} ", 
                _majorBootCodeRev, _minorBootCodeRev, _microBootCodeRev)
                + string.Format("{0} {1} {2} {3} ", 
                _hardwareRev, _modemName, _lastInterrogationTime, _cloneFile)
                + string.Format("{0} {1} {2} {3}", 
                _phoneNumber, _oldStylePhoneNumberField, _commPortType, _commPort)
                + string.Format("{0} {1} {2}", 
                _baudRate, _tcpAddress, _tcpPort);
        }

        public static bool operator ==(CMDeviceDef obj1, CMDeviceDef obj2) {
            if (ReferenceEquals(obj1, obj2))
                return true;

            if (((object)obj1 == null) || ((object)obj2 == null))
                return false;

            // Compares every field with its own == operator, so strings match by content; the &&
            // chain stops at the first mismatch and returns true only when all 23 pairs agree.
            return (obj1._id == obj2._id)
                && (obj1._moduleName == obj2._moduleName)
                && (obj1._modelNumber == obj2._modelNumber)
                && (obj1._modelName == obj2._modelName)
                && (obj1._serialNumber == obj2._serialNumber)
                && (obj1._unitID == obj2._unitID)
                && (obj1._majorSoftwareRev == obj2._majorSoftwareRev)
                && (obj1._minorSoftwareRev == obj2._minorSoftwareRev)
                && (obj1._microSoftwareRev == obj2._microSoftwareRev)
                && (obj1._majorBootCodeRev == obj2._majorBootCodeRev)
                && (obj1._minorBootCodeRev == obj2._minorBootCodeRev)
                && (obj1._microBootCodeRev == obj2._microBootCodeRev)
                && (obj1._hardwareRev == obj2._hardwareRev)
                && (obj1._modemName == obj2._modemName)
                && (obj1._lastInterrogationTime == obj2._lastInterrogationTime)
                && (obj1._cloneFile == obj2._cloneFile)
                && (obj1._phoneNumber == obj2._phoneNumber)
                && (obj1._oldStylePhoneNumberField == obj2._oldStylePhoneNumberField)
                && (obj1._commPortType == obj2._commPortType)
                && (obj1._commPort == obj2._commPort)
                && (obj1._baudRate == obj2._baudRate)
                && (obj1._tcpAddress == obj2._tcpAddress)
                && (obj1._tcpPort == obj2._tcpPort)
                ;
        }

        /// <summary>
        /// C# requires != to be declared together with ==, and defining it as the plain negation
        /// keeps the two from ever disagreeing.
        /// </summary>
        public static bool operator !=(CMDeviceDef obj1, CMDeviceDef obj2) {
            return !(obj1 == obj2);
        }

        public bool Equals(CMDeviceDef other) {
            if (ReferenceEquals(other, null))
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Checks each field with Equals in declaration order and stops at the first mismatch.
            // The byte arrays go through StructuralEqualityComparer, which compares them element
            // by element, so two separate arrays holding the same bytes count as equal here.
            return _id.Equals(other._id)
                && _moduleName.Equals(other._moduleName)
                && _modelNumber.Equals(other._modelNumber)
                && _modelName.Equals(other._modelName)
                && _serialNumber.Equals(other._serialNumber)
                && _unitID.Equals(other._unitID)
                && _majorSoftwareRev.Equals(other._majorSoftwareRev)
                && _minorSoftwareRev.Equals(other._minorSoftwareRev)
                && _microSoftwareRev.Equals(other._microSoftwareRev)
                && _majorBootCodeRev.Equals(other._majorBootCodeRev)
                && _minorBootCodeRev.Equals(other._minorBootCodeRev)
                && _microBootCodeRev.Equals(other._microBootCodeRev)
                && _hardwareRev.Equals(other._hardwareRev)
                && _modemName.Equals(other._modemName)
                && _lastInterrogationTime.Equals(other._lastInterrogationTime)
                && StructuralComparisons.StructuralEqualityComparer.Equals(_cloneFile, other._cloneFile)
                && _phoneNumber.Equals(other._phoneNumber)
                && _oldStylePhoneNumberField.Equals(other._oldStylePhoneNumberField)
                && _commPortType.Equals(other._commPortType)
                && _commPort.Equals(other._commPort)
                && _baudRate.Equals(other._baudRate)
                && _tcpAddress.Equals(other._tcpAddress)
                && _tcpPort.Equals(other._tcpPort)
                ;
        }

        public override bool Equals(object obj) {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The type check has to come before the cast. Unboxing an object of any other type to
            // CMDeviceDef would throw InvalidCastException, so such objects return false instead.
            return obj.GetType() == GetType() && Equals((CMDeviceDef)obj);
        }

        public override int GetHashCode() {
            // Combines every field's hash with XOR, which ignores order. For example,
            // _majorSoftwareRev 1 with _minorSoftwareRev 2 hashes the same as 2 with 1, because 1
            // ^ 2 equals 2 ^ 1. Two same-typed fields holding the same value cancel each other
            // out.
            return _id.GetHashCode()
                ^ _moduleName.GetHashCode()
                ^ _modelNumber.GetHashCode()
                ^ _modelName.GetHashCode()
                ^ _serialNumber.GetHashCode()
                ^ _unitID.GetHashCode()
                ^ _majorSoftwareRev.GetHashCode()
                ^ _minorSoftwareRev.GetHashCode()
                ^ _microSoftwareRev.GetHashCode()
                ^ _majorBootCodeRev.GetHashCode()
                ^ _minorBootCodeRev.GetHashCode()
                ^ _microBootCodeRev.GetHashCode()
                ^ _hardwareRev.GetHashCode()
                ^ _modemName.GetHashCode()
                ^ _lastInterrogationTime.GetHashCode()
                ^ _cloneFile.GetHashCode()
                ^ _phoneNumber.GetHashCode()
                ^ _oldStylePhoneNumberField.GetHashCode()
                ^ _commPortType.GetHashCode()
                ^ _commPort.GetHashCode()
                ^ _baudRate.GetHashCode()
                ^ _tcpAddress.GetHashCode()
                ^ _tcpPort.GetHashCode()
                ;
        }

    }
}
