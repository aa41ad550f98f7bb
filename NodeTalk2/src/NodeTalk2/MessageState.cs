namespace NodeTalk2
{
  /// <summary>
  /// Where the link-layer decoder is in a frame: sync (1), length, complement of the length,
  /// command, data, checksum.
  /// </summary>
  public enum MessageState
  {
    Sync,
    MessageStarted,
    LengthReceived,
    CommandReceived,
    DataReceived,
    CheckSumValid
  }

  /// <summary>
  /// Idle: incoming bytes go straight to the decoder. Sending: they are only queued while an alert
  /// waits for its ack.
  /// </summary>
  public enum AggregatorState
  {
    Idle,
    Sending
  }
}
