using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

#pragma warning disable 1591

namespace NodeTalk2
{
  /// <summary>
  /// This communication protocol operates as follows:
  /// Node address: SLTA Protocol, 76800 baud, must send an SLTA_SYNC_CHAR (data 1) 
  /// which is ACK'ed with an SLTA_ALERT_ACK (data 254), then sends 
  /// messages with framing with no additional ACKs.
  /// </summary>
  public partial class AlertAckStrategy : ProtocolStrategy
  {
    private DateTime lastAlert_;
    private uint alertAckTimeout_;

    private uint maxRetries_;

    // Messages from the UART are dumped into a list guarded by the mutex
    private readonly List<IncomingByte> incomingData_;
    private readonly Mutex incomingDataMutex_;

    /// <summary>
    /// Set after sending a message whose first byte is 1, so a quick second 1 from the node can be
    /// read as a length byte.
    /// </summary>
    private bool expectingLength1Message_;

    /// <summary>
    /// alertAckTimeout is in milliseconds; maxRetries is how many alerts go unanswered before a send
    /// gives up.
    /// </summary>
    public AlertAckStrategy(CommunicationsDeviceBase communicationsDevice, uint alertAckTimeout, uint maxRetries) :
      base(communicationsDevice)
    {
      alertAckTimeout_ = alertAckTimeout;
      maxRetries_ = maxRetries;
      incomingData_ = new List<IncomingByte>();
      incomingDataMutex_ = new Mutex();
    }
    
    /// <summary>
    /// process incoming data; the caller holds the mutex
    /// </summary>
    private void ProcessIncomingData()
    {
      // Drains the queue fully; every byte goes through the state machine in arrival order, even
      // after a decode error.
      if (incomingData_.Count > 0) 
      // parse through the complete incoming message package
      {
        do
        {
          IncomingByte @byte = incomingData_[0];
          incomingData_.RemoveAt(0);

          DecodeLinkLayerMessage(@byte);
        } while (incomingData_.Count > 0);
      }
    } // ProcessIncomingData

