/*
 * Returns an extended event's contents decoded as UTF-8 text, or the literal "<UNKNOWN>" when the
 * inherited lookup finds no event.
 */
using System.Text;
using CMLib;

namespace LorsaNor
{
	/// <summary>
	///   Handler to retrieve Program related informmation
	/// </summary>
	public class ProgramRecord: AuthenticatedRecord {
		
		public ProgramRecord(IDatabaseConnection conn, ExtendedInfoID id) : base(conn,id) { }
		public ProgramRecord(IDatabaseConnection conn, byte[] a) : base(conn,a)  { }
		
		public string GetEntry(IDatabaseTransaction trans) {
		  ExtendedEventInfo ri = extendedEventInfo(trans);
		  // The missing case yields a placeholder string instead of null.
		  if( ri != null)
				return Encoding.UTF8.GetString( ri.EventContents );
			else
				return "<UNKNOWN>";
		}
	}
}
