/*
 * Maps rows of the Nodes table to NodeDef values, where each node has a parent, a sequence among
 * its siblings and a typed pointer. Create and Update invalidate the connection's node cache
 * first. All reads order rows by ParentID then Sequence, so a parent's children come out together
 * in sibling order; ReadOne is the shared row reader used both for full reads and for fetching
 * only the first match.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace LorsaNor
{
  public class Node : CRUDBase
  {
    protected override QueryAttr[] Attrs
    {
      get
      {
        // LOWER_SEQUENCE filters on Sequence greater than the given value, unlike the others,
        // which test equality.
        return new[]
                 {
                     new QueryAttr(QueryProperty.ID, "ID", " = %"),
                     new QueryAttr(QueryProperty.NAME, "Name", " = %"),
                     new QueryAttr(QueryProperty.PARENTID, "ParentID", " = %"),
                     new QueryAttr(QueryProperty.TYPE, "Type", " = %"),
                     new QueryAttr(QueryProperty.POINTER, "Pointer", " = %"),
                     new QueryAttr(QueryProperty.SEQUENCE, "Sequence", " = %"),
                     new QueryAttr(QueryProperty.LOWER_SEQUENCE, "Sequence", " > %")
                 };
      }
    }

    public Node(IDatabaseConnection conn) : base(conn, "Nodes")
    {
    }

    public NodeID Create(IDatabaseTransaction trans, string name)
    {
      this.conn.Cache.Invalidate_Nodes();
      // The row is inserted with an empty name and the real name is set by a second statement, so
      // the name is bound as a parameter rather than placed in the SQL text.
      long newID = this.conn.CreateIdentityCommand("INSERT INTO Nodes (%ID%, Name) VALUES (%%, '')").Execute(trans);
      string parameter = this.conn.FormatParameter("param");
      ISQLCommand sqlCommand = this.conn.CreateSQLCommand("UPDATE Nodes SET Name=" + parameter + " WHERE ID=" + newID);
      sqlCommand.AddString(parameter, name);
      sqlCommand.ExecuteNonQuery(trans);
      return new NodeID(newID);
    }

    private bool ReadOne(IDataReader r, out NodeDef nd)
    {
      // nd is assigned before the end-of-rows check because an out parameter must be set on every
      // path; false means the reader had no more rows.
      nd = new NodeDef();
      if (!r.Read())
        return false;
      nd.ID = new NodeID(Convert.ToInt64(r["ID"]));
      nd.Name = Convert.ToString(r["Name"]);
      nd.NodeIsPermanent = Convert.ToBoolean(r["NodeIsPermanent"]);
      nd.ParentID = new NodeID(Convert.ToInt64(r["ParentID"]));
      // The Type and Pointer columns together rebuild the pointer through the factory.
      nd.Pointer = NodeIDFactory.CreateNodePointer((ENUM_NODE_TYPE_EX) Convert.ToInt16(r["Type"]), Convert.ToInt64(r["Pointer"]));
      nd.Sequence = Convert.ToInt16(r["Sequence"]);
      return true;
    }

    private NodeDef[] Read(IDataReader r)
    {
      List<NodeDef> nodeDefList = new List<NodeDef>();
      NodeDef nd;
      while (this.ReadOne(r, out nd))
        nodeDefList.Add(nd);
      return nodeDefList.ToArray();
    }

    public NodeDef[] Read(IDatabaseTransaction trans, QueryProperties qp)
    {
      Dictionary<string, string> parameters = new Dictionary<string, string>();
      ISQLCommand sqlCommand = this.conn.CreateSQLCommand("SELECT * FROM Nodes" + this.GetWhere(qp, ref parameters) + " ORDER BY ParentID,Sequence");
      this.AddParameters(sqlCommand, parameters);
      using (IDataReader reader = sqlCommand.ExecuteReader(trans))
        return this.Read(reader);
    }

    public bool ReadFirst(IDatabaseTransaction trans, QueryProperties qp, out NodeDef nd)
    {
      Dictionary<string, string> parameters = new Dictionary<string, string>();
      ISQLCommand sqlCommand = this.conn.CreateSQLCommand("SELECT * FROM Nodes" + this.GetWhere(qp, ref parameters) + " ORDER BY ParentID,Sequence");
      this.AddParameters(sqlCommand, parameters);
      // Only the first row is read; if none match, false is returned with an empty NodeDef.
      using (IDataReader reader = sqlCommand.ExecuteReader(trans))
        return this.ReadOne(reader, out nd);
    }

    public void Update(IDatabaseTransaction trans, NodeDef n)
    {
      this.conn.Cache.Invalidate_Nodes();
      string parameter = this.conn.FormatParameter("stringparam");
      // Type is written from the pointer's own node type, keeping the two columns consistent with
      // the pointer ReadOne rebuilds.
      string cmdText = "UPDATE Nodes SET Name = " + parameter + ", NodeIsPermanent = " + this.conn.FormatBoolean(n.NodeIsPermanent) + ", ParentID = " + n.ParentID + ", Pointer = " + n.Pointer.ToString() + ", Sequence = " + n.Sequence + ", Type = " + Convert.ToInt16(n.Pointer.NodeType) + " WHERE ID = " + n.ID;
      ISQLCommand sqlCommand = this.conn.CreateSQLCommand(cmdText);
      sqlCommand.AddString(parameter, n.Name);
      sqlCommand.ExecuteNonQuery(trans);
    }
  }
}
