/*
 * Shared base for commands: keeps the model, view and controller it is given, and reads once from
 * the registry whether message-timing debug logging is on.
 */
using Utility;

namespace CMLib
{
    public class CommandBase
    {
		protected CMModel _model;
		protected CMView _view;
		protected CMController _controller;
   		protected bool _messageTimingEnabled;

		public CommandBase(CMModel model, CMView view, CMController controller)
		{
			_model = model;
			_view = view;
			_controller = controller;
			_messageTimingEnabled = Registry.GetLogEnabled("SigMessageTiming");
		}
    }
}
