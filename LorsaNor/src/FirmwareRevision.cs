using System;

namespace LorsaNor
{
    /// <summary>
    /// Контроллер версии ПО
    /// </summary>
    public class FirmwareRevision : IComparable<FirmwareRevision>, IEquatable<FirmwareRevision>, IComparable
    {
        private byte _major;
        private byte _minor;
        private ushort _micro;

        /// <summary>
        /// конструктор
        /// </summary>
        /// <param name="major">основной ключ</param>
        /// <param name="minor">второстепенный ключ</param>
        /// <param name="micro">микроключ</param>
        public FirmwareRevision(byte major, byte minor, ushort micro)
        {
            _major = major;
            _minor = minor;
            _micro = micro;
        }

        /// <summary>
        /// Мажорный номер
        /// </summary>
        public byte Major
        {
            get
            {
                return _major;
            }
        }

        /// <summary>
        /// Минорный номер
        /// </summary>
        public byte Minor
        {
            get
            {
                return _minor;
            }
        }

        /// <summary>
        /// Микрономер
        /// </summary>
        public ushort Micro
        {
            get
            {
                return _micro;
            }
        }

        /// <summary>
        /// Сравнение с другим объектом
        /// </summary>
        /// <param name="other">другой объект</param>
        /// <returns>
        /// 0 - объекты равны
        /// -1 - этот объект меньше
        /// 1 - этот объект больше
        /// </returns>
        public int CompareTo(FirmwareRevision other)
        {
            // Equal versions return 0 early. other must be non-null, since its fields are read
            // below without a check.
            if (Equals(other))
            {
                return 0;
            }
            // Major decides first, then minor, then micro, so 1.2.300 sorts before 1.3.0.
            if (_major < other._major) return -1;
            if (_major > other._major) return 1;

            if (_minor < other._minor) return -1;
            if (_minor > other._minor) return 1;

            if (_micro < other._micro) return -1;
            if (_micro > other._micro) return 1;

            return 0;
        }

        int IComparable.CompareTo(object other)
        {
            // Null also fails the type test, so it throws here rather than sorting first.
            if (!(other is FirmwareRevision)) throw new InvalidOperationException("CompareTo: Not a FirmwareRevision");
            return CompareTo((FirmwareRevision)other);
        }

        /// <summary>
        /// The left operand must be non-null, because CompareTo is called on it.
        /// </summary>
        public static bool operator <(FirmwareRevision n1, FirmwareRevision n2)
        {
            return n1.CompareTo(n2) < 0;
        }
        public static bool operator >(FirmwareRevision n1, FirmwareRevision n2)
        {
            return n1.CompareTo(n2) > 0;
        }

        /// <summary>
        /// Сравнение с другим экземпляром
        /// </summary>
        /// <param name="other">Другой экземпляр</param>
        /// <returns>true - равны, false - нет</returns>
        public bool Equals(FirmwareRevision other)
        {
            if (ReferenceEquals(other, null)) return false;
            return _major == other._major && _minor == other._minor && _micro == other._micro;
        }

        /// <summary>
        /// Сравнение с другим объектом
        /// </summary>
        /// <param name="other">Другой объект</param>
        /// <returns>true - равны, false - нет</returns>
        public override bool Equals(Object other)
        {
            // The type test is false for null, so a null argument gives false.
            if (!(other is FirmwareRevision)) return false;
            return Equals((FirmwareRevision)other);
        }

        /// <summary>
        /// Получить хэш
        /// </summary>
        /// <returns>Хэш</returns>
        public override int GetHashCode()
        {
            // Equal versions always give equal hashes, as Equals requires.
            return _major.GetHashCode() ^ _minor.GetHashCode() ^ _micro.GetHashCode();
        }

        public static bool operator ==(FirmwareRevision n1, FirmwareRevision n2)
        {
            // Checking n1 first makes null == null true without calling Equals on null.
            if (ReferenceEquals(n1, null)) return ReferenceEquals(n2, null);
            return n1.Equals(n2);
        }

        public static bool operator !=(FirmwareRevision n1, FirmwareRevision n2)
        {
            // Defined through == so the two operators never disagree.
            return (n1 == n2) == false;
        }
    }
}
