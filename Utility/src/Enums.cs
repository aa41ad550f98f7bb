namespace Utility
{
    /// <summary>
    /// How CommandLineArguments reads a command line. The programs of the suite (ReportGen passes
    /// Windows, ShowSchema passes Common) take /Name=value switches with comma-separated values, so
    /// both name the SlashEquals form.
    /// </summary>
    public enum CommandLineArgumentsStyle
    {
        SlashEquals,
        Windows = SlashEquals,
        Common = SlashEquals
    }

    /// <summary>
    /// User role, stored as a number in tblAuthorization.eRole (the built-in administrators are
    /// stored with 1; the column defaults to 0).
    /// </summary>
    public enum ENUM_ROLE_EX
    {
        ROLE_NONE,
        ADMIN,
        ROLE_FIELD_HAND,
        ROLE_UNKNOWN
    }

    /// <summary>
    /// Licence tier of the product; tier A is the default.
    /// </summary>
    public enum ENUM_TIER_TYPE
    {
        TT_TIER_A,
        TT_TIER_B,
        TT_TIER_C
    }

    /// <summary>
    /// Elnono language IDs (as stored in tblAuthorization.eLanguage, 0 = English), in the order
    /// TelnovexCulture maps them; LAST means none.
    /// </summary>
    public enum ELANG
    {
        ENGLISH,
        FRENCH,
        GERMAN,
        SPANISH,
        ITALIAN,
        SWEDISH,
        JAPANESE,
        UK,
        CHINESE,
        KOREAN,
        POLISH,
        LATIN_AMERICAN_SPANISH,
        BRAZILIAN_PORTUGUESE,
        RUSSIAN,
        CZECH,
        SLOVAK,
        TURKISH,
        DANISH,
        LAST
    }
}
