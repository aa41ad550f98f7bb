/*
 * Holds a set of communication settings as plain fields behind virtual properties: a port type
 * plus timeouts, retry limits, delays and record counts. Nothing is read from or written to any
 * store here. Each value starts at the default for its type, zero for the integers, until a caller
 * sets it, and no setter checks ranges or units.
 */
using System;

using LorsaNor;

namespace TelnovexAPI
{
  public class NetSvrWrapper
  {
    /// <summary>
    /// Nested status values Idle, Working, Success and Failure; the enum's default is Idle, the
    /// first member at zero.
    /// </summary>
    public enum Status
    {
      Idle,
      Working,
      Success,
      Failure
    }

    #region Properties

    /// <summary>
    /// Starts as the enum value zero, whatever member that is, until CommPortType is set.
    /// </summary>
    private ENUM_COMM_PORT_TYPE_EX m_commPortType;
    private 
    Int32 m_packetDelay;

    private Int32 m_networkLimit;

    private Int32 m_networkTimeout;

    private Int32 m_retryCount;

    private Int32 m_spaceErrorRetryLimit;

    private Int32 m_historyLimit;

    private Int32 m_fileTransferLimit;

    private Int32 m_interPacketTimeout;

    private Int32 m_fileOkRetryLimit;

    private Int32 m_fileOkTimeout;

    private Int32 m_lonTalkDirectTimeout;

    private Int32 m_lonTalkModemTimeout;

    private Int32 m_backgroundFrequency;

    private Int32 m_interrogationRecordCount;
    #endregion

    /// <summary>
    /// Creates the settings with every field at its default; callers set each property they need.
    /// </summary>
    public NetSvrWrapper()
    { }

    public virtual ENUM_COMM_PORT_TYPE_EX CommPortType
    {
      get { return m_commPortType; }
      set { m_commPortType = value; }
    }

    /// <summary>
    /// Like every property below, a plain pass-through: negative or very large values are stored as
    /// given.
    /// </summary>
    public virtual Int32 PacketDelay
    {
      get { return m_packetDelay; }
      set { m_packetDelay = value; }
    }

    public virtual Int32 NetworkLimit
    {
      get { return m_networkLimit; }
      set { m_networkLimit = value; }
    }

    public virtual Int32 NetworkTimeout
    {
      get { return m_networkTimeout; }
      set { m_networkTimeout = value; }
    }

    public virtual Int32 RetryCount
    {
      get { return m_retryCount; }
      set { m_retryCount = value; }
    }

    public virtual Int32 SpaceErrorRetryLimit
    {
      get { return m_spaceErrorRetryLimit; }
      set { m_spaceErrorRetryLimit = value; }
    }

    public virtual Int32 HistoryLimit
    {
      get { return m_historyLimit; }
      set {m_historyLimit = value;}
    }

    public virtual Int32 FileTransferLimit
    {
      get { return m_fileTransferLimit; }
      set { m_fileTransferLimit = value; }
    }

    public virtual Int32 InterPacketTimeout
    {
      get { return m_interPacketTimeout; }
      set {m_interPacketTimeout = value;}
    }

    /// <summary>
    /// The FILEOK pair follows the same pattern, storing the retry limit and the timeout in
    /// separate fields.
    /// </summary>
    public virtual Int32 FILEOKRetryLimit
    {
      get { return m_fileOkRetryLimit; }
      set { m_fileOkRetryLimit = value; }
    }

    public virtual Int32 FILEOKTimeout
    {
      get { return m_fileOkTimeout; }
      set { m_fileOkTimeout = value; }
    }

    public virtual Int32 LonTalkDirectTimeout
    {
      get { return m_lonTalkDirectTimeout; }
      set {m_lonTalkDirectTimeout = value;}
    }

    public virtual Int32 LonTalkModemTimeout 
    {
      get { return m_lonTalkModemTimeout; }
      set {m_lonTalkModemTimeout = value;}
    }

    public virtual Int32 BackgroundFrequency
    {
      get { return m_backgroundFrequency; }
      set { m_backgroundFrequency = value; }
    }

    public virtual Int32 InterrogationRecordCount
    {
      get { return m_interrogationRecordCount; }
      set { m_interrogationRecordCount = value; }
    }

    public virtual void Connect(Boolean synchronous)
    {
    }
  }
}
