/*
 * A TCP device runs the same reader-thread pattern as the serial device, with an extra stop
 * condition: a shared cancellation flag that ReadLoop checks before each Read. Close acts only
 * while socket_ holds a value other than the all-bits-set marker. Dispose closes the device before
 * deleting the native send buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Net.Sockets;

namespace NodeTalk2
{
/// <summary>
/// A plain flag that Cancel sets once and ReadLoop polls between reads.
/// </summary>
public class CancellationToken
{
  bool cancel_ = false;
  public CancellationToken() {}
  public void Cancel() { cancel_ = true; }
  [return: MarshalAs(UnmanagedType.U1)]
  public bool Cancelled() { return cancel_; }
}

public partial class CommunicationsDevice_TCP : CommunicationsDeviceBase
{

  /// <summary>
  /// unchecked((uint)-1) is 0xFFFFFFFF, which marks that no socket is open.
  /// </summary>
  protected uint socket_ = unchecked((uint)-1);

  protected string address_= null;
  protected ushort port_ = 0;

  protected bool done_ = false;
  protected UInt32 stopThreadTimeout_ = 0;

  protected Thread readThread_ = null;
  protected readonly AutoResetEvent readThreadStartEvent_ = new AutoResetEvent( false);

  protected static void ReadLoop(object param)
  {
  CommunicationsDevice_TCP comm = (CommunicationsDevice_TCP) param;

  comm.readThreadStartEvent_.Set();

  // If done_ is already set, no Read is made; otherwise the token is checked before each Read and
  // done_ after it.
  if( !comm.done_)
  {
    do {
    if( comm.ctoken_!=null && comm.ctoken_.Cancelled())
      break;
      }
    while( comm.Read() && !comm.done_);
  }
}

protected unsafe sbyte* sendBuffer_ = null;
protected int sendBufferLen_ = 0;
protected CancellationToken ctoken_ = null;
public CancellationToken CancellationToken { set { ctoken_ = value; } }

// getters amd setters
public string Address {get { return address_; } set{ address_ = value; } }
public UInt16 Port { get { return port_; } set { port_ = value; } }

// close the port
[return: MarshalAs(UnmanagedType.U1)]
public override bool Close()
{
// wait for thread exit
done_ = true;

// With no socket open, the reader is not joined and Close returns true.
if( socket_ != unchecked((uint)-1) )
  {

  var readThread = readThread_;

  if( readThread!=null)
  {
    if( !readThread.Join((int)stopThreadTimeout_))
    {

    tcpSocket_.Close();
    socket_ = unchecked((uint)-1);


    Utility.Logger.LogError("Thread did not terminate before timeout");

    // readThread_ stays set, so a later Close would try again.
    return false;
    }
  readThread_ = null;
  }


  tcpSocket_.Close();
  socket_ = unchecked((uint)-1);
}

return true;
} // Close()

public override string Type()
{
return "TCP";
}



unsafe void ReleaseResources() {
// The thread must be stopped before the send buffer is freed.
Close();
NodeTalk2500.delete( sendBuffer_);
}
[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose( [MarshalAs(UnmanagedType.U1)]bool disposing )
{
// The finally chain still disposes base and the start event if ReleaseResources throws.
if( disposing) {
 try { ReleaseResources(); }
 finally {
try { base.Dispose(disposing); }
finally {readThreadStartEvent_.Dispose();}}}
else base.Dispose(disposing);
}
}// class CommunicationsDevice_TCP
}// namespace NodeTalk2;
