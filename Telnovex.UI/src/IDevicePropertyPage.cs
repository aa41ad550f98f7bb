using System;

using LorsaNor;

namespace Telnovex.UI
{
	public interface IDevicePropertyPage
	{
		/// <summary>
		/// Tells whether the page holds edits that Apply or Revert has yet to handle.
		/// </summary>
		bool IsModified { get; }
		/// <summary>
		/// Establishing sits between Disconnected and Connected while a link is being made.
		/// </summary>
		DeviceConnectionState ConnectionState { get; set; }
		DisplayUnitsMap UnitsMap { get; set; }

		// Event notification that properties have changed on a page.
		event EventHandler SomethingChanged;

		void Revert();
		void Apply();
		void ShowHelp();
	}
}
