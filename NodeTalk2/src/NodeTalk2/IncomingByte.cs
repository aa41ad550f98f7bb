using System;

namespace NodeTalk2
{
  /// <summary>
  /// a received byte together with the time it arrived
  /// </summary>
  internal struct IncomingByte
  {
    private DateTime timestamp_;
    private byte value_;

    /// <summary>
    /// All bytes from one serial read share a single timestamp, taken when the batch was queued.
    /// </summary>
    public IncomingByte(DateTime timestamp, byte value)
    {
      timestamp_ = timestamp;
      value_ = value;
    } // IncomingByte

    /// <summary>
    /// Used to measure the time between alerts, so it reflects queue time rather than decode time.
    /// </summary>
    public DateTime Timestamp { get { return timestamp_; } }

    public byte Value { get { return value_; } }
  } // IncomingByte
} // NodeTalk2