    /// <summary>
    /// decode an incoming message
    /// </summary>
    /// <param name="byte"></param>
    /// <returns>true if the message was good</returns>
    private bool DecodeLinkLayerMessage(IncomingByte @byte)
    {
      byte newByte = @byte.Value;

      switch (messageState_)
      {
        case MessageState.Sync:
          {
            // A 1 in Sync is an alert; answering with 254 lets the node go on sending its frame.
            if (newByte == 1)
            {
              // a sync char is expected as the first byte of a message from a node we can send data to
              if (!communicationsDevice_.Write((byte)254))
              {
                Utility.Logger.LogError("DecodeLinkLayerMessage: Cannot send ALERT_ACK");
                return false;
              }
              else
              {
                // Records the alert time so a later 1 can be judged as a new alert or as a length
                // byte.
                lastAlert_ = @byte.Timestamp;

                messageState_ = MessageState.MessageStarted;
              } // Did Send ALERT_ACK
            }
            else
            {
              // Any other byte is dropped and the decoder stays in Sync until the next 1.
              messageState_ = MessageState.Sync;

              sbyte c = (sbyte)' ';

              // is the received byte printable?
              if ((newByte >= ' ') && (newByte <= '~'))
                c = (sbyte)newByte;

              Utility.Logger.LogDebug(string.Format("AlertAckStrategy::DecodeLinkLayerMessage - expected ALERT, received {0:X2} {1}", newByte, Convert.ToChar(c)));
              badMessageCount_++;

              return false;   // done processing, error return
            } // received SLTA_SYNC_CHAR

            break;
          }
        case MessageState.MessageStarted:
          {
            TimeSpan timeSinceLastAlert = @byte.Timestamp - lastAlert_;

            if (newByte == 1)
            {
              // we received another alert - see whether it's a bona fide alert or just an extra command 1 that got sent
              // since there were no bytes after the initial sync
              if (timeSinceLastAlert.TotalSeconds > 3 || !expectingLength1Message_)
              {
                // more than three seconds since we got an alert - it's a new alert (hopefully we didn't miss the start of a message)
                if (!communicationsDevice_.Write((byte)254))
                {
                  Utility.Logger.LogError("DecodeLinkLayerMessage: Cannot send ALERT_ACK");
                  return false;
                }
                else
                {
                  lastAlert_ = @byte.Timestamp;

                  messageState_ = MessageState.MessageStarted;

                  break;
                } // Did Send ALERT_ACK	
              }
              else
              {
                // got an alert less than three seconds ago - this must be an artifact of a message that was being sent - ignore it					
                expectingLength1Message_ = false;
              }
            }

            // process the SLTA length byte								
            arrivingMessageLength_ = newByte;
            messageState_ = MessageState.LengthReceived;
            break;
          }
        case MessageState.LengthReceived:
          {
            // Example: a length of 0x03 must be followed by 0xFC.
            byte notLength = (byte)~arrivingMessageLength_;

            // length of data not message received is the complement of the length of data in the message
            if (notLength != newByte)
            {
              Utility.Logger.LogDebug(String.Format("AlertAckStrategy::DecodeLinkLayerMessage - expected not_length of {0:X}, received {1:X}", notLength, newByte));
              messageState_ = MessageState.Sync;
              badMessageCount_++;

              return false;		// done processing, error return
            } // not_length error

            messageState_ = MessageState.CommandReceived;

            break;
          }
        case MessageState.CommandReceived:
          {
            arrivingMessageCommand_ = newByte;

            // The length counts the command byte, so one is taken off to leave the data count; a
            // length of 1 means no data and goes straight to the checksum.
            byte messageLength = (byte)(arrivingMessageLength_ - 1);
            arrivingMessageLength_ = messageLength;

            arrivingMessageDataIndex_ = 0;

            if (messageLength > 0)
              messageState_ = MessageState.DataReceived;
            else
              messageState_ = MessageState.CheckSumValid;

            break;
          }
        case MessageState.DataReceived:
          {
            // The index is not checked against the buffer size here, so the buffer must hold the
            // largest length the frame allows.
            arrivingMessageData_[arrivingMessageDataIndex_] = newByte;
            arrivingMessageDataIndex_++;

            // Counts down the data bytes left; at zero the next byte is the checksum.
            byte messageLength = (byte)(arrivingMessageLength_ - 1);
            arrivingMessageLength_ = messageLength;
            if (messageLength > 0)
              messageState_ = MessageState.DataReceived;
            else
              messageState_ = MessageState.CheckSumValid;

            break;
          }
        case MessageState.CheckSumValid:
          {
            int dataIndex;
            // The index equals the number of data bytes stored, which also sets the copy size
            // below.
            byte lengthReceived = arrivingMessageDataIndex_;
            arrivingMessageLength_ = lengthReceived;

            // calculate the checksum on the message as it comes so that when reception is complete we aren't chewing up CPU
            byte checksum = arrivingMessageCommand_;
            if (lengthReceived > 0)
            {
              for (dataIndex = 0; dataIndex < lengthReceived; dataIndex++)
              {
                checksum += arrivingMessageData_[dataIndex];
              }
            }

            // This is the two's complement of the byte sum, so command + data + checksum adds to 0
            // mod 256. Example: command 0x10 with data 0x20 sums to 0x30, giving 0xD0.
            byte expectedChecksum = (byte)~(checksum - 1);

            // the message is valid if the checksum matches the computed checksum
            if (expectedChecksum != newByte)
            {

              Utility.Logger.LogDebug(String.Format("AlertAckStrategy::DecodeLinkLayerMessage - expected checksum of {0:X}, received {1:X}", expectedChecksum, newByte));

              messageState_ = MessageState.Sync;
              badMessageCount_++;

              return false;		// done processing, error return
            } // checksum error

            if (enableSerialLog_)
            {
              Utility.Logger.LogDebug("AlertAckStrategy::DecodeLinkLayerMessage - received message is valid");
            } // serial log on

            // The decoder is back in Sync before the event is raised, so handlers see it ready for
            // a new frame.
            messageState_ = MessageState.Sync;
            goodMessageCount_++;

            // copy the data to a new byte array and construct an SLTA message for later use
            Byte[] messageData = new Byte[lengthReceived];
            Array.Copy(arrivingMessageData_, messageData, lengthReceived);

            SLTAMessage sltaMessage = new SLTAMessage(arrivingMessageCommand_, messageData);

            // send the new message to anyone who cares
            raise_messageReceivedEvent(this, new Message_EventArgs(sltaMessage));

            break;
          }
      } // switch

      return true;
    } // DecodeLinkLayerMessage

    /// <summary>
    /// queue serial data and pass it on to the state machine when idle
    /// </summary>
    /// <param name="data"></param>
    public override void OnSerialData(byte[] data)
    {
      // Timeout -1 waits without limit for the lock.
      using (MutexLock mutexLock = new MutexLock(incomingDataMutex_, -1))
      {
        DateTime timestamp = DateTime.Now;
        for (int byteIndex = 0; byteIndex < data.Length; ++byteIndex)
        {
          byte newByte = data[byteIndex];
          IncomingByte incomingByte = new IncomingByte(timestamp, newByte);
          incomingData_.Add(incomingByte);
        } // next byte
      } // mutex

      // While SendMessage is waiting for the alert ack, bytes are only queued, so SendMessage can
      // look for 254 before the decoder uses it.
      if (aggregatorState_ == AggregatorState.Idle)
      {
        using (MutexLock mutexLock = new MutexLock(incomingDataMutex_, -1))
        {
          // parse through the complete incoming message package
          ProcessIncomingData();
        } // mutex
      }

    } // OnSerialData

