/*
 * Carries one decoded SLTA message as event data, raised by the strategies once a frame's checksum
 * matches.
 */
using System;

namespace NodeTalk2
{
  public class Message_EventArgs : EventArgs
  {
    /// <summary>
    /// Set once by the constructor and never replaced.
    /// </summary>
    private readonly SLTAMessage sltaMessage_;

    public Message_EventArgs(SLTAMessage sltaMessage)
    {
      sltaMessage_ = sltaMessage;
    } // Message_EventArgs

    public SLTAMessage Message { get { return sltaMessage_; } }
  } // Message_EventArgs
} // NodeTalk2
