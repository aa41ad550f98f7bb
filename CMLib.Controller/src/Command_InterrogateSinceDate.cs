/*
 * Requests device data from one start date onward by building a query for the view's navigation.
 * The date is written in the format the device reports, and the software revision chooses between
 * the passcode page and the direct data page. Errors are logged and not rethrown.
 */
using System;
using Utility;


namespace CMLib
{
	public class Command_InterrogateSinceDate : CommandInterrogationBase, ICMCommand
	{
		private DateTime _startDate;


		public Command_InterrogateSinceDate(CMModel model, CMView view, CMController controller, DateTime startDate, string password)
			: base(model, view, controller, password)
		{
			_startDate = startDate;

		}

		public void Execute()
		{
			try
			{
				if (_messageTimingEnabled)
				{
					Logger.LogDebug("Command_InterrogateSinceDate.Execute():  data from " + _startDate.ToString() + " requested");
				}

				string fmt = GetDateFormat();

				// The nested data URL escapes its separators as %26 and each date slash as %2f, so
				// it stays one parameter value.
				if (DataPasscode())
				{
					if (string.IsNullOrEmpty(_password))
					{
						// send passcode request
						string query = "start_next_url=data_retrieval.html?range=date%26date=" + FormatDate(_startDate, fmt).Replace("/", "%2f") + Compression(true);
						new Command_Navigate(_model, _view, _controller, "start.html", true, query).Execute();
					}
					else
					{
						// format the check passcode and next url query 
						string query = "xreioaor=" + _password + "&restart_url=start.html&next_url=data_retrieval.html?range=date%26date=" + FormatDate(_startDate, fmt).Replace("/", "%2f") + Compression(true);
						new Command_Navigate(_model, _view, _controller, "check_passcode.html", true, query).Execute();
					}
				}
				else
				{
					// no passcode required; so request the data
					string query = "range=date&date=" + FormatDate(_startDate, fmt) + Compression(false);
					// Direct request, for example range=date&date=... followed by &compress=1 on
					// newer software.
					new Command_Navigate(_model, _view, _controller, "data_retrieval.html", true, query).Execute();
				}
			}
			catch (Exception e)
			{
				Logger.LogError("Command_InterrogateSinceDate.Execute(): " + e.ToString());
			}
		}
		public override string ToString()
		{
			return "Command_InterrogateSinceDate";
		}
	}
}