    /// <summary>
    /// Send a message, following the alert/alert-ack protocol
    /// </summary>
    /// <param name="message"></param>
    /// <param name="done"></param>
    /// <returns>true iff the message was sent</returns>
    /// <remarks>uses alertAckTimeout_ and maxRetries_</remarks>
    public override bool SendMessage(byte[] message, ref bool done)
    {
      // A done flag already set skips sending altogether.
      if (done)
        return false;

      // this loop will handle the protocol of sending an alert character
      // then waiting for the alertAckTimeout for an alertAck from the master,
      // if timeout is exceeded, another alert is sent and another alertAckTimeout is awaited
      // up to maxRetry times.

      // if we don't time out waiting for an aletAck, then the message will be sent and we are done

      do
      {
        // flush the serial buffer
        aggregatorState_ = AggregatorState.Idle;
        MessageState state;
        using (MutexLock mutexLock1 = new MutexLock(incomingDataMutex_, -1))
        {
          // Any queued bytes are decoded first, so a frame already arriving is not broken into by
          // our alert.
          ProcessIncomingData();
          state = messageState_;
        } // mutex

        // only start sending while no incoming message is in progress
        while (state == MessageState.Sync)
        {
          // Retries count only timeouts with no reply; a stray byte ends the inner loop on its
          // own.
          int retryCount = (int)maxRetries_;
          bool alertAckReceived;
          bool strayByteReceived = false;
          uint timeout;
          do
          {
            alertAckReceived = false;

            aggregatorState_ = AggregatorState.Sending;
            // send an alert; we don't know what state the node is in when it first wakes up
            // note that we don't wait for a network timeout just pound away at it until it
            // recognizes wake-up
            if (!communicationsDevice_.Write((byte)1))
            {
              Utility.Logger.LogDebug("SendMessage: Could not Write(ALERT)");
              return false;
            } // didn't write the alert

            // give the node a chance to answer the alert
            Utility.Timer timer = new Utility.Timer();
            // Polls every 10 ms until a byte arrives or the alert-ack timeout (in milliseconds)
            // runs out.
            for (timeout = alertAckTimeout_; timeout > 0;)
            {
              timer.Start();
              using (MutexLock mutexLock2 = new MutexLock(incomingDataMutex_, -1))
              {
                if (incomingData_.Count > 0)
                  break;
              } // mutex

              Thread.Sleep(10);

              uint elapsed = (uint)timer.ElapsedMS;
              timeout = (elapsed < timeout) ? timeout - elapsed : 0;
            }	// for timeout

            // This count is read without the lock; it is checked again under the lock before the
            // byte is used.
            if (incomingData_.Count > 0)
            {
              using (MutexLock mutexLock3 = new MutexLock(incomingDataMutex_, -1))
              {
                // we are done when we see an alert ack, or there are no more incoming bytes
                if (incomingData_.Count > 0)
                {
                  IncomingByte incomingByte = incomingData_[0];

                  // the master wants to talk to us!
                  if (incomingByte.Value == 254)
                  {
                    incomingData_.RemoveAt(0);
                    alertAckReceived = true;
                  } // alert ack from master
                  else
                  {
                    strayByteReceived = true;
                  }
                }
              } // mutex
            }// data available
            else
            {
              --retryCount;
            }

            // if we got the alert ack, then we're done with the flush
          } while (!strayByteReceived && !alertAckReceived && retryCount > 0);

          if (!strayByteReceived)
          {
            // the message is only sent once the alert ack has been received
            aggregatorState_ = AggregatorState.Idle;

            if (alertAckReceived)
            {
              if (!communicationsDevice_.Write(message))
              {
                Utility.Logger.LogDebug("SendMessage: Could not Write(message)");
                return false;
              } // didn't write the message

              // Sets the flag so a quick 1 from the node is read as a length of 1 rather than as a
              // new alert.
              if (message[0] == 1)
              {
                expectingLength1Message_ = true;
              }
              return true;
            }
            else
            {
              Utility.Logger.LogDebug("SendMessage: ALERT_ACK not received");
              return false;
            }
          }

          // something other than an alert ack arrived - let the state machine have it before trying again
          aggregatorState_ = AggregatorState.Idle;
          using (MutexLock mutexLock4 = new MutexLock(incomingDataMutex_, -1))
          {
            ProcessIncomingData();
            state = messageState_;
          } // mutex
        } // while sync

        // delay a bit so that we don't overwhelm the other thread trying to grab the mutex
        Thread.Sleep(50);

        // abort the message if the window is being closed
      } while (!done);

      return false;
    } // SendMessage

    /// <summary>
    /// for greppability
    /// </summary>
    public void hi() { return; }

    /// <summary>
    /// release the mutex along with the base resources
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // The mutex is released even if the base dispose throws.
      if (disposing)
      {
        try
        {
          base.Dispose(true);
        }
        finally
        {
          incomingDataMutex_.Dispose();
        } // try
      }
      else
      {
        base.Dispose(false);
      }
    } // Dispose
  } // AlertAckStrategy
} // NodeTalk2
