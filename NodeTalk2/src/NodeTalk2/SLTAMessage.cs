/*
 * Represents one command byte with its payload, stamped with the local creation time and a key
 * taken from a static counter, and collects the messages that come back in response. Disposing a
 * message disposes each non-null response in its list.
 */
using System;
using System.Collections.Generic;

namespace NodeTalk2
{
  public class SLTAMessage : IDisposable
  {
    /// <summary>
    /// Shared by all instances: each constructor takes the current value and then increments it, so
    /// keys start at 0 and wrap around after uint.MaxValue.
    /// </summary>
    private static uint keyPool_ = 0;
    private byte command_;
    private byte[] data_;
    private DateTime timestamp_;
    private uint key_;
    private readonly List<SLTAMessage> responses_; // list of responses from devices



    public SLTAMessage(byte command, byte[] data)
    {
      command_ = command;
      // The array is kept as given, not copied, so later changes the caller makes to it show
      // through Data.
      data_ = data;
      timestamp_ = DateTime.Now;
      key_ = keyPool_++;
      responses_ = new List<SLTAMessage>();
    }

    private void Cleanup()
    {
      data_ = null;
      foreach (SLTAMessage responseMessage in responses_)
      {
        if (responseMessage != null)
          responseMessage.Dispose();
      }
    }


    public byte Command
    {
      get { return command_; }
    }

    public byte[] Data
    {
      get { return data_; }
    }

    public DateTime Timestamp
    {
      get { return timestamp_; }
    }

    public uint Key
    {
      get { return key_; }
    }

    public void AddResponse(SLTAMessage responseMessage)
    {
      responses_.Add(responseMessage);
    }


    /// <summary>
    /// Returns the live list, so callers can add or remove responses directly.
    /// </summary>
    public List<SLTAMessage> Responses
    {
      get { return responses_; }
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
