/*
 * Reads slash-style command line switches and prints usage text when no switches are given.
 * Otherwise it builds a connection string for an Access, SQLite, SQL Server or Oracle database,
 * opens the database and prints each index's name, table and fields to the console. Show and
 * WriteTable write a different report: every collection that GetSchema lists is written as an HTML
 * table into a single file. Any exception, including a missing or wrong switch, is caught in Main
 * and printed instead of ending the program with an error.
 */
using System;
using System.Data;
using System.IO;

namespace ShowSchema
{
    using LorsaNor;
    using Utility;

    class ShowSchema
    {
        /// <summary>
        /// Create the database connection.
        /// </summary>
        /// <param name="c">Command line arguments</param>
        /// <returns>Database connection</returns>
        private static IDatabase GetDatabaseConnection(CommandLineArguments c)
        {
            // Database type.
            string databaseType;

            // Database name.
            string database;

            // Username of the user to create.
            string username;

            // Password of the user to create.
            string password;

            // Server name or IP address.
            string server;

            // Database type must exist, must be "Access", "SQLite", "SQLServer" or "Oracle".
            if (!c.TryGetValue("/Type", out databaseType))
            {
                throw new ArgumentException("A database type must be specified");
            }

            // The type is matched exactly and is case-sensitive. For example, "/Type=sqlite" sets
            // no flag, so it falls into the server branch, needs Username, Password and Server,
            // and then reaches the final throw.
            bool access = databaseType == "Access";
            bool sqlite = databaseType == "SQLite";
            bool sqlServer = databaseType == "SQLServer";
            bool oracle = databaseType == "Oracle";
            
            // Database name must exist.
            if (!c.TryGetValue("/Database", out database))
            {
                // Checked before branching, so /Database is required for all four types, even
                // Oracle, whose connection string never uses it.
                throw new ArgumentException("A database must be specified");
            }
            
            if (access)
            {
                // The file path given by /Database is placed directly after "Data Source=".
                return new Database("Provider=Microsoft.Jet.OLEDB.4.0; Jet OLEDB:Engine Type=5; Data Source=" + database, DatabaseType.Access);

            }
            else if (sqlite)
            {
                return new Database("Data Source=" + database, DatabaseType.SQLite);
            }
            else
            {
                // Username must exist.
                if (!c.TryGetValue("/Username", out username))
                {
                    // Username, Password and Server are checked in that order, so only the first
                    // missing one is reported.
                    throw new ArgumentException("A username must be specified");
                }

                // Password must exist.
                if (!c.TryGetValue("/Password", out password))
                {
                    throw new ArgumentException("A password must be specified");
                }

                // Server name or IP address must exist.
                if (!c.TryGetValue("/Server", out server))
                {
                    throw new ArgumentException("A server must be specified");
                }

                if (sqlServer)
                {
                    // For SQL Server, /Database becomes the Initial Catalog on the named server.
                    return new Database("Data Source=" + server + ";User ID=" + username + ";Password=" + password + ";Initial Catalog=" + database, DatabaseType.SQLServer);
                }
                else if (oracle)
                {
                    // For Oracle, the server reference alone names the data source, and the
                    // database value is not used.
                    return new Database("Data Source=" + server + ";User ID=" + username + ";Password=" + password + ";Persist Security Info=True;Unicode=True", DatabaseType.Oracle);
                }
            }

            // Otherwise, incompatible arguments.
            throw new ArgumentException("Incompatible arguments - no database connection created");
        }

        /// <summary>
        /// Show help information.
        /// </summary>
        /// <param name="c">Command line arguments</param>
        /// <returns>True if help information is shown</returns>
        private static bool ShowHelp(CommandLineArguments c)
        {
            // If there are no command line arguments.
            if (c.Count == 0)
            {
                // Show help.
                Console.WriteLine("ACCESS:");
                Console.WriteLine("  /Type=Access");
                Console.WriteLine("  /Database=<file.mdb>");                
                Console.WriteLine("SQLITE:");
                Console.WriteLine("  /Type=SQLite");
                Console.WriteLine("  /Database=<file.sdb>");
                Console.WriteLine("SQL SERVER:");
                Console.WriteLine("  /Type=SQLServer");
                Console.WriteLine("  /Database=<database name>");
                Console.WriteLine("  /Server=<server name, IP address, etc.>");
                Console.WriteLine("  /Username=<username of user to create>");
                Console.WriteLine("  /Password=<password of user to create>");
                Console.WriteLine("ORACLE:");
                Console.WriteLine("  /Type=Oracle");
                Console.WriteLine("  /Database=<database name>");
                Console.WriteLine("  /Server=<server reference, e.g. ORCL>");
                Console.WriteLine("  /Username=<username of user to create>");
                Console.WriteLine("  /Password=<password of user to create>");

                // Help is shown only when there are no arguments at all; any argument, even an
                // unknown one, skips it.
                return true;
            }

            // No help information is shown.
            return false;
        }

