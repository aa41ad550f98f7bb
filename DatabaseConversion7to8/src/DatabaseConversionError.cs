namespace DatabaseConversion7to8
{
    /// <summary>
    /// error codes for processing logic.
    /// </summary>
    public enum DatabaseConversionError
    {
        EXCEPTION,
        /// <summary>
        /// Reported when a zip archive holds more than one file.
        /// </summary>
        MULT_FILES_IN_ZIP_FILE,
        UNZIP_FAILED
    }
}
