/*
 * Runs table-wide DELETE, COUNT, MIN and MAX statements for derived data-access classes against
 * the table named at construction. Each public method starts an empty parameter dictionary and
 * lets GetWhere turn a QueryProperties into a WHERE clause, which also fills that dictionary. It
 * then creates a command from the text, binds every collected parameter as a string through
 * AddParameters, and executes it in the caller's transaction.
 */
namespace LorsaNor
{
    using System;

    public abstract class CRUDBase : DataAccessBase
    {
        protected string tableName = "";
        protected bool enableQueryTimingLog;
        /// <summary>
        /// Each derived class supplies this map from query properties to column names; GetCommand
        /// and the connection's BuildWhere both read it.
        /// </summary>
        protected abstract QueryAttr[] Attrs { get; }

        public CRUDBase( IDatabaseConnection conn, string tableName )
            : base( conn )
        {
            this.tableName = tableName;

            enableQueryTimingLog = Utility.Registry.GetLogEnabled("Query");
        }

        /// <summary>
        /// Returns an empty string when qp is null, so the statement gets no filter. Otherwise the
        /// connection builds the clause and adds its values to parameters, which must then be bound
        /// with AddParameters before execution.
        /// </summary>
        protected string GetWhere( QueryProperties qp, 
            ref System.Collections.Generic.Dictionary<string, string> parameters )
        {
            string sWhere = "";
            if ( qp != null)
            {
                sWhere = conn.BuildWhere(qp, Attrs, ref parameters);
            }

            return sWhere;
        }
        
        /// <summary>
        /// Scans Attrs for the first entry whose var is == p and uses its field; if none matches,
        /// the aggregate falls back to "*".
        /// </summary>
        private string GetCommand( string operation, QueryProperty p, QueryProperties qp,
            ref System.Collections.Generic.Dictionary<string, string> parameters )
        {
            string sField = "*";
            foreach( QueryAttr qa in Attrs)
            {
                if ( p == qa.var )
                {
                    sField = qa.field;
                    break;
                }
            }

            return GetCommand(operation, sField, qp, ref parameters);
        }
        
        private string GetCommand(string operation, string field, QueryProperties qp,
            ref System.Collections.Generic.Dictionary<string, string> parameters)
        {
            // Example: operation "MAX", field "F" and table "T" give "SELECT MAX (F) FROM T"
            // before the WHERE text is appended.
            string sSel = "SELECT " + operation + " (" + field + ") FROM " + tableName;
            sSel += GetWhere(qp, ref parameters);
            return sSel;
        }

        protected void AddParameters(ISQLCommand cmd, System.Collections.Generic.Dictionary<string, string> parameters)
        {
            foreach (string s in parameters.Keys)
            {
                cmd.AddString(s, parameters[s]);
            }          
        }

        public virtual void Delete( IDatabaseTransaction trans, QueryProperties qp )
        {
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            // With a null qp no WHERE clause is appended, so every row of the table is deleted.
            string sSelect = "DELETE FROM " + tableName + GetWhere(qp, ref parameters);
            
            ISQLCommand cmd = conn.CreateSQLCommand( sSelect );
            AddParameters(cmd, parameters);
            cmd.ExecuteNonQuery( trans );
        }

        public long Count( IDatabaseTransaction trans, QueryProperties qp )
        {
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            string sSelect = GetCommand("COUNT", "*", qp, ref parameters);

            ISQLCommand cmd = conn.CreateSQLCommand( sSelect );
            AddParameters(cmd, parameters);
            // The scalar is converted to long whatever numeric type the provider returns for the
            // count.
            return Convert.ToInt64( cmd.ExecuteScalar( trans ) );
        }

        public object Min( IDatabaseTransaction trans, QueryProperty p, QueryProperties qp )
        {
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            string sSelect = GetCommand("MIN", p, qp, ref parameters);

            ISQLCommand cmd = conn.CreateSQLCommand( sSelect );
            AddParameters(cmd, parameters);
            return cmd.ExecuteScalar( trans );            
        }

        public object Max( IDatabaseTransaction trans, QueryProperty p, QueryProperties qp )
        {
            var parameters = new System.Collections.Generic.Dictionary<string, string>();
            string sSelect = GetCommand("MAX", p, qp, ref parameters);

            ISQLCommand cmd = conn.CreateSQLCommand( sSelect );
            AddParameters(cmd, parameters);
            return cmd.ExecuteScalar( trans );            
        }
    }

}
