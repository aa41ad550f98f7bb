// Stand-in for the ADODB COM interop (Microsoft ActiveX Data Objects): only what LorsaNor calls.
// No COM and no Jet/ACE provider exist here, so nothing ever opens an ADO connection.
namespace ADODB
{
    public class Connection
    {
        public void Close()
        {
        }
    }
}
