/*
 * Extracts one UTF-8 field from an extended event's contents, reading from a given offset up to a
 * delimiter byte.
 */
using System;
using System.Text;
using CMLib;


namespace LorsaNor
{
	public class SummaryRecord : AuthenticatedRecord {
		
		public SummaryRecord(IDatabaseConnection conn, ExtendedInfoID id) : base (conn, id) { }
		public SummaryRecord(IDatabaseConnection conn, byte[] a) : base (conn,a)  { }
		
		public string GetEntry(IDatabaseTransaction trans, int offset) {
			ExtendedEventInfo ri = extendedEventInfo(trans);
			int length;
			// Stops at byte value 12 or the end, so contents a,b,12,c,d with offset 3 give length
			// 2 and "cd"; null contents give an empty string.
			for(length = offset; ri.EventContents != null && length < ri.EventContents.Length && ri.EventContents[length] != 12; ++length);
			length -= offset;
			byte[] entry = new byte[length];
			if(length>0)
				Array.Copy(ri.EventContents, offset, entry, 0, length);
			return Encoding.UTF8.GetString(entry);
		}
	}
}
