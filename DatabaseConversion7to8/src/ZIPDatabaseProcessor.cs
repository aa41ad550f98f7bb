/*
 * Converts a SQLite database delivered as a ZIP archive by unpacking its one file beside the
 * archive and handing all work to an SDBDatabaseProcessor for that file, whose status messages are
 * forwarded as this processor's own. OpenSource creates the inner processor, so OpenDestination
 * must not be called before it. CloseSource removes the unpacked file after the inner processor
 * has closed and deleted its working copy.
 */
using System.IO;
using LorsaNor;
using Utility;

namespace DatabaseConversion7to8
{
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

        override public IDatabaseConnection OpenSource()
        {
            Update();

            // The archive must hold the one SQLite file, which is unpacked beside it.
            ZipLib zipLib = new ZipLib();
            string[] contents = zipLib.Contents(zipFilePath_);
            if (contents.Length > 1)
                throw new DatabaseConversionException(DatabaseConversionError.MULT_FILES_IN_ZIP_FILE, zipFilePath_);

            // For example, the entry site.sdb in D:\in\site.zip gives D:\in\site.sdb; with no
            // entries the path is empty and the check below throws before Unzip is called.
            originalFilePath_ = contents.Length == 1 ? Path.Combine(Path.GetDirectoryName(zipFilePath_), contents[0]) : "";
            if (contents.Length == 0 || !zipLib.Unzip(zipFilePath_) || !File.Exists(originalFilePath_))
                throw new DatabaseConversionException(DatabaseConversionError.UNZIP_FAILED, zipFilePath_);

            sdbDatabaseProcessor = new SDBDatabaseProcessor(originalFilePath_);
            sdbDatabaseProcessor.UpdateStatusEvent += (o, args) => UpdateStatusCtrl(args.Message);
            return sdbDatabaseProcessor.OpenSource();
        }

        override public void CloseSource()
        {
            if (sdbDatabaseProcessor != null)
            {
                sdbDatabaseProcessor.CloseSource();
                File.Delete(originalFilePath_);
            }
        }

        override public IDatabaseConnection OpenDestination()
        {
            // Throws NullReferenceException if OpenSource has not yet created the inner processor.
            return sdbDatabaseProcessor.OpenDestination();
        }

        override public void CloseDestination()
        {
            if (sdbDatabaseProcessor != null)
                sdbDatabaseProcessor.CloseDestination();
        }
    }
}
