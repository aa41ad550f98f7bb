/*
 * Serial and modem devices share a base that opens a port through the subclass's OpenPort and
 * starts a background thread running ReadLoop. ReadLoop calls Read until done_ is set or Read
 * returns false. Open waits on readThreadStartEvent_ until that thread has started. Close sets
 * done_, joins the thread for up to stopThreadTimeout_ and then calls ClosePort. Dispose frees the
 * native impl_ only when Close succeeded. Failed native calls are recorded through SetLastError,
 * which keeps the first real error.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace NodeTalk2
{
// return this class to handlers of Serial_CommError event
public class CommunicationsDevice_Serial_CommError_EventArgs : EventArgs
{
  /// <summary>
  /// Error flags handed to commErrorEvent handlers.
  /// </summary>
  UInt32 errors_;
  public CommunicationsDevice_Serial_CommError_EventArgs(UInt32 errors)
  {
    errors_ = errors;
  }
  public UInt32 Errors
  {
    get { return errors_; }
  }
}

public abstract partial class CommunicationsDevice_SerialBase : CommunicationsDeviceBase
{
  /// <summary>
  /// The Win32 code for overlapped I/O still in progress; SetLastError never records it as an
  /// error.
  /// </summary>
  private const UInt32 ERROR_IO_PENDING = 997;
  /// <summary>
  /// Combined with PURGE_RXABORT in PurgeComm so that pending writes and pending reads are both
  /// aborted.
  /// </summary>
  private const UInt32 PURGE_TXABORT = 0x0001;
  private const UInt32 PURGE_RXABORT = 0x0002;

  // abstract functions
  [return: MarshalAs(UnmanagedType.U1)]
  protected abstract bool OpenPort();

  protected abstract void ClosePort();

  // utilities
  protected unsafe CommunicationsDevice_SerialBase_Impl* impl_ = null; // only run by main thread

  /// <summary>
  /// UInt32.MaxValue marks that no port is open; the modem ClosePort tests for it.
  /// </summary>
  protected UInt32 comPort_ = UInt32.MaxValue; // native handle to port

  protected string port_ = null; // external port name (like "1")

  protected UInt32 readTimeout_ = 0;
  protected UInt32 writeTimeout_ = 0;
  protected UInt32 writeRetryCount_ = 0;
  /// <summary>
  /// Used as the millisecond timeout for Thread.Join in Close, so 0 only checks whether the reader
  /// has already exited.
  /// </summary>
  protected UInt32 stopThreadTimeout_ = 0;
  protected UInt32 baudRate_ = 9600;

  /// <summary>
  /// Read by the reader thread before each Read; Close sets it and Open clears it.
  /// </summary>
  protected bool done_ = false;

  protected bool RTSControl_ = true;
  protected bool DTRControl_ = false;
  protected bool parity_ = false;

  protected Thread readThread_ = null;
  /// <summary>
  /// ReadLoop sets it on entry and Open waits on it.
  /// </summary>
  protected readonly AutoResetEvent readThreadStartEvent_ = new AutoResetEvent(false);

  /// <summary>
  /// The mutex is named, so every instance and process that opens a mutex of this name shares it.
  /// </summary>
  protected readonly Mutex _logMutex = new Mutex(false, "NodeTalk.Utility.CommunicationsDevice_SerialBase._logMutex");

  // return value of native GetLastError()
  protected UInt32 _lastError = 0;

  /// <summary>
  /// Keeps the first real error: ERROR_IO_PENDING is returned without being stored, and any other
  /// code is stored only while _lastError is 0 or pending. The argument is always returned, so a
  /// call can be nested inside ErrorText. For example, with _lastError 0, calls with 5 and then 6
  /// leave 5 stored and return 5 and 6.
  /// </summary>
  protected UInt32 SetLastError( UInt32 lastError)
  {
    if( lastError == ERROR_IO_PENDING)
      return ERROR_IO_PENDING;

    UInt32 lerr = _lastError;

    if( lerr == 0 || lerr == ERROR_IO_PENDING)
      _lastError = lastError;

    return lastError;
  }

  /// <summary>
  /// Runs on the reader thread with the device as param; the finally block logs the exit and
  /// _lastError even when Read throws.
  /// </summary>
  protected static void ReadLoop(object param)
  {
    CommunicationsDevice_SerialBase comm = (CommunicationsDevice_SerialBase) param;

    try
    {
      NodeTalk2500.LogSerialOp("ReadLoop enter, TID="+Thread.CurrentThread.ManagedThreadId);

      // Signalled before the first Read, so Open returns even if that Read blocks.
      comm.readThreadStartEvent_.Set();

      while( !comm.done_)
      {
        if(!comm.Read())
          break;
      }

    }
    finally
    {
      NodeTalk2500.LogSerialOp("ReadLoop exit, TID="+Thread.CurrentThread.ManagedThreadId); // easily delineate the start/end of this method when multiple instances are running (multiple COM ports)
      Utility.Logger.LogDebug(string.Format("ReadLoop(): _lastError = {0}: {1}",comm._lastError,NodeTalk2500.ErrorText(comm._lastError)));
    }

  }

  [return: MarshalAs(UnmanagedType.U1)]
  protected unsafe bool CancelIo(string msg)
  {
    NodeTalk2500.LogSerialOp(msg+" CancelIo");

    // cancel current IO
    if( NodeTalk2500.CancelIo((void*)comPort_)==0)
    {
      // GetLastError is read immediately after the failed call, before logging can change it.
      Utility.Logger.LogError(string.Format("CancelIo error: {0}",NodeTalk2500.ErrorText(SetLastError(NodeTalk2500.GetLastError()))));
      return false;
    }

    return true; // success
  }

  [return: MarshalAs(UnmanagedType.U1)]
  protected unsafe bool PurgeComm(string msg)
  {
    NodeTalk2500.LogSerialOp(msg+" PurgeComm");

    // abort pending IO
    if( NodeTalk2500.PurgeComm((void*)comPort_, PURGE_TXABORT|PURGE_RXABORT)==0)
    {
      Utility.Logger.LogError(string.Format("PurgeComm error: {0}",NodeTalk2500.ErrorText(SetLastError(NodeTalk2500.GetLastError()))));
      return false;
    }

    return true; // success
  }

  /// <summary>
  /// PurgeComm is skipped when CancelIo fails, so a false result can come from either step.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected bool CancelAndPurge(string msg)
  {
    if( !CancelIo(msg))
      return false; // error info is logged by api functions

    return PurgeComm(msg);
  }

  // allow users to handle this event
  protected EventHandler<CommunicationsDevice_Serial_CommError_EventArgs> commErrorEventDelegate;

  public event EventHandler<CommunicationsDevice_Serial_CommError_EventArgs> commErrorEvent
  {
    // Handlers are kept in commErrorEventDelegate so that raise_commErrorEvent can invoke them.
    add { commErrorEventDelegate = ( EventHandler<CommunicationsDevice_Serial_CommError_EventArgs>) Delegate.Combine(commErrorEventDelegate,value);}
    remove { commErrorEventDelegate = ( EventHandler<CommunicationsDevice_Serial_CommError_EventArgs>) Delegate.Remove(commErrorEventDelegate,value);}
  }

  /// <summary>
  /// Invokes every subscribed handler in order and does nothing when there are none.
  /// </summary>
  public void raise_commErrorEvent(object obj, CommunicationsDevice_Serial_CommError_EventArgs args)
  {
    if( commErrorEventDelegate!=null)
      commErrorEventDelegate(obj,args);
  }

  private unsafe void ReleaseResources()
  {
    // Close() stops the reader and closes the port before impl_ is freed; if the reader does not
    // stop in time, impl_ is kept, so the thread never reads a deleted impl_.
    if( !Close())
      return;

    var  pImpl = impl_;

    if( pImpl!=null)
    {
      // The native cleanup runs before the object's memory is deleted.
      NodeTalk2500.DisposeSerialBase(pImpl);
      NodeTalk2500.delete(pImpl);
    }
  }

// getters and setters that have to handle marshalling
public UInt32 ReadTimeout
{
set { readTimeout_ = value; }
get { return readTimeout_; }
}

public UInt32 WriteTimeout
{
set { writeTimeout_ = value; }
get { return writeTimeout_; }
}

/// <summary>
/// The U1 attributes marshal these bools as a single byte.
/// </summary>
public bool RTSControl
{
[param: MarshalAs(UnmanagedType.U1)]
set { RTSControl_ = value; }
[return: MarshalAs(UnmanagedType.U1)]
get { return RTSControl_; }
}

public bool DTRControl
{
[param: MarshalAs(UnmanagedType.U1)]
set { DTRControl_ = value; }
[return: MarshalAs(UnmanagedType.U1)]
get { return DTRControl_; }
}

public bool Parity
{
[param: MarshalAs(UnmanagedType.U1)]
set { parity_  = value; }
[return: MarshalAs(UnmanagedType.U1)]
get { return parity_; }
}

// open the port
[return: MarshalAs(UnmanagedType.U1)]
public override bool Open()
{
// If OpenPort fails, no thread is started and done_ keeps its value from the last Close.
if( !OpenPort())
  return false;

// Must be cleared before the thread starts; otherwise a reopen after Close would leave ReadLoop
// exiting at once.
done_ = false;

{ // create read thread

ParameterizedThreadStart start = new ParameterizedThreadStart(ReadLoop);
if( start==null)
  {
  Utility.Logger.LogError("Cannot create ParameterizedThreadStart");
  return false;
  }

readThread_ = new Thread(start);
if( readThread_==null)
  {
  Utility.Logger.LogError("Cannot create Thread");
  return false;
  }
// ReadLoop casts this argument back to the device.
readThread_.Start(this);
} // create read thread

// await thread entry so our first read always has a worker thread available
readThreadStartEvent_.WaitOne();
 
return true;
} // func Open


/// <summary>
/// Returns false when the reader fails to exit in time. In that case readThread_ stays set, which
/// makes ReleaseResources keep impl_ and lets a later Close join the same thread.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
public override bool Close()
{
// wait for thread exit
done_ = true;

var readThread = readThread_;

if( readThread!=null)
{
if( !readThread.Join((int)stopThreadTimeout_))
  {
    // The port is closed even when the reader has not stopped.
    ClosePort();

    Utility.Logger.LogError("Thread did not terminate before timeout");

  return false;
  }
// Cleared so that a second Close skips the join.
readThread_ = null;
}


// Both subclasses ignore a second ClosePort call: the serial class tests serialPort_ for null and
// the modem class tests comPort_ for the MaxValue marker.
ClosePort();

return true;
} // Close()

[return: MarshalAs(UnmanagedType.U1)]
public override bool Write(byte[] data)
{
// Write sends nothing when ClearCommError fails.
if( !ClearCommError("Write>"))
  return false;

return WriteData(data,0);
} // Write(byte[] data)

[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
protected override void Dispose( [MarshalAs(UnmanagedType.U1)]bool disposing )
{
// The nested finally blocks run each later step even if an earlier one throws, in this order:
// native resources, base, mutex, event.
if( disposing) {
 try { ReleaseResources(); }
 finally {
try { base.Dispose(disposing); }
finally {
try { _logMutex.Dispose(); }
finally {
readThreadStartEvent_.Dispose();}}}}
else base.Dispose(disposing);
}
}

public partial class CommunicationsDevice_Serial : CommunicationsDevice_SerialBase
{
  // close the port
  protected override unsafe void ClosePort()
  {
    var port = serialPort_;

    // A null port marks a closed port, so calling ClosePort twice closes the port only once.
    if( port!=null)
    {
      if( NodeTalk2500.serialOpLogEnabled)
      {
        Utility.Logger.LogDebug("ClosePort>Close");
      }
      // Both the port and its stream are cleared so the null check blocks a repeat close.
      port.Close();
      serialPort_ = null;
      portStream_ = null;
      }
  } // func ClosePort

  public override string Type()
  {
    return "Direct";
  }

  public string Port
  {
    get { return port_; }
    set { port_ = value; }
  }

  public UInt32 BaudRate
  {
    get { return baudRate_; }
    set { baudRate_ = value; }
  }

} // class CommunicationsDevice_Serial


public partial class CommunicationsDevice_TAPI : CommunicationsDevice_SerialBase
{
  protected string modem_ = null;
  protected string phoneNumber_ = null;
  protected UInt32 computerToModemBaudRate_ = 9600;
  protected UInt32 modemToModemBaudRate_ = 9600;

  protected override unsafe void ClosePort()
  {
    // A value other than UInt32.MaxValue means a modem connection is open; the stream is closed
    // and the marker is reset before TAPIDisconnect and then TAPIStop.
    UInt32 port = comPort_;

    if( port!=UInt32.MaxValue)
    {

      portStream_.Close();
      portStream_ = null;
      comPort_ = UInt32.MaxValue;
      NodeTalk2500.TAPIDisconnect();
      NodeTalk2500.TAPIStop();
    }
  }


  public override string Type()
  {
    return "Modem";
  }

  public string Modem 
  {
     get { return modem_; }
     set { modem_ = value; }
  }

  public string PhoneNumber
  {
     get { return phoneNumber_; }
     set { phoneNumber_ = value; }
  }

  public UInt32 ComputerToModemBaudRate
  {
  get { return computerToModemBaudRate_; }
  }

  public UInt32 ModemToModemBaudRate
  {
  get { return modemToModemBaudRate_; }
  }


} // class CommunicationsDevice_TAPI
}// namespace NodeTalk2
