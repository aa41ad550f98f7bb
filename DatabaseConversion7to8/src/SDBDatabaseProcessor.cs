/*
 * Converts a SQLite database file by reading from a plain copy of it and writing to a new version
 * 8 file beside it. OpenSource calls Update to derive both paths, copies the original to the
 * working copy path and opens it, and OpenDestination and CloseSource use those paths, so
 * OpenSource must run first. CloseSource deletes the working copy once its connection is disposed,
 * and the original is only copied.
 */
using System.IO;
using LorsaNor;

namespace DatabaseConversion7to8
{
    class SDBDatabaseProcessor : DatabaseProcessorBase
    {
        string originalFilePath_;
        /// <summary>
        /// Both paths stay empty until Update runs, so NewFilePath is empty before OpenSource.
        /// </summary>
        string tempFilePath_ = "";
        string newFilePath_ = "";

        public string NewFilePath
        {
            get
            {
                return newFilePath_;
            }
        }

        public SDBDatabaseProcessor( string originalFilePath )
        {
            originalFilePath_ = originalFilePath;
        }

        override public void Update()
        {
            // For example, D:\data\site.sdb gives the working copy D:\data\site_TEMP.sdb, and an
            // existing copy there is overwritten by OpenSource.
            tempFilePath_ =
                Path.Combine(Path.GetDirectoryName(originalFilePath_), Path.GetFileNameWithoutExtension(originalFilePath_) + "_TEMP.sdb");
            // The converted database is written beside the original, e.g. D:\data\site_8.sdb.
            newFilePath_ =
                Path.Combine(Path.GetDirectoryName(originalFilePath_), Path.GetFileNameWithoutExtension(originalFilePath_) + "_8.sdb");
            UpdateDatabaseCtrl(tempFilePath_);
            UpdateServerCtrl("");
            UpdateTypeCtrl("SQLite");
        }

        override public IDatabaseConnection OpenSource()
        {
            Update();

            UpdateStatusCtrl(Properties.Resources.IDS_CREATE_SOURCE_WORKING_COPY);

            //create working copy
            File.Copy(originalFilePath_, tempFilePath_, true);

            //open temp database
            string connString = "Data Source=" + tempFilePath_;
            source_ = CreateConnection(connString, DatabaseType.SQLite);
            source_.Open();

            // Unlike the Access processor, no indices are dropped first and no size check is made.
            CreateSourceIndices(source_, null);

            UpdateStatusCtrl(Properties.Resources.IDS_WORKING_COPY_CREATED);

            return source_;
        }

        override public IDatabaseConnection OpenDestination()
        {
            // A version 8 database with its lookup tables is created first; one left by an
            // earlier run is replaced.
            DatabaseManagement databaseManagement = new DatabaseManagement();
            databaseManagement.DropSQLiteDatabase(newFilePath_);
            databaseManagement.CreateSQLiteDatabase(newFilePath_, Populate.FULL);

            return OpenNewDestination("Data Source=" + newFilePath_, DatabaseType.SQLite);
        }

        override public void CloseSource()
        {
            UpdateStatusCtrl(Properties.Resources.IDS_CLOSING_DATABASE);
            if (source_ != null)
            {
                source_.Dispose();
                source_ = null;
                // The file is deleted only when a connection was open, so a second call does
                // nothing.
                File.Delete(tempFilePath_);
            }
        }

        override public void CloseDestination()
        {
            if (destination_ != null)
            {
                destination_.Dispose();
                destination_ = null;
            }
        }
    }
}
