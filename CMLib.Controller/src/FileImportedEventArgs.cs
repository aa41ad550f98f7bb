/*
 * Event data carrying the name of an imported file, fixed at construction.
 */
using System;

namespace CMLib
{
    public class FileImportedEventArgs : EventArgs
    {
        public string Filename { get; private set; }

        public FileImportedEventArgs(string filename)
        {
            Filename = filename;
        }
    }
}
