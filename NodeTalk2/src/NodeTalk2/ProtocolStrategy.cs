/*
 * Holds the state a concrete protocol needs to turn raw device bytes into messages: the
 * frame-parsing state, a 256-byte receive buffer with its index, length and command byte, and
 * counters of good and bad messages. Subclasses implement OnSerialData to parse incoming chunks
 * and SendMessage to send, and can hand finished messages to subscribers through
 * raise_messageReceivedEvent.
 */
using System;
using System.Collections.Generic;

namespace NodeTalk2
{
  /// <summary>
  /// Base class that processes bytes received from the serial port.
  /// </summary>
  public abstract class ProtocolStrategy : IDisposable
  {
    protected MessageState messageState_;
    protected AggregatorState aggregatorState_;
    protected CommunicationsDeviceBase communicationsDevice_;
    protected uint badMessageCount_;
    protected uint goodMessageCount_;
    protected byte[] arrivingMessageData_;
    /// <summary>
    /// Being a byte, this index covers positions 0 to 255, which is exactly the range of the
    /// 256-entry receive buffer.
    /// </summary>
    protected byte arrivingMessageDataIndex_;
    protected byte arrivingMessageLength_;
    protected byte arrivingMessageCommand_;
    protected bool enableSerialLog_;
    protected EventHandler<Message_EventArgs> messageReceivedEventDelegate;

    public abstract void OnSerialData(byte[] data);
    public abstract bool SendMessage(byte[] message, ref bool done);

    public ProtocolStrategy(CommunicationsDeviceBase communicationsDevice)
    {
      // A new strategy starts out waiting for the sync byte of a frame, with the aggregator idle.
      messageState_ = MessageState.Sync;
      aggregatorState_ = AggregatorState.Idle;
      communicationsDevice_ = communicationsDevice;
      badMessageCount_ = 0;
      goodMessageCount_ = 0;
      arrivingMessageData_ = null;
      // The 256 entries match the range of the byte-sized arrivingMessageDataIndex_ and
      // arrivingMessageLength_.
      arrivingMessageData_ = new byte[256];
    }

    /// <summary>
    /// Only drops the receive buffer; the device passed to the constructor is not disposed here.
    /// </summary>
    private void Cleanup()
    {
      arrivingMessageData_ = null;
    }

    public event EventHandler<Message_EventArgs> messageReceivedEvent
    {
      add
      {
        messageReceivedEventDelegate = (EventHandler<Message_EventArgs>)Delegate.Combine(messageReceivedEventDelegate, value);
      }
      remove
      {
        messageReceivedEventDelegate = (EventHandler<Message_EventArgs>)Delegate.Remove(messageReceivedEventDelegate, value);
      }
    }

    /// <summary>
    /// Subscribers run synchronously on the thread that calls this.
    /// </summary>
    public void raise_messageReceivedEvent(object obj, Message_EventArgs args)
    {
      if (messageReceivedEventDelegate != null)
      {
        messageReceivedEventDelegate(obj, args);
      }
    }

    public uint BadMessageCount
    {
      get { return badMessageCount_; }
    }

    public uint GoodMessageCount
    {
      get { return goodMessageCount_; }
    }

    public bool EnableSerialLog
    {
      set { enableSerialLog_ = value; }
    }


    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Cleanup();
      }
    }
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
