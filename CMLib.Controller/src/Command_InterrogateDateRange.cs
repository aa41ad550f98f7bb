/*
 * Requests device data between two dates by building a query for the view's navigation. It picks
 * the passcode page or the direct data page from the device software revision. Both dates are
 * written in the device's own date format, which is fetched before the query is built. Errors are
 * logged and not rethrown.
 */
using System;
using Utility;

namespace CMLib
{
	public class Command_InterrogateDateRange : CommandInterrogationBase, ICMCommand
	{
		private DateTime _startDate;
		private DateTime _endDate;

		public Command_InterrogateDateRange(CMModel model, CMView view, CMController controller, DateTime startDate, DateTime endDate, string password)
			: base(model, view, controller, password)
		{
			_startDate = startDate;
			_endDate = endDate;
		}

		public void Execute()
		{
			try
			{
				if (_messageTimingEnabled)
				{
					Logger.LogDebug("Command_InterrogateDateRange.Execute():  data from " + _startDate.ToString() + " to " + _endDate.ToString() + " requested");
				}

				// The format is read from the device, with a month/day/year pattern used when the
				// request fails. FormatDate then fills in the digits.
				string fmt = GetDateFormat();

				// In the passcode flow the data URL is carried inside start_next_url or next_url,
				// so its separators are %26 and each slash in a date becomes %2f.
				if (DataPasscode())
				{
					if (string.IsNullOrEmpty(_password))
					{
						// send passcode request
						string query = "start_next_url=data_retrieval.html?range=range%26start=" + FormatDate(_startDate, fmt).Replace("/", "%2f") + "%26end=" + FormatDate(_endDate, fmt).Replace("/", "%2f") + Compression(true);
						new Command_Navigate(_model, _view, _controller, "start.html", true, query).Execute();
					}
					else
					{
						// format the check passcode and next url query 
						string query = "xreioaor=" + _password + "&restart_url=start.html&next_url=data_retrieval.html?range=range%26start=" + FormatDate(_startDate, fmt).Replace("/", "%2f") + "%26end=" + FormatDate(_endDate, fmt).Replace("/", "%2f") + Compression(true);
						new Command_Navigate(_model, _view, _controller, "check_passcode.html", true, query).Execute();
					}
				}
				else
				{
					// no passcode required; so request the data
					string query = "range=range&start=" + FormatDate(_startDate, fmt) + "&end=" + FormatDate(_endDate, fmt) + Compression(false);
					// The direct page takes the dates and separators unescaped.
					new Command_Navigate(_model, _view, _controller, "data_retrieval.html", true, query).Execute();
				}
			}
			catch (Exception e)
			{
				Logger.LogError("Command_InterrogateDateRange.Execute(): " + e.ToString());
			}
		}

		public override string ToString()
		{
			return "Command_InterrogateDateRange";
		}
	}
}
