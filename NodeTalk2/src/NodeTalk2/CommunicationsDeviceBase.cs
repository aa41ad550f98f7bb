/*
 * Defines the operations each concrete link must supply and the shared path for incoming bytes.
 * Subclasses pass each chunk they read to DataRead, which logs it when enabled, adds its length to
 * _unprocessedBytes and raises dataReceivedEvent. Consumers call ProcessBytes as they handle
 * bytes, which lowers that count again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using Utility;

namespace NodeTalk2
{
  /// <summary>
  /// Base class for a communications device
  /// </summary>
  public abstract class CommunicationsDeviceBase : IDisposable
  {
    protected EventHandler<CommunicationsDevice_DataReceived_EventArgs> dataReceivedEventDelegate;
    /// <summary>
    /// Must hold at least one element before Write(byte) is used, because this class never
    /// allocates it.
    /// </summary>
    protected byte[] charData_;
    protected bool enableSerialLog_;
    protected int extendedError_;
    protected readonly Mutex _unprocessedBytesMutex;
    protected uint _unprocessedBytes;
    protected bool _enableThrottling;

    protected CommunicationsDeviceBase()
    {
      _unprocessedBytesMutex = new Mutex();
    }

    public abstract bool Open();
    public abstract bool Close();
    public abstract bool Write(byte[] data);
    public abstract string Type();

    /// <summary>
    /// Sends one byte by placing it in charData_[0] and passing the whole charData_ array to the
    /// abstract Write.
    /// </summary>
    public bool Write(byte val)
    {
      charData_[0] = val;
      return Write(charData_);
    }

    public bool EnableSerialLog
    {
      set { enableSerialLog_ = value; }
    }

    public int ExtendedError
    {
      get
      {
        return extendedError_;
      }
    }

    public bool EnableThrottling
    {
      set
      {
        _enableThrottling = value;
      }
    }

    /// <summary>
    /// Clamps at zero: taking off 10 when only 6 are counted leaves 0 instead of wrapping the
    /// unsigned value to a huge number.
    /// </summary>
    public void ProcessBytes(uint b)
    {
      using (MutexLock mutexLock = new MutexLock(_unprocessedBytesMutex, -1))
      {
        uint unprocessedBytes = _unprocessedBytes;
        if (b > unprocessedBytes)
          _unprocessedBytes = 0;
        else
          _unprocessedBytes = unprocessedBytes - b;
      }
    }

    /// <summary>
    /// Hands bytes read from the link to the subscribers and counts them as unprocessed until
    /// ProcessBytes takes them off. With throttling on, the reader pauses a little after each read
    /// while more than 4096 bytes wait to be processed.
    /// </summary>
    protected void DataRead(byte[] data)
    {
      if (enableSerialLog_)
        Logger.LogDebug(string.Format("{0} read: {1}", Type(), BitConverter.ToString(data)));
      using (MutexLock mutexLock = new MutexLock(_unprocessedBytesMutex, -1))
      {
        _unprocessedBytes += (uint)data.Length;
      }
      raise_dataReceivedEvent(this, new CommunicationsDevice_DataReceived_EventArgs(data));
      if (_enableThrottling && _unprocessedBytes > 4096)
        Thread.Sleep(50);
    }

    /// <summary>
    /// The explicit accessors combine and remove handlers on the stored delegate, so raising the
    /// event invokes every subscriber in the order they subscribed.
    /// </summary>
    public event EventHandler<CommunicationsDevice_DataReceived_EventArgs> dataReceivedEvent
    {
      add
      {
        dataReceivedEventDelegate = (EventHandler<CommunicationsDevice_DataReceived_EventArgs>)Delegate.Combine(dataReceivedEventDelegate, value);
      }
      remove
      {
        dataReceivedEventDelegate = (EventHandler<CommunicationsDevice_DataReceived_EventArgs>)Delegate.Remove(dataReceivedEventDelegate, value);
      }
    }

    /// <summary>
    /// Handlers run synchronously on the caller's thread, so DataRead does not return, or throttle,
    /// until every subscriber has finished.
    /// </summary>
    public void raise_dataReceivedEvent(object obj, CommunicationsDevice_DataReceived_EventArgs args)
    {
      if (dataReceivedEventDelegate != null)
      {
        dataReceivedEventDelegate(obj, args);
      }
    }

    public void Cleanup()
    {
    }

    /// <summary>
    /// Disposes the mutex that guards _unprocessedBytes when called from Dispose.
    /// </summary>
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        try
        {
        }
        finally
        {
          _unprocessedBytesMutex.Dispose();
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
