using System;
using System.Collections.Generic;
using Utility;

namespace NodeTalk2
{
  /// <summary>
  /// This communication protocol operates as follows:
  /// Node address: SLTA Protocol, 76800 baud, communications are initiated by the master
  /// with a message buffer.  Node ACKs are not used.
  /// </summary>
  public class BufferedStrategy : ProtocolStrategy
  {
    /// <summary>
    /// decode an incoming message
    /// </summary>
    /// <param name="newByte"></param>
    /// <returns>true if the message was good</returns>
    private bool DecodeLinkLayerMessage(byte newByte)
    {
      switch (messageState_)
      {
        case MessageState.Sync:
          {
            // No ack is written here; the leading 1 only marks where a frame begins.
            if (newByte == 1)
            {
              // a sync char is expected as the first byte of a message
              messageState_ = MessageState.MessageStarted;
            }
            else
            {
              messageState_ = MessageState.Sync;

              sbyte c = (sbyte)' ';

              // is the received byte printable?
              if ((newByte >= ' ') && (newByte <= '~'))
                c = (sbyte)newByte;

              Logger.LogDebug(String.Format("BufferedStrategy::DecodeLinkLayerMessage - expected ALERT, received {0:X2} {1}", newByte, Convert.ToChar(c)));
              badMessageCount_++;

              return false;		// done processing, error return
            } // received SLTA_SYNC_CHAR

            break;
          }
        // process the SLTA length byte
        case MessageState.MessageStarted:
          {
            // Unlike the alert/ack decoder, a 1 here is always taken as the length byte.
            arrivingMessageLength_ = newByte;

            messageState_ = MessageState.LengthReceived;
            break;
          }
        case MessageState.LengthReceived:
          {
            // The complement byte lets a bad length be caught before any data is stored; example:
            // length 0x05 needs 0xFA.
            byte notLength = (byte)~arrivingMessageLength_;

            // length of data not message received is the complement of the length of data in the message
            if (notLength != newByte)
            {
              Logger.LogDebug(String.Format("BufferedStrategy::DecodeLinkLayerMessage - expected not_length of {0:X2}, received {1:X2}", notLength, newByte));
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

            // The length includes the command byte, so a length of 1 means a command with no data.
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
            // The index is not bounded here, so the buffer must fit the largest length a frame can
            // carry.
            arrivingMessageData_[arrivingMessageDataIndex_] = newByte;
            arrivingMessageDataIndex_++;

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
            // The number of stored data bytes gives both the checksum span and the copy size.
            byte lengthReceived = arrivingMessageDataIndex_;
            arrivingMessageLength_ = lengthReceived;

            // calculate the checksum on the message as it comes so that when reception is complete we aren't chewing up CPU
            // but before the first calculation, assign the value of the command
            byte checksum = arrivingMessageCommand_;
            if (lengthReceived > 0)
            {
              for (int dataIndex = 0; dataIndex < lengthReceived; dataIndex++)
              {
                checksum += arrivingMessageData_[dataIndex];
              }
            }
            // checksum = notchecksum + 1; notchecksum = ~checksum;
            byte expectedChecksum = (byte)~(checksum - 1);

            // the message is valid if the checksum matches the computed checksum
            if (expectedChecksum != newByte)
            {
              messageState_ = MessageState.Sync;

              Logger.LogDebug(String.Format("BufferedStrategy::DecodeLinkLayerMessage - expected checksum of {0:X2}, received {1:X2}", expectedChecksum, newByte));
              badMessageCount_++;

              return false;		// done processing, error return
            } // checksum error

            if (enableSerialLog_)
            {
              Logger.LogDebug(String.Format("BufferedStrategy::DecodeLinkLayerMessage - received message is valid, command={0:X2}", arrivingMessageCommand_));
            } // serial log on

            // Back to Sync before the event, so a handler that sends does not find the decoder
            // mid-frame.
            messageState_ = MessageState.Sync;
            goodMessageCount_++;

            // copy the data to a new byte array and construct an SLTA message for later use
            Byte[] messageData = new Byte[lengthReceived];
            Array.Copy(arrivingMessageData_, messageData, lengthReceived);

            SLTAMessage sltaMessage = new SLTAMessage(arrivingMessageCommand_, messageData);

            // send the new message to anyone who cares
            if (enableSerialLog_)
            {
              Logger.LogDebug(sltaMessage.ToString());
            } // serial log on

            raise_messageReceivedEvent(this, new Message_EventArgs(sltaMessage));

            break;
          }
      } // switch

      return true;
    } // DecodeLinkLayerMessage

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="communicationsDevice"></param>
    public BufferedStrategy(CommunicationsDeviceBase communicationsDevice) : 
      base(communicationsDevice)
    {
    }

    /// <summary>
    /// read incoming bytes one at a time and pass them on to the link layer message processor
    /// </summary>
    /// <param name="data"></param>
    public override void OnSerialData(byte[] data)
    {
      // Bytes are decoded straight away on the calling thread, with no queue or lock, since
      // sending does not wait for any reply.
      if (data.Length > 0)
      {
        for (int index = 0; index < data.Length; index++)
        {
          byte value = data[index];

          // decode the incoming bytes into messages
          DecodeLinkLayerMessage(value);
        } // for index
      } // data
    } // OnSerialData

    /// <summary>
    /// send a message
    /// </summary>
    /// <param name="message"></param>
    /// <param name="done"></param>
    /// <returns></returns>
    public override bool SendMessage(byte[] message, ref bool done)
    {
      if (done)
        return false;

      // The alert byte 1 goes in the same write as the message, since this protocol gets no ack
      // before the message.
      byte[] alertMessage = new byte[message.Length + 1];

      alertMessage[0] = 1;

      message.CopyTo(alertMessage, 1);

      if (!communicationsDevice_.Write(alertMessage))
      {
        Logger.LogDebug("SendMessage: Could not Write(message)");
        return false;
      } // didn't write the message

      // True only means the write succeeded; the node is never asked to confirm.
      return true;
    } // SendMessage
  } // BufferedStrategy
} // NodeTalk2
