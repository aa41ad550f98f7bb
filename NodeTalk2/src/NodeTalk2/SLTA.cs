/*
 * Frames outgoing commands for a serial link device and matches incoming traffic to waiting
 * callers. Outgoing frames are built as length, inverted length, command, data and checksum, then
 * passed to protocolStrategy_. Raw device bytes enter through OnSerialData, which forwards them to
 * the strategy, except during Autobaud, when the acknowledgement byte is caught there instead.
 * Decoded messages queued by OnMessageReceived are drained by a background thread that Open starts
 * and Close stops through the shared done_ flag. Callers then collect replies by key from
 * completeSLTAMessages_. The public control operations serialize on sltaMutex_.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Utility;
using NodeTalk2;

namespace NodeTalk2
{
	public partial class SLTA : IDisposable
	{
	#region Data Members

	  /// <summary>
	  /// Backing delegate for messageIncomingEvent; the explicit accessors let
	  /// raise_messageIncomingEvent invoke it directly.
	  /// </summary>
	  protected EventHandler<Message_EventArgs> messageIncomingEventDelegate;

	  public event EventHandler<Message_EventArgs> messageIncomingEvent
	  {
	      add
	      {
	          messageIncomingEventDelegate += value;
	      }
	      remove
	      {
	          messageIncomingEventDelegate -= value;
	      }
	  }

      protected CommunicationsDeviceBase communicationsDevice_;
      protected ProtocolStrategy         protocolStrategy_;
      protected bool                     done_;
      protected Thread                   messageThread_;
      /// <summary>
      /// Set by the worker thread once it is running; Open blocks on it so that Open does not
      /// return before the loop has started.
      /// </summary>
      protected readonly AutoResetEvent  messageThreadStartEvent_ = new AutoResetEvent(false);

      // Thread termination
      protected uint stopThreadTimeout_;

      // Autobaud
      protected bool                    inAutobaud_;
      /// <summary>
      /// Signalled by OnSerialData when a byte of 254 arrives while inAutobaud_ is true.
      /// </summary>
      protected readonly AutoResetEvent autobaudAckReceived_  = new AutoResetEvent(false);
      /// <summary>
      /// Number of 0x00 writes Autobaud tries; zero makes Autobaud return false without writing.
      /// </summary>
      protected uint                    autobaudRetryCount_;
      /// <summary>
      /// Milliseconds Autobaud waits for an acknowledgement after each write.
      /// </summary>
      protected uint                    autobaudDelay_;

      // Communication with transport layer
      protected bool       SLTAActive_;

      /// <summary>
      /// Reads straight from protocolStrategy_, so it needs a strategy to be assigned.
      /// </summary>
      public uint BadMessageCount
      {
          get
          {
              return protocolStrategy_.BadMessageCount;
          }
      }
      public uint GoodMessageCount
      {
          get
          {
              return protocolStrategy_.GoodMessageCount;
          }
      }
      public uint AutobaudRetryCount
      {
          get
          {
              return autobaudRetryCount_;
          }
          set
          {
              autobaudRetryCount_ = value;
          }
      }
      public uint AutobaudDelay
      {
          get
          {
              return autobaudDelay_;
          }
          set
          {
              autobaudDelay_ = value;
          }
      }
      // This represents the RECEIVE 'lane'
      protected readonly List<SLTAMessage>                  incomingSLTAMessages_        = new List<SLTAMessage>();
      protected readonly System.Threading.Mutex             incomingSLTAMessagesMutex_   = new System.Threading.Mutex();
      /// <summary>
      /// Set by OnMessageReceived after queuing a message; ProcessMessages waits on it.
      /// </summary>
      protected readonly System.Threading.AutoResetEvent    incomingSLTAMessageWaiting_  = new System.Threading.AutoResetEvent(false);

      // This represents collection of complete SLT-A messages
      protected readonly Dictionary<uint, SLTAMessage>      completeSLTAMessages_        = new Dictionary<uint, SLTAMessage>();
      protected readonly System.Threading.Mutex             completeSLTAMessagesMutex_   = new System.Threading.Mutex();
      /// <summary>
      /// Auto-reset, so each Set wakes at most one GetMessageResponse waiter, which rechecks the
      /// dictionary for its own key.
      /// </summary>
      protected readonly System.Threading.AutoResetEvent    completeSLTAMessageWaiting_  = new System.Threading.AutoResetEvent(false);

      // This represents the SEND lane
      protected readonly Dictionary<int, SLTAMessage>       pendingMessages_             = new Dictionary<int, SLTAMessage>();
      /// <summary>
      /// Guards pendingMessages_, which is keyed by the low four bits of the LonMsg's first byte,
      /// so at most 16 requests can be pending at once.
      /// </summary>
      protected readonly System.Threading.Mutex             pendingMessagesMutex_        = new System.Threading.Mutex();

      protected readonly TagManager                         tagManager_                  = new TagManager();

      public  uint                    PendingMessages  
      { 
          get
          {
              using (MutexLock ml = new MutexLock(pendingMessagesMutex_, -1))
              {
                  return (uint)pendingMessages_.Count;
              }
          }
      }
      // Returns the date and time of last message sent or received
      public DateTime     LastActivity
      {
          get
          {
              return lastActivity_;
          }
      }

      public CommunicationsDeviceBase CommunicationsDevice
      {
          get
          {
              return communicationsDevice_;
          }
      }

      // Control messages protocol
      protected readonly AutoResetEvent controlMessageResponseArrived_ = new AutoResetEvent(false);

      // SLTA connection status
      protected readonly System.Threading.Mutex sltaMutex_  = new System.Threading.Mutex();
      /// <summary>
      /// Updated on each successful send and on each queued incoming message.
      /// </summary>
      protected DateTime            lastActivity_;
      protected bool                enableSerialLog_;
      #endregion Data Members

      #region Methods

      public void raise_messageIncomingEvent(object obj, Message_EventArgs args)
      {
          if (messageIncomingEventDelegate != null)
              messageIncomingEventDelegate(obj, args);
      }

      /// <summary>
      /// Resets the response event before sending, so a stale signal cannot count as this reply.
      /// The result is false if the send fails or if no response is signalled within 2000 ms.
      /// </summary>
      [return: MarshalAs(UnmanagedType.U1)]
      protected bool SendControlMessage(byte command)
      {
          controlMessageResponseArrived_.Reset();
          if (!SendSLTAMessage(command, (byte[])null))
              return false;

          return controlMessageResponseArrived_.WaitOne(2000, false);
      }

	/// <summary>
	/// While autobaud is running, a chunk that contains 254 only sets the acknowledgement and is
	/// not passed to the strategy. Any exception is logged and rethrown to the device's event
	/// caller.
	/// </summary>
	protected void  OnSerialData(object sender, CommunicationsDevice_DataReceived_EventArgs args)
	{
      if (enableSerialLog_)
          Logger.LogDebug("OnSerialData");

	try
	{
            if (inAutobaud_)
            {
                foreach (var b in args.Data)
                {
                    if (b == 254)
                    {
                        autobaudAckReceived_.Set();
                        return;
                    }
                }
            }
            protocolStrategy_.OnSerialData(args.Data);
	}
	catch(System.Exception ex)
	{
            Logger.LogError(ex);
	    throw;
	}
	}

	/// <summary>
	/// Converts the LonMsg to bytes and sends them as the frame's data.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected unsafe bool  SendSLTAMessage(byte command, LonMsg* m)
	{

        byte[] data = NodeTalk2500.LonMsgToBytes(m);

        return SendSLTAMessage(command, data);
	}

	
	/// <summary>
	/// Builds the frame [len, ~len, command, data..., checksum], where len counts the command plus
	/// the data. For example, command 0x15 with data {0x10,0x20} gives len 3, ~len 0xFC, a sum of
	/// 0x45 and a checksum of 0xBB, so command, data and checksum add to 0 mod 256. A null data
	/// array gives a 4-byte frame.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	unsafe protected bool SendSLTAMessage(byte command, byte[] data)
	{
	    var dataLength = (data == null) ? (byte)0 : (byte)data.Length;
		var sltaMessage = new byte[dataLength+4];

        // No NPDU header
        sltaMessage[0] = (byte)(dataLength+1);
        // The cast through uint and back to byte keeps only the low 8 bits of the complement, for
        // example 3 becomes 0xFC.
        sltaMessage[1] = (byte)~(uint)(sltaMessage[0]);
        sltaMessage[2] = command;

	    for (int i = 0; i < dataLength; ++i)
	        sltaMessage[i+3] = data[i];

        byte sum = command;
        for (int i = 3; i < (dataLength + 3); ++i)
        {
            sum += sltaMessage[i];
        }

        // Two's complement of the running sum, so the sum of command, data and checksum is zero
        // modulo 256.
        sltaMessage[(dataLength + 3)] = (byte)((~sum) + 1);

		// done_ is passed by reference so that the strategy can see a shutdown requested while it
		// sends.
		if (protocolStrategy_.SendMessage(sltaMessage, ref done_))
        {
            lastActivity_ = DateTime.Now;
		    return true;
        }
		return false;
	}

	/// <summary>
	/// Registers the request before sending, so a reply that arrives quickly already finds its
	/// pending entry. The key is the low nibble of the first LonMsg byte, and Add throws if that
	/// nibble is already pending. On send failure the entry is removed, its tag is released and the
	/// message is disposed. On success the message's Key is written to *key for GetMessageResponse.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected unsafe bool  SendSLTAMessageExpectingResponse(byte command, LonMsg* m, uint* key)
	{
		var data = NodeTalk2500.LonMsgToBytes(m);
		var slta = new SLTAMessage(command, data);

        using (MutexLock ml = new MutexLock(pendingMessagesMutex_, -1))
        {
        	pendingMessages_.Add( (((byte*)m))[0] & 15, slta );
        }

        if (!SendSLTAMessage(command, data))
        {
            Logger.LogDebug("SendSLTAMessageExpectingResponse: Cannot SendSLTAMessage");
            using (MutexLock ml = new MutexLock(pendingMessagesMutex_, -1))
            {
                pendingMessages_.Remove((((byte*)m))[0] & 15);
                tagManager_.ReleaseTag((byte)((((byte*)m))[0] & 15));
            }
            slta.Dispose();
            return false;
        }

		*key = slta.Key;

		return true;
	} 


	/// <summary>
	/// Thread entry point that receives the SLTA instance as its parameter. It signals Open that it
	/// has started, then loops until done_ is set or ProcessMessages returns false. Exceptions are
	/// logged and rethrown on this thread.
	/// </summary>
	protected static void  MessageProcessingLoop(object  param)
	{
	try
	{
		var instance = (SLTA)param;

        	instance.messageThreadStartEvent_.Set();

        	while (!instance.done_)
        	{
				if (!instance.ProcessMessages())
					break;
                    // exit the loop if the call to ProcessMessages wants to
		       }
	}
	catch(System.Exception ex)
	{
		Logger.LogError(ex);
	    throw;
	}
	}

	/// <summary>
	/// Waits in 500 ms slices, so a Close request is noticed within about half a second while idle.
	/// It marks the link active once woken, then moves the whole queue out under the lock. The
	/// messages are handled outside the lock, so OnMessageReceived is not blocked while they are
	/// processed.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
        protected bool ProcessMessages()
        {

	  while (!incomingSLTAMessageWaiting_.WaitOne(500,false) && !done_);

	if (done_)
	   return false;

    SLTAActive_ = true;

	List<SLTAMessage> messages = new List<SLTAMessage>();

    using (MutexLock ml = new MutexLock(incomingSLTAMessagesMutex_, -1))
    {

        // An empty queue after a wake means earlier messages were already drained; it returns true
        // so that the loop keeps running.
        if (incomingSLTAMessages_.Count == 0)
            return true;

        do
        {
            messages.Add(incomingSLTAMessages_[0]);
            incomingSLTAMessages_.RemoveAt(0);
        }
        while (incomingSLTAMessages_.Count != 0);
    }

	if (messages.Count > 0)
	{
        do
        {
            var message = messages[0];
            messages.RemoveAt(0);

			ProcessMessage(message);

		}
		while (messages.Count > 0);
	}

        return true;
        }

	/// <summary>
	/// Queues the message and records activity under the lock, then signals the worker after the
	/// lock is released.
	/// </summary>
	protected void  OnMessageReceived(object  obj, Message_EventArgs message)
	{
        using (MutexLock ml = new MutexLock(incomingSLTAMessagesMutex_, -1))
        {
            incomingSLTAMessages_.Add(message.Message);
            lastActivity_ = DateTime.Now;
        }
	incomingSLTAMessageWaiting_.Set();
	}

	/// <summary>
	/// Checks once immediately, then waits for completion signals and rechecks after each one,
	/// subtracting the stopwatch's ElapsedMS from the budget. For example, with a timeout of 1000
	/// and a wake at 300 ms for a different key, the next wait gets about 700. The result is null
	/// when a wait times out or the budget reaches zero.
	/// </summary>
	protected SLTAMessage  GetMessageResponse(uint  key, int  timeout)
	{
        var slta = GetMessageResponse(key);

        if (slta != null)
            return slta;

        var stopwatch = new Utility.Timer();

        while (timeout > 0)
        {
            stopwatch.Start();

            if (!completeSLTAMessageWaiting_.WaitOne(timeout, false))
            {
            	return null;
        	}

            slta = GetMessageResponse(key);

            if (slta != null)
                return slta;

            timeout -= (int)stopwatch.ElapsedMS;

        }

        return null;
	}

	/// <summary>
	/// Removes the entry it returns, so each response can be collected only once.
	/// </summary>
	protected SLTAMessage  GetMessageResponse(uint  key)
	{
        using (MutexLock ml = new MutexLock(completeSLTAMessagesMutex_, -1))
        {
            if (!completeSLTAMessages_.ContainsKey(key))
                return null;
            var slta = completeSLTAMessages_[key];
            completeSLTAMessages_.Remove(key);
            return slta;
        }
	}

	/// <summary>
	/// Stops the worker thread first, so no message is processed while the strategy and the queued
	/// messages are disposed.
	/// </summary>
	private void  ReleaseResources()
	{
	            Close();
                communicationsDevice_.dataReceivedEvent -= OnSerialData;
                if (protocolStrategy_ != null)
                	protocolStrategy_.Dispose();
                foreach (var i in incomingSLTAMessages_)
                {
                    if (i != null)
                        i.Dispose();

                }
	}

	#endregion Methods

	#region IDisposable Members

	/// <summary>
	/// The nested finally blocks make each wait handle and the tag manager get disposed even if an
	/// earlier disposal throws.
	/// </summary>
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected virtual void  Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if(disposing)
		{
			try
			{
	            ReleaseResources();
			}
			finally
			{
				try
				{
					sltaMutex_.Dispose();
				}
				finally
				{
					try
					{
						controlMessageResponseArrived_.Dispose();
					}
					finally
					{
						try
						{
							pendingMessagesMutex_.Dispose();
						}
						finally
						{
							try
							{
								tagManager_.Dispose();
							}
							finally
							{
								try
								{
									completeSLTAMessageWaiting_.Dispose();
								}
								finally
								{
									try
									{
										completeSLTAMessagesMutex_.Dispose();
									}
									finally
									{
										try
										{
											incomingSLTAMessageWaiting_.Dispose();
										}
										finally
										{
											try
											{
												incomingSLTAMessagesMutex_.Dispose();
											}
											finally
											{
												try
												{
													autobaudAckReceived_.Dispose();
												}
												finally
												{
													messageThreadStartEvent_.Dispose();
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	public void  Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	#endregion IDisposable Members
	/// <summary>
	/// Clears done_ so that a new loop can run. It then starts the worker with this instance and
	/// blocks until the worker signals that it has started.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool Open()
	{
        if (enableSerialLog_)
            Logger.LogDebug("Enter: SLTA Open");


        done_ = false;

        ParameterizedThreadStart tmp = (MessageProcessingLoop);


        if (tmp == null)
        {
          Logger.LogError("Cannot create ParameterizedThreadStart");
          {
            return false;
          }
        }
	
        messageThread_ = new Thread(tmp);

        if (messageThread_ == null)
        {
          Logger.LogError("Cannot create Thread");
          {
            return false;
          }
        }

        messageThread_.Start(this);

        messageThreadStartEvent_.WaitOne();

        if (enableSerialLog_)
            Logger.LogDebug("Exit: SLTA Open");


        return true;

	}

	/// <summary>
	/// Sets done_ and joins the worker for stopThreadTimeout_ ms. On timeout it returns false and
	/// keeps messageThread_, so a later Close can join again. With no thread running it simply
	/// returns true.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool Close()
	{
        if (enableSerialLog_)
            Logger.LogDebug("Enter: SLTA Close");

        done_ = true;

	var messageThread = messageThread_;

	if (messageThread != null)
	{
		if (!messageThread.Join((int)stopThreadTimeout_))
			{
        	    Logger.LogError("Thread did not terminate before timeout");
                      return false;
			}
        messageThread_ = null;
       }
      if (enableSerialLog_)
            Logger.LogDebug("Exit: SLTA Close");

        return true;
	}

	/// <summary>
	/// Holds sltaMutex_ while it writes 0x00 and waits autobaudDelay_ ms for the acknowledgement,
	/// up to autobaudRetryCount_ times. For example, a count of 3 and a delay of 100 give at most
	/// three writes and about 300 ms of waiting. It stops early on done_ or on a failed write.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool Autobaud()
	{
        using (MutexLock ml = new MutexLock(sltaMutex_, -1))
        {

          inAutobaud_ = true;
          autobaudAckReceived_.Reset();

	  bool retCode = false;

          uint retry=0;

          for (retry = 0 ; retry < autobaudRetryCount_ ; retry++)
          {
            if (done_)
              break;
  

            if (enableSerialLog_)
                Logger.LogDebug("0x00 AUTOBAUD");    // Autobaud


            if (!communicationsDevice_.Write(0x00))
            {
                break;
            }

            // Allow time for ACK
			if (autobaudAckReceived_.WaitOne((int)autobaudDelay_ , false))
            {
 		       // Success
               retCode = true;
               break;
            } 
          }

          inAutobaud_ = false;

          return retCode;
        }
	}

	/// <summary>
	/// Sends command 231 and waits for the control response.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool SendBUFSIZE()
	{
        if (enableSerialLog_)
            Logger.LogDebug("SendBUFSIZE");

        using (MutexLock ml = new MutexLock(sltaMutex_, -1))
        {
            return SendControlMessage(231);
        }
	}

	/// <summary>
	/// Sends command 80 without waiting for any response.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool SendRESET()
	{
        if (enableSerialLog_)
            Logger.LogDebug("SendRESET");    // Reset SLTA

        using (MutexLock ml = new MutexLock(sltaMutex_, -1))
        {
            return SendSLTAMessage(80 , (byte[])null);
        }
	}

	/// <summary>
	/// Sends command 96 and waits for the control response.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool SendFLUSHCANCEL()
	{
        if (enableSerialLog_)
            Logger.LogDebug("SendFLUSHCANCEL");

        using (MutexLock ml = new MutexLock(sltaMutex_, -1))
        {
            return SendControlMessage(96);
        }
	}

	/// <summary>
	/// Sends command 160 and waits for the control response.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool SendFLUSHIGN()
	{
        if (enableSerialLog_)
            Logger.LogDebug("SendFLUSHIGN");

        using (MutexLock ml = new MutexLock(sltaMutex_, -1))
        {
            return SendControlMessage(160);
        }
	}

	/// <summary>
	/// Succeeds once SLTAActive_ is true, which ProcessMessages sets when any incoming message
	/// wakes it, so it returns at once if the flag is already set. Each of the 5 rounds sends 5
	/// resets, each followed by up to 8 polls at 100 ms, then polls 30 more times. That is about 7
	/// s per round and about 35 s at worst, and done_ aborts it with false.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public bool ResetSLTA()
	{
        for (int count = 0; count < 5; ++count)
        {
            for (int subcount = 0; subcount < 5; ++subcount)
            {
                if (done_)
                    return false;

                if (SLTAActive_)
                {
                    // Success
                    return true;
                }

                SendRESET();

                for (int subsubcount = 0; subsubcount < 8; ++subsubcount)
                {
                    if (done_)
                        return false;
                    if (SLTAActive_)
                    {
                        // Success
                        return true;
                    }


                    Thread.Sleep(100);
                }

            }
		
            for (int subcount = 0; subcount < 30; ++subcount)
	        {
                if (done_)
                    return false;
                if (SLTAActive_)
                {
                    // Success
                    return true;
                }
  

                Thread.Sleep(100);
	        }
        }
        
        return false;  // Failed
	}

	/// <summary>
	/// Under sltaMutex_ it switches respond-to-query on, reads the ID through GetNeuronIDHelper and
	/// switches it off again. If switching off fails, it returns false even when the read
	/// succeeded.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
        public bool GetNeuronID(int timeout , ref byte[] neuronID)
        {

          try
            {
              using (MutexLock ml = new MutexLock(sltaMutex_, -1))
              {
                  if (!SendRESPONDTOQUERY(true))
                  {
                      return false;
                  }

                  byte[] buffer = null;
                  var success = GetNeuronIDHelper(timeout, ref neuronID, ref buffer);

                  buffer = null;

                  if (!SendRESPONDTOQUERY(false))
                  {
                      return false;
                  }

                  return success;

              }
        }
	catch(System.Exception ex)
	{
		Utility.Logger.LogError(ex);
	    throw;
	}
	}

        }


} // NodeTalk2
