/*
 * Writes text rows for one site into a new CSV file in a given directory. The constructor looks up
 * the site's name, then opens the first unused numbered file or falls back to a fixed "_newest"
 * file, and sets IsOpen. WriteHeader and WriteRow append only while IsOpen is true. Dispose
 * flushes and closes the stream.
 */
using LorsaNor;
using System.IO;
using System.Linq;

namespace DatabaseTransfer
{
    public class CSVArchive : System.IDisposable
    {
        private FileStream file;
        
        public bool IsOpen { get; private set; }
        public string Path { get; private set; }

        public SiteID SiteID { get; private set; }
        public string SiteName { get; private set; }
        public bool HasHeader { get; set; }

        public CSVArchive(IDatabase src, string dirPath, SiteID site)
        {
            // If the site has no name, construction stops here with IsOpen false and file null, so
            // writes return false and Dispose does nothing.
            if ((SiteName = Utils.SiteNameFromSiteId(src, site)) == null) return;
            SiteID = site;

            file = null;
            Path = null;
            IsOpen = false;

            foreach (int i in Enumerable.Range(1, 100))
            {
                // dirPath is concatenated without a separator, so it must already end with one.
                // For site "North" with no files yet, this gives "North_1.csv".
                string p = string.Format("{0}{1}_{2}.csv", dirPath, SiteName, i);
                if (!System.IO.File.Exists(p))
                {
                    file = new FileStream(p, FileMode.Append, FileAccess.Write, FileShare.None);
                    Path = p;
                    IsOpen = true;
                    break;
                }
            }

            // This is reached only when all of _1 to _100 exist. The fallback file is deleted
            // first so that it starts empty.
            if (!IsOpen)
            {
                // open the "newest" file (overwrite existing file)
                string p = dirPath + SiteName + "_newest.csv";
                if (System.IO.File.Exists(p)) System.IO.File.Delete(p);
                file = new FileStream(p, FileMode.Append, FileAccess.Write, FileShare.None);
                Path = p;
                IsOpen = true;
            }
        }

        public void Dispose()
        {
            file?.Flush();
            file?.Dispose();
        }

        public bool WriteRow(string data)
        {
            if (!IsOpen) return false;

            // Each row is encoded as Windows-1252 and ended with a lone "\n".
            var w1252 = System.Text.Encoding.GetEncoding("Windows-1252");
            byte[] b1 = w1252.GetBytes(data);

            file.Write(b1, 0, b1.Length);
            b1 = w1252.GetBytes("\n");
            file.Write(b1, 0, b1.Length);
            return true;
        }

        public bool WriteHeader(string data)
        {
            if (!IsOpen) return false;
            // HasHeader is publicly settable, so a caller can suppress the header. Once it is set,
            // later calls succeed without writing.
            if (HasHeader) return true;
            if (!WriteRow(data)) return false;
            HasHeader = true;
            return true;
        }
    }
}
