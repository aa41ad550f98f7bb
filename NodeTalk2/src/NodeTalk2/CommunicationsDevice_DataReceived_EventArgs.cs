using System;

namespace NodeTalk2
{
	/// <summary>
	/// EventArgs to be used with the DataReceived event
	/// </summary>
	public class CommunicationsDevice_DataReceived_EventArgs : EventArgs
	{
		private readonly byte[] data_;

		public CommunicationsDevice_DataReceived_EventArgs(byte[] data)
		{
			// The array is stored as given, not copied, so later changes by the sender show
			// through Data.
			data_ = data;
		}

		public byte[] Data { get { return data_; } }

	} // CommunicationsDevice_DataReceived_EventArgs

} // NodeTalk2