        /// <summary>
        /// Writes one header row of column names, then one row per data row, with each cell's value
        /// converted to text by string concatenation.
        /// </summary>
        private static void WriteTable(DataTable dt, StreamWriter sw)
        {
            sw.WriteLine("<table>");
            sw.WriteLine("<tr>");
            foreach (DataColumn c in dt.Columns)
            {
                sw.Write("<th>" + c.ColumnName + "</th>");
            }
            sw.WriteLine("</tr>");
            // An empty filter and an empty sort select every row whose state is current, in table
            // order. Deleted rows are left out.
            foreach (DataRow r in dt.Select("", "", DataViewRowState.CurrentRows))
            {
                sw.WriteLine("<tr>");
                foreach (DataColumn c in dt.Columns)
                {
                    // A null or DBNull cell becomes an empty string, so it shows as an empty cell.
                    sw.Write("<td>" + r[c.ColumnName] + "</td>");
                }
                sw.WriteLine("</tr>");
            }
            sw.WriteLine("</table>");
        }

        private static void Show(IDatabaseConnection conn)
        {
            // The file is created in the working directory and named after the connection's
            // DatabaseType, for example "SQLite.html". An existing file with that name is
            // overwritten.
            StreamWriter sw = new StreamWriter(conn.DatabaseType.ToString() + ".html");
            sw.WriteLine("<html><body>");

            sw.WriteLine("<h1>GetSchema()</h1>");
            // The call with no arguments returns the list of schema collections. That list is
            // written first and then drives the loop below.
            DataTable dt = conn.GetSchema();
            WriteTable(dt, sw);

            // Each row names a collection in its CollectionName column. The name is echoed to the
            // console to show progress, then that collection is fetched and written under its own
            // heading.
            foreach (DataRow r in dt.Select("", "", DataViewRowState.CurrentRows))
            {
                Console.WriteLine(Convert.ToString(r["CollectionName"]));
                DataTable dt2 = conn.GetSchema(Convert.ToString(r["CollectionName"]));
                sw.WriteLine("<h1>GetSchema(" + Convert.ToString(r["CollectionName"]) + ")</h1>");
                WriteTable(dt2, sw);
            }

            sw.WriteLine("</body></html>");
            // Closing flushes the buffered writer; without it the end of the HTML could be lost.
            sw.Close();

        }

        /// <summary>
        /// Show the indices of any database that can be connected to. 
        /// </summary>
        /// <param name="args"></param>
        public static void Main(string[] args)
        {
            // Every failure below, from argument parsing to opening the database, ends up in the
            // catch and is written out.
            try
            {
                // Interpret the command line arguments.
                CommandLineArguments c = new CommandLineArguments(args, CommandLineArgumentsStyle.Common);

                // Show the help information.
                if (ShowHelp(c))
                {
                    return;
                }

                // Connect to the database.
                using (IDatabase database = GetDatabaseConnection(c))
                {
                    // Open the database.
                    database.Open();

                    // Each index is printed on one line, for example an index IX on table Orders
                    // with fields A and B prints "IX Orders [ A B ]".
                    foreach (IndexInfo i in database.Connection.Indices)
                    {
                        Console.Write(i.Name + " " + i.Table + " [ ");
                        foreach (String s in i.Fields)
                        {
                            Console.Write(s + " ");
                        }
                        Console.WriteLine("]");
                    }
                }
            }
            catch (Exception e)
            {
                // Write exception to the console.
                Console.WriteLine(e);
            }
        }
    }
}
