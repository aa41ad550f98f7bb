using System.IO;
using LorsaNor;

namespace DatabaseConversion7to8
{
    /// <summary>
    /// Passes source closing and destination opening to an inner SQLite processor.
    /// </summary>
    class ZIPDatabaseProcessor : DatabaseProcessorBase
    {
        string zipFilePath_;
        string originalFilePath_;
        SDBDatabaseProcessor sdbDatabaseProcessor;

        public ZIPDatabaseProcessor(string zipFilePath)
        {
            zipFilePath_ = zipFilePath;
        }

        override public void Update()
        {
            UpdateDatabaseCtrl(zipFilePath_);
            UpdateServerCtrl("");
            UpdateTypeCtrl("ZIP");
        }

        override public void CloseSource()
        {
            // Does nothing until an inner processor exists. After that, closing also deletes the
            // file at originalFilePath_.
            if (sdbDatabaseProcessor != null)
            {
                sdbDatabaseProcessor.CloseSource();
                File.Delete(originalFilePath_);
            }
        }

        override public IDatabaseConnection OpenDestination()
        {
            // Requires the inner SQLite processor to be set.
            return sdbDatabaseProcessor.OpenDestination();
        }
    }
}
