/*
 * Reads diagnostic data held in an extended event through the inherited extendedEventInfo lookup,
 * returning it either parsed into sections by CMLib.Diagnostic.Parse or as raw bytes.
 */
using System.Collections.Generic;

using CMLib;

namespace LorsaNor
{
	/// <summary>
	///   Handler to retrieve Diagnostic related informmation
	/// </summary>
	public class DiagnosticRecord : AuthenticatedRecord {
		public DiagnosticRecord(IDatabaseConnection conn, ExtendedInfoID id) : base(conn,id) { }
		public DiagnosticRecord(IDatabaseConnection conn, byte[] a) : base(conn,a)  { }
		
		
		public List<CMLib.Diagnostic.DiagnosticSection> GetDiagnostics(IDatabaseTransaction trans) {
			// Starts as an empty list, so a missing event yields no sections rather than null.
			List<CMLib.Diagnostic.DiagnosticSection> diag = new List<CMLib.Diagnostic.DiagnosticSection>();
		  ExtendedEventInfo ri = extendedEventInfo(trans);
		  if( ri != null)
		  	diag = CMLib.Diagnostic.Parse(ri.EventContents);
		  return diag;
		}
		
		public byte[] GetRawDiagnostics(IDatabaseTransaction trans)
		{
			ExtendedEventInfo ri = extendedEventInfo(trans);
			// Unlike GetDiagnostics, a missing event gives null here.
			return ri != null ? ri.EventContents : null;
		}
		
	}
}
