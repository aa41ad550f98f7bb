namespace Telnovex.UI
{
	/// <summary>Called on the model's thread each time its counters change.</summary>
	public delegate void ModelUpdatedHandler();

	/// <summary>
	/// The network communication counters OmegaNetComDialog shows (its source is not in the
	/// suite; written from that dialog, the one caller).
	/// </summary>
	public interface INetStatusModel
	{
		event ModelUpdatedHandler ModelUpdated;
		int CommandsInitiated { get; }
		int CommandsRetried { get; }
		int CommandsComplete { get; }
		int IAMsSent { get; }
		int ErrorIAMs { get; }
		int IAMsReceived { get; }
		int CorruptIAMsReceived { get; }
		int UnsolicitedIAMsRecieved { get; }
	}
}
