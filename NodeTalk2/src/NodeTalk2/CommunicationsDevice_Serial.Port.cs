using System;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace NodeTalk2
{
// Port I/O of the serial devices, on managed streams in place of the native overlapped calls.
public abstract partial class CommunicationsDevice_SerialBase
{
  // the open port's stream; null while closed
  protected Stream portStream_ = null;

  // line errors (CE_ bits) seen since the last ClearCommError
  protected int commErrors_ = 0;

  private readonly byte[] readBuffer_ = new byte[4096];

  protected CommunicationsDevice_SerialBase()
  {
    charData_ = new byte[1];
  }

  /// <summary>
  /// Waits up to the port's read timeout for bytes and hands them to the subscribers. True when
  /// the read timed out or delivered; false once the port is closed or fails.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected bool Read()
  {
    var stream = portStream_;
    if( stream==null)
      return false;
    try
    {
      int n = stream.Read(readBuffer_, 0, readBuffer_.Length);
      if( n<=0)
        return false;
      byte[] data = new byte[n];
      Array.Copy(readBuffer_, data, n);
      DataRead(data);
      return true;
    }
    catch( TimeoutException)
    {
      return true;
    }
    catch( Exception ex)
    {
      if( !done_)
        Utility.Logger.LogError(string.Format("Read error on {0}: {1}", port_, ex.Message));
      return false;
    }
  }

  /// <summary>
  /// A write that times out is tried again while retry is below writeRetryCount_.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected bool WriteData(byte[] data, UInt32 retry)
  {
    var stream = portStream_;
    if( stream==null)
      return false;
    try
    {
      if( enableSerialLog_)
        Utility.Logger.LogDebug(string.Format("{0} write: {1}", Type(), BitConverter.ToString(data)));
      stream.Write(data, 0, data.Length);
      return true;
    }
    catch( TimeoutException)
    {
      if( retry<writeRetryCount_)
        return WriteData(data, retry+1);
      Utility.Logger.LogError(string.Format("Write timed out on {0}", port_));
      return false;
    }
    catch( Exception ex)
    {
      Utility.Logger.LogError(string.Format("Write error on {0}: {1}", port_, ex.Message));
      return false;
    }
  }

  /// <summary>
  /// Reports the line errors seen since the last call through commErrorEvent. False when the port
  /// is not open.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected bool ClearCommError(string msg)
  {
    NodeTalk2500.LogSerialOp(msg+"ClearCommError");
    if( portStream_==null)
    {
      Utility.Logger.LogError(msg+" port is not open");
      return false;
    }
    UInt32 errors = (UInt32)Interlocked.Exchange(ref commErrors_, 0);
    if( errors!=0)
    {
      Utility.Logger.LogError(string.Format("{0} line errors {1:X}", msg, errors));
      raise_commErrorEvent(this, new CommunicationsDevice_Serial_CommError_EventArgs(errors));
    }
    return true;
  }
}

public partial class CommunicationsDevice_Serial
{
  protected SerialPort serialPort_ = null;

  /// <summary>
  /// Opens port_ (e.g. "COM1") at baudRate_, 8 data bits, one stop bit, even parity when Parity is
  /// set. A read waits at most ReadTimeout ms, half a second when none is set, so the read loop
  /// sees Close.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected override bool OpenPort()
  {
    NodeTalk2500.InitSerialOpLogging();
    SerialPort port = null;
    try
    {
      port = new SerialPort(port_, (int)baudRate_, parity_ ? System.IO.Ports.Parity.Even : System.IO.Ports.Parity.None, 8, StopBits.One);
      port.RtsEnable = RTSControl_;
      port.DtrEnable = DTRControl_;
      port.ReadTimeout = readTimeout_!=0 ? (int)readTimeout_ : 500;
      port.WriteTimeout = writeTimeout_!=0 ? (int)writeTimeout_ : SerialPort.InfiniteTimeout;
      port.ErrorReceived += (sender, e) => commErrors_ |= (int)e.EventType;
      NodeTalk2500.LogSerialOp("OpenPort>Open "+port_);
      port.Open();
      serialPort_ = port;
      portStream_ = port.BaseStream;
      return true;
    }
    catch( Exception ex)
    {
      if( port!=null)
        port.Dispose();
      Utility.Logger.LogError(string.Format("Cannot open {0}: {1}", port_, ex.Message));
      return false;
    }
  }
}

public partial class CommunicationsDevice_TAPI
{
  /// <summary>
  /// Finds the telephony line of Modem, dials PhoneNumber on it and talks through the COM handle of
  /// the call.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected override unsafe bool OpenPort()
  {
    uint count = NodeTalk2500.TAPIGetAddressCount();
    char* name = stackalloc char[256];
    int lineInfo = 0;
    uint address = 0;
    for( ; address<count; ++address)
    {
      if( NodeTalk2500.TAPIGetAddressInfo(address, name, 256, &lineInfo) && new string(name)==modem_)
        break;
    }
    if( address>=count)
    {
      Utility.Logger.LogError(string.Format("No telephony line for modem \"{0}\"", modem_));
      NodeTalk2500.TAPIStop();
      return false;
    }

    int called;
    fixed( char* number = phoneNumber_)
      called = NodeTalk2500.TAPICall(address, number, phoneNumber_.Length);
    if( called==0)
    {
      Utility.Logger.LogError(string.Format("Cannot call {0} on modem \"{1}\"", phoneNumber_, modem_));
      NodeTalk2500.TAPIStop();
      return false;
    }

    comPort_ = NodeTalk2500.TAPIGetCOMHandle();
    uint computerToModem = 0;
    uint modemToModem = 0;
    NodeTalk2500.TAPIGetConnectionInfo(address, &computerToModem, &modemToModem);
    computerToModemBaudRate_ = computerToModem;
    modemToModemBaudRate_ = modemToModem;
    portStream_ = new FileStream(new SafeFileHandle(new IntPtr(comPort_), true), FileAccess.ReadWrite, 1);
    return true;
  }
}
}
