/*
 * Requests data since the device's last interrogation time, which is held in the model. It
 * delegates to the since-date command and passes on the same password.
 */
using System;
using Utility;


namespace CMLib
{
	public class Command_InterrogateSinceLast : CommandInterrogationBase, ICMCommand
	{
		public Command_InterrogateSinceLast(CMModel model, CMView view, CMController controller, string password)
			: base(model, view, controller, password)
		{
		}

		public void Execute()
		{
			try
			{
				if (_messageTimingEnabled)
				{
					Logger.LogDebug("Command_InterrogateSinceLast.Execute():  data from " + _model.DeviceLastInterrogationTime.ToString() + " requested");
				}

				// The time is read from the model when this runs, not when the command is built.
				new Command_InterrogateSinceDate(_model, _view, _controller, _model.DeviceLastInterrogationTime, _password).Execute();
			}
			catch (Exception e)
			{
				Logger.LogError("Command_InterrogateSinceLast.Execute(): " + e.ToString());
			}
		}
		public override string ToString()
		{
			return "Command_InterrogateSinceLast";
		}
	}
}
