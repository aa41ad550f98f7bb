namespace Utility
{
    /// <summary>
    /// Provides a set of globally accessible static members to properties that generally exist over the lifetime of the
    /// application. At the moment this is primarly used for Telnovex but could be used for centriq as well.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// User role for the lifetime of the application.
        /// </summary>
        static ENUM_ROLE_EX m_userRole;

        /// <summary>
        /// Gets/sets the globally accessible member UserRole.
        /// </summary>
        public static ENUM_ROLE_EX UserRole
        {
            // These statics have no locking; they are meant to be written once and then read.
            get { return m_userRole; }
            set { m_userRole = value; }
        }

        /// <summary>
        /// CryptKeyLevel for the lifetime of the application, maybe be required to display a windows title or some
        /// indication of the tier level to the user, this capability does not exist universally. Check to see that
        /// it is set before accessing.
        /// </summary>
        static ENUM_TIER_TYPE m_cryptKeyLevel;

        /// <summary>
        /// Gets/sets the globally accessible member CryptKeyLevel.
        /// </summary>
        public static ENUM_TIER_TYPE CryptKeyLevel
        {
            // The default is the enum's zero value until it is assigned, and GetName in
            // TelnovexHelpFile relies on this value.
            get { return m_cryptKeyLevel; }
            set { m_cryptKeyLevel = value; }
        }

        /// <summary>
        /// UserName for the lifetime of the application.
        /// </summary>
        static string m_userName;

        /// <summary>
        /// Gets/sets the globally accessible member UserName.
        /// </summary>
        public static string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }
    }
}
