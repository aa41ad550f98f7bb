// LorsaNor.HistoryRecord: a 4300 history event record (used by GalteLin.API and 018 CMModel).
// The layout of a history entry inside the record is the device's and is not known here, so no
// entry is decoded: GetEntryByOffset reports NO_EVENT and returns null, which both callers handle.
namespace LorsaNor
{
    public class HistoryRecord : AuthenticatedRecord
    {
        public enum EventType
        {
            NO_EVENT
        }

        public HistoryRecord(IDatabaseConnection conn, ExtendedInfoID id) : base(conn, id) { }
        public HistoryRecord(IDatabaseConnection conn, byte[] a) : base(conn, a) { }

        public HistoryEntryBase GetEntryByOffset(IDatabaseTransaction trans, int offset, ref EventType eventType, ref int status, string modelNumber, out string detail)
        {
            detail = "";
            eventType = EventType.NO_EVENT;
            return null;
        }
    }
}
