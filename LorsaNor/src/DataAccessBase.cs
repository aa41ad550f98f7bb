/*
 * Holds a database connection for subclasses and exposes it read-only.
 */
namespace LorsaNor
{
	public class DataAccessBase
	{
		protected IDatabaseConnection conn;

		public DataAccessBase (IDatabaseConnection conn)
		{
			this.conn = conn;
		}

		public IDatabaseConnection Connection {
			get { return conn; }
		}
	}
}
