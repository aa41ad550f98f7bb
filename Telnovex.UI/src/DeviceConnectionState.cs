/*
 * Defines the three states a device connection can be in.
 */
using BrasaVia;

namespace Telnovex.UI
{
	public enum DeviceConnectionState
	{
		Connected, Disconnected, Establishing
	}
}
