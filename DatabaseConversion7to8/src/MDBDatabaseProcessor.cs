/*
 * Converts an Access database by reading from a compacted working copy of it and writing to a new
 * version 8 file beside it. OpenSource first calls Update, which derives the working copy and
 * destination paths, and the other methods rely on those paths, so OpenSource must run first. When
 * the compacted copy is larger than the size limit, three indices on the Data table are dropped
 * before CreateSourceIndices runs. CloseSource deletes the working copy, and CloseDestination
 * compacts the finished destination file, while the original is only ever copied.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Telnovex.FLUtilCS;
using LorsaNor;

namespace DatabaseConversion7to8
{
    class MDBDatabaseProcessor : DatabaseProcessorBase
    {
        string originalFilePath_;
        string newFilePath_;
        string tempFilePath_ = "";

        /// <summary>
        /// Size limit in bytes, compared with the working copy after it has been compacted, so a
        /// file that shrinks below it keeps its indices.
        /// </summary>
        const long BIG_ACCESS_DB_SIZE = 250000000;

        public string OriginalDirectory
        {
            get
            {
                return Path.GetDirectoryName(originalFilePath_);
            }
        }

        public MDBDatabaseProcessor( string originalFilePath )
        {
            originalFilePath_ = originalFilePath;
        }

        override public void Update()
        {
            // Both paths depend only on the original path, e.g. C:\db\plant.mdb gives the working
            // copy C:\db\plant_TEMP.mdb, and they are recomputed on every call.
            tempFilePath_ =
                Path.GetDirectoryName(originalFilePath_) + "\\" + Path.GetFileNameWithoutExtension(originalFilePath_) + "_TEMP.mdb";
            // The converted database is written beside the original, e.g. C:\db\plant_8.mdb.
            newFilePath_ = Path.Combine(OriginalDirectory, Path.GetFileNameWithoutExtension(originalFilePath_) + "_8.mdb");
            // The database field shows the working copy, not the original file.
            UpdateDatabaseCtrl(tempFilePath_);
            UpdateServerCtrl("");
            UpdateTypeCtrl("Access");
        }

        override public IDatabaseConnection OpenSource()
        {
            Update();

            UpdateStatusCtrl(Properties.Resources.IDS_CREATE_SOURCE_WORKING_COPY);

            //create working copy
            File.Copy(originalFilePath_, tempFilePath_, true);

            //compact temporary database file
            FileDatabaseManager fileDbManager = new FileDatabaseManager();
            fileDbManager.CompactAccessDatabase(tempFilePath_);

            //open temp database
            string connString = "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + tempFilePath_;
            source_ = CreateConnection(connString, DatabaseType.Access);
            source_.Open();

            //if working copy database (and indices) too large (> 250 MB), get rid of indices
            FileInfo dbFileInfo = new FileInfo(tempFilePath_);
            if (dbFileInfo.Length > BIG_ACCESS_DB_SIZE)
            {
                List<string> indexStmts = new List<string>();
                indexStmts.Add("DROP INDEX idx_Data_ATime ON Data");
                indexStmts.Add("DROP INDEX idx_Data_UnitID_DataType ON Data");
                indexStmts.Add("DROP INDEX idx_Data_UnitID_DataType_ATime ON Data");
                ExecuteStatements(source_, null, indexStmts);
            }

            // Runs whether or not the three indices were dropped above.
            CreateSourceIndices(source_, null);

            UpdateStatusCtrl(Properties.Resources.IDS_WORKING_COPY_CREATED);

            return source_;
        }

        override public IDatabaseConnection OpenDestination()
        {
            // A version 8 database with its lookup tables is created first; one left by an
            // earlier run is replaced.
            DatabaseManagement databaseManagement = new DatabaseManagement();
            databaseManagement.DropAccessDatabase(newFilePath_);
            databaseManagement.CreateAccessDatabase(newFilePath_, Populate.FULL);

            string connString = "Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + newFilePath_;
            return OpenNewDestination(connString, DatabaseType.Access);
        }

        override public void CloseSource()
        {
            UpdateStatusCtrl(Properties.Resources.IDS_CLOSING_DATABASE);
            if (source_ != null)
            {
                source_.Dispose();
                source_ = null;
                // The working copy is deleted only after its connection is disposed, and only when
                // a connection was open, so a second call does nothing.
                File.Delete(tempFilePath_);
            }
        }

        override public void CloseDestination()
        {
            if (destination_ != null)
            {
                destination_.Dispose();
                destination_ = null;

                // Compact database after destination closed
                FileDatabaseManager fileDbManager = new FileDatabaseManager();
                // Compaction runs after the connection is disposed and cleared, so this processor
                // holds no connection to the file while it is compacted.
                fileDbManager.CompactAccessDatabase(newFilePath_);
            }
        }
    }
}
