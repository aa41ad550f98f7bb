using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace NodeTalk2
{
// Socket I/O of the TCP device on System.Net.Sockets in place of Winsock.
public partial class CommunicationsDevice_TCP
{
  // the connected socket; socket_ holds its handle
  protected Socket tcpSocket_ = null;

  private readonly byte[] readBuffer_ = new byte[4096];

  public CommunicationsDevice_TCP()
  {
    charData_ = new byte[1];
  }

  /// <summary>
  /// Connects to Address:Port, trying each address the name resolves to, and starts the read
  /// thread.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Open()
  {
    try
    {
      Socket socket = null;
      foreach( IPAddress ip in Dns.GetHostAddresses(address_))
      {
        socket = new Socket(ip.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        try
        {
          socket.Connect(ip, port_);
          break;
        }
        catch( System.Net.Sockets.SocketException)
        {
          socket.Close();
          socket = null;
        }
      }
      if( socket==null)
        throw new SocketException("Cannot connect to {0}:{1}", address_, port_);

      socket.NoDelay = true;
      tcpSocket_ = socket;
      socket_ = (uint)socket.Handle.ToInt64();
    }
    catch( Exception ex)
    {
      Utility.Logger.LogError(ex.Message);
      return false;
    }

    done_ = false;
    readThread_ = new Thread(new ParameterizedThreadStart(ReadLoop));
    readThread_.Start(this);

    // await thread entry so our first read always has a worker thread available
    readThreadStartEvent_.WaitOne();

    return true;
  }

  [return: MarshalAs(UnmanagedType.U1)]
  public override bool Write(byte[] data)
  {
    var socket = tcpSocket_;
    if( socket==null)
      return false;
    try
    {
      if( enableSerialLog_)
        Utility.Logger.LogDebug(string.Format("{0} write: {1}", Type(), BitConverter.ToString(data)));
      socket.Send(data);
      return true;
    }
    catch( Exception ex)
    {
      Utility.Logger.LogError(string.Format("Send to {0}:{1} failed: {2}", address_, port_, ex.Message));
      return false;
    }
  }

  /// <summary>
  /// Waits up to half a second for bytes and hands them to the subscribers. True when the wait
  /// ended or delivered; false once the socket is closed, fails or the peer hangs up.
  /// </summary>
  [return: MarshalAs(UnmanagedType.U1)]
  protected bool Read()
  {
    var socket = tcpSocket_;
    if( socket==null)
      return false;
    try
    {
      if( !socket.Poll(500000, SelectMode.SelectRead))
        return true;
      int n = socket.Receive(readBuffer_);
      if( n==0)
      {
        Utility.Logger.LogDebug(string.Format("{0}:{1} closed the connection", address_, port_));
        return false;
      }
      byte[] data = new byte[n];
      Array.Copy(readBuffer_, data, n);
      DataRead(data);
      return true;
    }
    catch( Exception ex)
    {
      if( !done_)
        Utility.Logger.LogError(string.Format("Receive from {0}:{1} failed: {2}", address_, port_, ex.Message));
      return false;
    }
  }
}
}
