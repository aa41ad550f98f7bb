// Stand-in for the ADOX COM interop (Microsoft ADO Ext. for DDL and Security): only what LorsaNor
// calls. The Jet OLE DB provider exists nowhere here, so connecting or creating a catalog fails
// as ADOX does on a machine without Jet.
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ADOX
{
    public class Catalog
    {
        // ADO error adErrProviderNotFound.
        private const int ProviderNotFound = unchecked((int)0x800A0E7A);

        private object activeConnection;

        public object ActiveConnection
        {
            get { return activeConnection; }
            set { throw NoProvider(); }
        }

        public List<Table> Tables { get; } = new List<Table>();

        public object Create(string connectString)
        {
            throw NoProvider();
        }

        private static COMException NoProvider()
        {
            return new COMException("Provider cannot be found. It may not be properly installed.", ProviderNotFound);
        }
    }

    public class CatalogClass : Catalog
    {
    }

    public class Table
    {
        public string Name { get; set; }
        public List<Index> Indexes { get; } = new List<Index>();
    }

    public class Index
    {
        public string Name { get; set; }
        public bool Clustered { get; set; }
        public List<Column> Columns { get; } = new List<Column>();
    }

    public class Column
    {
        public string Name { get; set; }
    }
}
