using System;
using System.Collections.Generic;
using Utility;
using System.Data;
using System.IO;

namespace LorsaNor {
	/// <summary>
	/// Database commands related to graphing (TDIs).
	/// </summary>
	public class Graph: CRUDBase {
		///<summary>
		///Our constructor
		///</summary>
		///<param name="conn">The IDatabaseConnection object we'll be sharing</param>
		public Graph(IDatabaseConnection conn): base(conn, "Graphs"){}

		///<summary>Accepted values for query restrictions</summary>
		///<remarks>ID can take a long, Username a string (can be "" or NULL for global graph, ISDEFAULT is bool)</remarks>
		protected override QueryAttr [] Attrs { 
			get { 
				// Each entry maps a QueryProperty to its column and a comparison template; the %
				// is filled in by the base class when it builds the WHERE clause.
				return new QueryAttr [] {new QueryAttr (QueryProperty.ID,"ID"," = %"),
					new QueryAttr (QueryProperty.USERNAME,"Username"," = %"),
					new QueryAttr (QueryProperty.ISDEFAULT,"IsDefault"," = %")
				}; 
			} 
		}
		/// <summary>
		/// Adds a new Graph record (filename username defaults)
		/// </summary>
		/// <param name="filename">Name of our original input file</param>
		/// <param name="isDefault">Is this the user's default?</param>
		public GraphID Create (IDatabaseTransaction trans, string filename, string username,bool isDefault){
			try{
				// %ID% and %% mark the identity column and its value; the identity command
				// rewrites them for autoincrement or sequence databases before running the insert.
				IIdentityCommand cmd = conn.CreateIdentityCommand ("INSERT INTO Graphs (%ID%, Graph) VALUES (%%, NULL)");
				// The row is inserted with a NULL graph first so an ID exists, and the remaining
				// columns are then written through Update in the same transaction.
				GraphID id = new GraphID (cmd.Execute (trans));
				GraphDef g = new GraphDef ();
				g.id = id;
				g.graph = null;
				g.filename = filename;
				g.username = username;
				g.isDefault = isDefault;
				// Filename and username go in as parameters, so an empty string is stored as NULL
				// rather than as "".
				Update (trans, g);
				return id;
			} catch (Exception e){
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Helper method for turning reader to recordset
		/// </summary>
		private GraphDef [] Read (IDataReader r){
			try{
				List<GraphDef> l = new List<GraphDef> ();
				while (r.Read ()){
					GraphDef g = new GraphDef ();
					// Columns are read by name, except the blob, which is read by ordinal 1; this
					// depends on Graph being the second column returned by SELECT *.
					g.id = new GraphID (Convert.ToInt64 (r ["ID"]));
					if (!r.IsDBNull (1)){
						// Passing a null buffer makes GetBytes return the total blob length, which
						// sizes the array before the second call copies the bytes.
						g.graph = new byte [r.GetBytes (1, 0, null, 0, Int32.MaxValue)];
						r.GetBytes (1, 0, g.graph, 0, g.graph.Length);	// Grab blob data						
					}
					// Convert.ToString turns DBNull into "", so a NULL filename or username comes
					// back as an empty string.
					g.filename = Convert.ToString (r ["Filename"]);
					g.username = Convert.ToString (r ["Username"]);
					g.isDefault = Convert.ToBoolean (r ["IsDefault"]);
					l.Add (g);
				}
				return l.ToArray ();
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Read returning IGDs that meet the data access restrictions passed in qp.
		/// </summary>
		/// <returns>GraphDef [] containing all Graph records.</returns>
		public GraphDef [] Read (IDatabaseTransaction trans, QueryProperties qp){
			try{
				Dictionary<string, string> d = new Dictionary<string, string> ();
				// ORDER BY ID keeps results in insertion order, so callers taking the first
				// element get the lowest ID.
				ISQLCommand cmd = conn.CreateSQLCommand ("SELECT * FROM Graphs" + GetWhere (qp,ref d) + " ORDER BY ID");
				// GetWhere fills d with parameter names and values that must be bound before the
				// command runs.
				AddParameters (cmd, d);
				using (IDataReader r = cmd.ExecuteReader (trans)){
					return Read (r);
				}
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		///<summary>
		///Updates a Graph record's graph IGD, filename, username and default flag.
		///Null or empty values are written as NULL.
		///</summary>
		///<param name="g">GraphDef struct defining the database record</param>
		public void Update (IDatabaseTransaction trans, GraphDef g){
			try{
				// Build string dynamically based on which queries were supplied
				string blobparam = conn.FormatParameter ("blobparam");
				string filenameParam = conn.FormatParameter ("filenameParam");
				string usernameParam = conn.FormatParameter ("usernameParam");
				// The ID is concatenated as text because it is a number; only the user-supplied
				// strings and the blob are bound as parameters.
				string SQL = "UPDATE Graphs SET Graph = " + (g.graph == null ? "NULL" : blobparam) +
				             ", Filename = " + (String.IsNullOrEmpty (g.filename) ? "NULL" : filenameParam) +
				             ", Username = " + (String.IsNullOrEmpty (g.username) ? "NULL" : usernameParam) +
				             ", IsDefault = " + conn.FormatBoolean (g.isDefault) +
				             " WHERE ID = " + g.id.ToString ();
				ISQLCommand cmd = conn.CreateSQLCommand (SQL);
				// Parameters are added only when the matching placeholder was written into the
				// SQL, so the two null/empty checks must stay in step with the string building
				// above.
				if (g.graph != null){
					cmd.AddBlob (blobparam, g.graph);
				}
				if ((!String.IsNullOrEmpty (g.filename)) && (g.filename != "")){
					cmd.AddString (filenameParam, g.filename);
				}
				if ((!String.IsNullOrEmpty (g.username)) && (g.username != "")){
					cmd.AddString (usernameParam, g.username);
				}
				cmd.ExecuteNonQuery (trans);
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Retrieve an IGD from the DB by ID to a file.
		/// </summary>
		/// <param name="id">GraphID of file to pull</param>
		/// <param name="filename">File to write out to. If "", a temporary filename will be used and returned.</param>
		public void DBToFile (IDatabaseTransaction trans, GraphID id, ref string filename){
			try{
				GraphDef [] gs = Read (trans, new QueryProperties (QueryProperty.ID, id));
				if (gs.Length == 0){
					throw new ArgumentException ("ID " + id.ToString () + " not found");
				}
				// An empty filename writes to the temp folder under the stored file name, and that
				// path is handed back through the ref parameter.
				if (filename == ""){
					filename = Path.Combine (Path.GetTempPath (), gs [0].filename);
				}
				// A record whose graph column is NULL reads back with a null graph array.
				File.WriteAllBytes (filename, gs [0].graph);
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Read an IGD into a new/existing database record.
		/// </summary>
		/// <param name="filename">Filename of IGD import</param>
		/// <param name="username">Username associated with IGD import</param>
		/// <param name="id">GraphID of existing record to update, or GraphID that is -1 (if -1 a new ID is created and returned)</param>
		public void FileToDB (IDatabaseTransaction trans, string filename, string username, ref GraphID id){
			try{
				bool newRecord = true;
				// Only the bare file name is stored; the full path is used just to read the file.
				string fname = Path.GetFileName (filename);
				GraphDef g = new GraphDef ();
				// A value of -1 means "create a new record"; any other ID must already exist,
				// otherwise an ArgumentException is thrown.
				if (id != -1){
					GraphDef [] gs = Read (trans, new QueryProperties (QueryProperty.ID, id));
					if (gs.Length == 0){
						throw new ArgumentException ("ID " + id.ToString () + " not found");
					}
					g = gs [0];
					newRecord = false;
				}
				g.username = username;
				g.filename = fname;
				// The file is imported before any new row is created, so an import failure leaves
				// no empty record behind.
				g.graph = IGDImport.ImportCompoundFile (filename);
				if (newRecord){
                    // Create writes the default flag as false; the Update that follows keeps that
                    // value, because g.isDefault is still its default false.
                    g.id = Create(trans, fname, username, false);
                }

				// For an existing record this keeps its IsDefault value, because g was loaded from
				// the database.
				Update (trans, g);
				id = g.id;
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Get an array of all Graph records.
		/// </summary>
		/// <returns>GraphDef [] containing all Graph records.</returns>
		public GraphDef [] GetAllGraphs (IDatabaseTransaction trans){
			try{
				// A null QueryProperties yields no WHERE clause, so every row is returned.
				return Read (trans, null);
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Get an array of all global Graph records (those without a username).
		/// </summary>
		/// <returns>GraphDef [] containing the global Graph records.</returns>
		public GraphDef [] GetGlobalGraphs (IDatabaseTransaction trans){
			try{
				return GetGraphsByUser (trans, "");
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Get an array of all Graphs owned by a user.
		/// </summary>
		/// <param name="username">Username to obtain graphs of.</param>
		/// <returns>GraphDef [] containing all Graph records.</returns>
		public GraphDef [] GetGraphsByUser (IDatabaseTransaction trans, string username){
			try{
				// An empty username is turned into null so the query matches rows whose Username
				// is NULL, which is how Update stores global graphs.
				object U = (username == "" ? null : username);
				return Read (trans, new QueryProperties (QueryProperty.USERNAME, U));
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Get the default graph for a user. If there is no default graph, the return value will be false.
		/// </summary>
		/// <param name="username">Username to obtain default graph for.</param>
		/// <param name="g">Graph info out.</param>
		/// <returns>true if a default graph was found, false otherwise.</returns>
		public bool GetDefaultGraph (IDatabaseTransaction trans, string username, ref GraphDef g){
			try{
				// The query filters on IsDefault; on a server database the rows are then limited to
				// this user. The first row by ID wins if several are flagged.
				QueryProperties q = new QueryProperties (QueryProperty.ISDEFAULT, true);
				GraphDef [] gs = Read (trans, q);
				if (conn.IsServerDatabase){
					gs = Array.FindAll (gs, delegate (GraphDef x) { return x.username == (username ?? ""); });
				}
				if (gs.Length == 0){
					return false;
				} else {
					g = gs [0];
					return true;
				}
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Set the default graph for a user. We could theoretically do this by date, but better to have a bit more control over it.
		/// </summary>
		/// <param name="username">User to set default graph for</param>
		/// <param name="id">GraphID of the graph record to make default</param>
		public void SetDefaultGraph (IDatabaseTransaction trans, string username, GraphID id){
			try{
				string usernameParam = conn.FormatParameter ("usernameParam");
				// The existing default flag is cleared first, then the chosen ID is set, so the
				// final state has that ID flagged.
				string SQL = "UPDATE Graphs SET IsDefault = " +  conn.FormatBoolean (false);
				// On a server database the clear is limited to this user's rows; otherwise it
				// applies to every row in the table.
				if (conn.IsServerDatabase){
					SQL += " WHERE Username = " + usernameParam;
				}
				ISQLCommand usp = conn.CreateSQLCommand (SQL);
				// The parameter is bound even when the WHERE clause that uses it was not appended.
				usp.AddString (usernameParam, username);
				usp.ExecuteNonQuery (trans);
				conn.CreateSQLCommand ("UPDATE Graphs SET IsDefault = " + conn.FormatBoolean (true) + " WHERE ID = " + id.ToString ()).ExecuteNonQuery (trans);
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}

		/// <summary>
		/// Get a graph record by its ID.
		/// </summary>
		/// <param name="id">ID of graph to find.</param>
		/// <param name="g">Returned graph info</param>
		/// <returns>true if graph found, false if not found.</returns>
		public bool GetGraphByID (IDatabaseTransaction trans, GraphID id, ref GraphDef g){
			try{
				// An ID lookup returns at most the rows with that ID; g is left untouched when
				// nothing is found.
				GraphDef [] gs = Read (trans, new QueryProperties (QueryProperty.ID, id));
				if (gs.Length == 0){
					return false;
				} else {
					g = gs [0];
					return true;
				}
			} catch (Exception e) {
				Logger.LogError (e);
				throw;
			}
		}
	}
}
