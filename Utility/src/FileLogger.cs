using BitFactory.Logging;

namespace Utility
{
    /// <summary>
    /// Provides a file logging implementation class.
    /// </summary>
    public class FileLogger : RollingFileLogger
    {
        /// <summary>
        /// Constructs a FileLogger object
        /// </summary>
        /// <param name="fileName">Log file base name. "_{0}.log" will be appended to
        /// this base name.</param>
        /// <param name="sizeInBytes">Maximum log file size in bytes.</param>
        public FileLogger(string fileName, long sizeInBytes)
            : base(new RollOverSizeStrategy(CreateFullLogFileName(fileName), sizeInBytes))
        {
        }

        /// <summary>
        /// Deletes the oldest log file of a collection.
        /// </summary>
        /// <param name="fileName">Log file base name. "_{0}.log" will be appended to
        /// this base name.</param>
        public static void DeleteOldLogFiles(string fileName)
        {
            Utility.Logger.DeleteOldFiles(CreateFullLogFileName(fileName));
        }

        /// <summary>
        /// Creates the full (path included) file name from the base file name.
        /// </summary>
        /// <param name="fileName">Log file base name. "_{0}.log" will be appended to
        /// this base name.</param>
        /// <returns>Full log file name as a string.</returns>
        private static string CreateFullLogFileName(string fileName)
        {
            // For the base name "X", this gives "<temp>\X_{0}.log", where {0} is the roll-over
            // index filled in by the logger.
            return Logger.tempPath() + "\\" + fileName + "_{0}.log";
        }
    }
}
