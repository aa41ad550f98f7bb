/*
 * Requests all stored data from the device by navigating the view. The page it opens depends on
 * the device software revision and on whether a password was given. Errors are logged and not
 * rethrown.
 */
using System;
using Utility;


namespace CMLib
{
	public class Command_InterrogateAllData : CommandInterrogationBase, ICMCommand
	{
		public Command_InterrogateAllData(CMModel model, CMView view, CMController controller, string password)
			: base(model, view, controller, password)
		{
		}

		public void Execute()
		{
			try
			{
				if (_messageTimingEnabled)
				{
					Logger.LogDebug("Command_InterrogateAllData.Execute():  all data requested");
				}

				// Older software needs a passcode step first. The data page is passed as a
				// follow-up URL, so its own parameters use %26 to stay inside that one value.
				if (DataPasscode())
				{
					if (string.IsNullOrEmpty(_password))
					{
						// send passcode request
						string query = "start_next_url=data_retrieval.html?range=all" + Compression(true);
						new Command_Navigate(_model, _view, _controller, "start.html", true, query).Execute();
					}
					else
					{
						// format the check passcode and next url query 
						string query = "xreioaor=" + _password + "&restart_url=start.html&next_url=data_retrieval.html?range=all" + Compression(true);
						new Command_Navigate(_model, _view, _controller, "check_passcode.html", true, query).Execute();
					}
				}
				else
				{
					// no passcode required; so request the data
					string query = "range=all" + Compression(false);
					// Newer software goes straight to the data page with a query such as
					// range=all&compress=1.
					new Command_Navigate(_model, _view, _controller, "data_retrieval.html", true, query).Execute();
				}
			}
			catch (Exception e)
			{
				Logger.LogError("Command_InterrogateAllData.Execute(): " + e.ToString());
			}
		}

		public override string ToString()
		{
			return "Command_InterrogateAllData";
		}
	}
}
