/*
 * Creates, lists, extracts and updates zip archives with SharpZipLib streams. The writers store
 * each file under its bare file name, stamped with the current time and compressed at the shared
 * level. They read each file once for its size and again for its data. The readers walk entries in
 * order with GetNextEntry and copy the current entry's bytes from the input stream. Add rebuilds
 * the archive into a temporary file beside it and then swaps that file in.
 */
using System;
using System.IO;
using System.Collections.Generic;

using ICSharpCode.SharpZipLib.Zip;

namespace Utility
{
    public class ZipLib
    {
        #region Member Variables

        // information that is used by class members

        // compression level used when writing
        private static int m_CompressionLevel = 5;

        #endregion

        /// <summary>
        /// Returns the entry names in archive order; a missing archive or one with no entries
        /// yields an empty array.
        /// </summary>
        public string[] Contents(string ZipFile)
        {
            if (File.Exists(ZipFile))
            {
                List<string> contents = new List<string>();

                using (ZipInputStream s = new ZipInputStream(File.OpenRead(ZipFile)))
                {

                    ZipEntry entry;
                    while ((entry = s.GetNextEntry()) != null)
                    {
                        contents.Add(entry.Name);
                    }
                }

                if (contents.Count > 0)
                {
                    string[] rc = new string[contents.Count];

                    for (int i = 0; i < contents.Count; i++)
                        rc[i] = contents[i];

                    return rc;
                }
            }

            return new string[] {};
        }

        /// <summary>
        /// Returns false for an empty FileArray without touching ZipFile. Otherwise it replaces any
        /// existing archive with the first ArraySize paths, each stored under its file name only.
        /// </summary>
        public bool ZipFiles(string ZipFile, int ArraySize, string[] FileArray)
        {
            if (FileArray.Length == 0)
                return false;

            if (File.Exists(ZipFile))
            {
                File.Delete(ZipFile);
            }
            using (ZipOutputStream s = new ZipOutputStream(File.Create(ZipFile)))
            {

                s.SetLevel(m_CompressionLevel);

                byte[] buffer = new byte[4096];

                for (int i = 0; i < ArraySize; i++)
                {
                    ZipEntry entry = new ZipEntry(Path.GetFileName(FileArray[i]));
                    entry.DateTime = DateTime.Now;
                    using (FileStream fs = File.OpenRead(FileArray[i]))
                    {
                        // The size comes from a first open of the file so the entry carries it
                        // before PutNextEntry; the data is read through a second open.
                        entry.Size = fs.Length;
                    }
                    s.PutNextEntry(entry);

                    using (FileStream fs = File.OpenRead(FileArray[i]))
                    {
                        int size = 0;
                        // Copies in 4096-byte chunks; the final pass writes the zero-length read,
                        // which adds nothing.
                        do
                        {
                            size = fs.Read(buffer, 0, buffer.Length);
                            s.Write(buffer, 0, size);
                        }
                        while (size > 0);
                    }
                }

                // Finish writes the central directory that makes the archive readable.
                s.Finish();
                s.Close();
            }

            return true;
        }

        /// <summary>
        /// Works like ZipFiles for a single file: any existing archive is replaced, and the method
        /// returns true unless an exception propagates.
        /// </summary>
        public bool Zip(string ZipFile, String FileName)
        {
            if (File.Exists(ZipFile))
            {
                File.Delete(ZipFile);
            }
            using (ZipOutputStream s = new ZipOutputStream(File.Create(ZipFile)))
            {

                s.SetLevel(m_CompressionLevel);

                byte[] buffer = new byte[4096];


                ZipEntry entry = new ZipEntry(Path.GetFileName(FileName));
                entry.DateTime = DateTime.Now;
                using (FileStream fs = File.OpenRead(FileName))
                {
                    entry.Size = fs.Length;
                }
                s.PutNextEntry(entry);

                using (FileStream fs = File.OpenRead(FileName))
                {
                    int size = 0;
                    do
                    {
                        size = fs.Read(buffer, 0, buffer.Length);
                        s.Write(buffer, 0, size);
                    }
                    while (size > 0);
                }



                s.Finish();
                s.Close();
            }

            return true;
        }

