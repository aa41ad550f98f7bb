/*
 * Imports one graph file into the database inside a single transaction guard. It creates a graph
 * record, fills it with the parsed compound file and a name taken from the file name, then adds a
 * node pointing to that graph under the user's local node.
 */
using System;
using LorsaNor;
using Utility;

namespace ImportLib
{
    public class IGDImport : ImportBase
    {
        public IGDImport(IDatabaseTransaction trans, IDatabaseConnection conn, bool overwrite, bool getDataSampleID)
            : base(trans, conn, overwrite, getDataSampleID)
        {
        }

        public void Import(string fileName, string userName)
        {
            TransGuard transGuard = null;
            // res records whether the try block has already disposed the guard, so finally
            // disposes it only when an exception cuts the block short.
            bool res = false;
            // get transaction guard
            transGuard = new TransGuard(conn_, trans_);
            try
            {
                raise_OnCurrentFile(transGuard.Trans, fileName);
                // create graph
                Graph graph = new Graph(conn_);
                GraphID graphID = graph.Create(transGuard.Trans, fileName, userName, false);
                GraphDef graphDef = default(GraphDef);
                // The new graph is read back so that Update receives the full definition, not just
                // the id.
                graph.GetGraphByID(transGuard.Trans, graphID, ref graphDef);
                // parse file and import graph data
                graphDef.graph = Utility.IGDImport.ImportCompoundFile(fileName);
                // The name drops the folder and extension, so reports/plant.igd is stored as
                // plant.
                graphDef.filename = System.IO.Path.GetFileNameWithoutExtension(fileName);
                graph.Update(transGuard.Trans, graphDef);
                // create node
                COmegaNode node = new COmegaNode(conn_);
                // The parent is looked up by "Local:" plus the lowercased user name, so the case
                // of the user name does not matter; userName must not be null.
                string canonicalUserName = "Local:" + userName.ToLower();
                NodeID parent = node.GetNodeID(transGuard.Trans, canonicalUserName);
                NodeDef nodeDef = new NodeDef();
                nodeDef.Name = graphDef.filename;
                nodeDef.Pointer = graphID;
                node.AddNode(transGuard.Trans, parent, ref nodeDef);
                raise_OnCurrentFileComplete(transGuard.Trans, fileName);
                // On cancel the guard is disposed without makeValid, even though the file has
                // already been reported complete.
                if (cancelled_)
                {
                    res = true;
                    transGuard.Dispose();
                    return;
                }
                // success
                transGuard.makeValid();
                res = true;
                transGuard.Dispose();
            }
            finally
            {
                if (!res)
                {
                    transGuard.Dispose();
                }
            }
        }
    }
}
