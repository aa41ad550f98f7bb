using System;
using System.Runtime.InteropServices;
using Utility;

namespace NodeTalk2
{
	// The adapter's wiring and the message handling its processing loop and ID read call.
	public partial class SLTA
	{
	/// <summary>
	/// Bytes from the device go through the strategy, which hands complete frames to the processing
	/// loop.
	/// </summary>
	public SLTA(CommunicationsDeviceBase communicationsDevice, ProtocolStrategy protocolStrategy)
	{
	    communicationsDevice_ = communicationsDevice;
	    protocolStrategy_ = protocolStrategy;
	    // Close waits longer than one 500 ms poll of the processing loop.
	    stopThreadTimeout_ = 2000;
	    communicationsDevice_.dataReceivedEvent += OnSerialData;
	    protocolStrategy_.messageReceivedEvent += OnMessageReceived;
	}

	/// <summary>
	/// Frames of the communication (0x1n) and network-management (0x2n) layers carry a LonMsg: one
	/// with its response flag set answers the pending request of the same tag, any other goes to
	/// messageIncomingEvent. Every other frame is the adapter's answer to a control command.
	/// </summary>
	protected void ProcessMessage(SLTAMessage message)
	{
	    int layer = message.Command & 0xF0;
	    if (layer != 0x10 && layer != 0x20)
	    {
	        controlMessageResponseArrived_.Set();
	        return;
	    }

	    byte[] data = message.Data;
	    if (data != null && data.Length >= 3 && (data[1] & 1) != 0)
	    {
	        int tag = data[0] & 15;
	        SLTAMessage request = null;
	        using (MutexLock ml = new MutexLock(pendingMessagesMutex_, -1))
	        {
	            if (pendingMessages_.TryGetValue(tag, out request))
	            {
	                pendingMessages_.Remove(tag);
	                tagManager_.ReleaseTag((byte)tag);
	            }
	        }
	        if (request != null)
	        {
	            using (MutexLock ml = new MutexLock(completeSLTAMessagesMutex_, -1))
	            {
	                completeSLTAMessages_[request.Key] = message;
	            }
	            completeSLTAMessageWaiting_.Set();
	            return;
	        }
	    }

	    raise_messageIncomingEvent(this, new Message_EventArgs(message));
	}

	/// <summary>
	/// Sends a local network-management request (code and data) and waits up to timeout ms for its
	/// response; null when none came, and the tag is given back.
	/// </summary>
	private unsafe SLTAMessage SendNetMgmtRequest(byte code, byte[] data, int timeout)
	{
	    byte tag;
	    if (!tagManager_.AssignTag(&tag))
	        return null;

	    LonMsg m = new LonMsg();
	    byte* p = m.bytes;
	    // request service (3) in bits 5 and 6, the tag in the low 4 bits
	    p[0] = (byte)((tag & 15) | (3 << 5));
	    p[2] = (byte)(data.Length + 1);
	    p[14] = code;
	    for (int i = 0; i < data.Length; ++i)
	        p[15 + i] = data[i];

	    uint key;
	    if (!SendSLTAMessageExpectingResponse(0x22, &m, &key))
	        return null;

	    SLTAMessage response = GetMessageResponse(key, timeout);
	    if (response == null)
	    {
	        using (MutexLock ml = new MutexLock(pendingMessagesMutex_, -1))
	        {
	            if (pendingMessages_.Remove(tag & 15))
	                tagManager_.ReleaseTag((byte)(tag & 15));
	        }
	    }
	    return response;
	}

	/// <summary>
	/// Network-management Respond to Query (0x62): whether the adapter answers a selective Query ID.
	/// Its success response has code 0x22.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected bool SendRESPONDTOQUERY([MarshalAs(UnmanagedType.U1)] bool respond)
	{
	    if (enableSerialLog_)
	        Logger.LogDebug("SendRESPONDTOQUERY " + respond);

	    var response = SendNetMgmtRequest(0x62, new byte[] { (byte)(respond ? 1 : 0) }, 2000);
	    return response != null && response.Data.Length > 14 && response.Data[14] == 0x22;
	}

	/// <summary>
	/// Network-management Query ID (0x61) for selected nodes; the success response (0x21) carries
	/// the 6-byte Neuron ID after its code. buffer receives the whole response.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	protected bool GetNeuronIDHelper(int timeout, ref byte[] neuronID, ref byte[] buffer)
	{
	    var response = SendNetMgmtRequest(0x61, new byte[] { 1 }, timeout);
	    if (response == null)
	        return false;

	    buffer = response.Data;
	    if (buffer.Length < 21 || buffer[14] != 0x21)
	        return false;

	    neuronID = new byte[6];
	    Array.Copy(buffer, 15, neuronID, 0, 6);
	    return true;
	}
	}
}