        /// <summary>
        /// Extracts only the entries whose name equals the file-name part of a non-empty path among
        /// the first ArraySize items of FileArray. Each match is written to that full path,
        /// replacing an existing file; all other entries are skipped.
        /// </summary>
        public bool UnzipFiles(string ZipFile, int ArraySize, string[] FileArray)
        {
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(ZipFile)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    for (int i = 0; i < ArraySize; i++)
                    {
                        if (Path.GetFileName(FileArray[i]).Equals(theEntry.Name) && FileArray[i] != string.Empty)
                        {
                            if (File.Exists(FileArray[i]))
                            {
                                File.Delete(FileArray[i]);
                            }
                            using (FileStream streamWriter = File.Create(FileArray[i]))
                            {
                                int size = 2048;
                                byte[] data = new byte[2048];

                                while (true)
                                {
                                    // Read on the input stream returns bytes of the current entry
                                    // only and returns 0 at that entry's end.
                                    size = s.Read(data, 0, data.Length);
                                    if (size > 0)
                                    {
                                        streamWriter.Write(data, 0, size);
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Extracts every entry into the folder that holds the archive and recreates the stored
        /// subfolders.
        /// </summary>
        public bool Unzip(string ZipFile)
        {
            string outputDir = Path.GetDirectoryName(Path.GetFullPath(ZipFile)) + "\\";
            // basePath ends with a separator, so a sibling folder whose name merely starts with
            // the same text fails the StartsWith test below.
            string basePath = Path.GetFullPath(outputDir);

            using (ZipInputStream s = new ZipInputStream(File.OpenRead(ZipFile)))
            {
                ZipEntry theEntry;
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (theEntry.Name != string.Empty)
                    {
                        string targetPath = Path.GetFullPath(outputDir + theEntry.Name);
                        // Entries that resolve outside basePath, such as a name beginning with
                        // ..\, are skipped without error.
                        if (!targetPath.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }

                        if (theEntry.IsDirectory)
                        {
                            Directory.CreateDirectory(targetPath);
                            continue;
                        }
                        // Creates parent folders for files whose directory entries are absent from
                        // the archive.
                        Directory.CreateDirectory(Path.GetDirectoryName(targetPath));

                        if (File.Exists(targetPath))
                        {
                            File.Delete(targetPath);
                        }
                        using (FileStream streamWriter = File.Create(targetPath))
                        {

                            int size = 2048;
                            byte[] data = new byte[2048];

                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            
            return true;
        }

        /// <summary>
        /// Returns false when either file is missing. Otherwise it writes FileName first into
        /// ZipFile~, then copies every other non-empty-named entry of the old archive, so an entry
        /// with the same name is replaced. Finally it deletes ZipFile and renames the temporary
        /// file to that name.
        /// </summary>
        public bool Add(string ZipFile, String FileName)
        {
            if (!File.Exists(ZipFile))
                return false;

            if (!File.Exists(FileName))
                return false;

            // Create new temporary file.
            if (File.Exists(ZipFile + "~"))
            {
                // Clears a leftover temporary archive before creating it again.
                File.Delete(ZipFile + "~");
            }
            using (ZipOutputStream s = new ZipOutputStream(File.Create(ZipFile + "~")))
            {
                s.SetLevel(m_CompressionLevel);

                byte[] buffer = new byte[4096];


                ZipEntry entry = new ZipEntry(Path.GetFileName(FileName));
                entry.DateTime = DateTime.Now;
                int size;
                using (FileStream fs = File.OpenRead(FileName))
                {
                    entry.Size = fs.Length;
                }
                s.PutNextEntry(entry);

                using (FileStream fs = File.OpenRead(FileName))
                {
                    size = 0;
                    do
                    {
                        size = fs.Read(buffer, 0, buffer.Length);
                        s.Write(buffer, 0, size);
                    }
                    while (size > 0);
                }


                using (ZipInputStream z = new ZipInputStream(File.OpenRead(ZipFile)))
                {
                    ZipEntry theEntry;
                    while ((theEntry = z.GetNextEntry()) != null)
                    {
                        if (theEntry.Name != string.Empty)
                        {
                            if (!theEntry.Name.Equals(Path.GetFileName(FileName)))
                            {
                                // The compressed size carried over from the old archive is cleared
                                // because the data is recompressed at this stream's level.
                                theEntry.CompressedSize = -1;
                                s.PutNextEntry(theEntry);

                                size = 0;
                                do
                                {
                                    size = z.Read(buffer, 0, buffer.Length);
                                    s.Write(buffer, 0, size);
                                }
                                while (size > 0);
                            }
                        }
                    }
                }
                s.Finish();
                s.Close();
            }

            // Kill old file and rename temp file as the original.
            File.Delete(ZipFile);
            // The original archive is replaced only after the new one has been fully written and
            // closed. An exception before this point leaves ZipFile untouched but may leave
            // ZipFile~ behind.
            File.Move(ZipFile + "~", ZipFile);

            return true;
        }
    }
}
