/*
 * Logs out by running a Command_Navigate to logout.html on the current thread, then clearing the
 * controller's cookies and re-enabling the view's controls. Unlike the other commands, it has no
 * try block or progress bar.
 */
using Utility;

namespace CMLib
{
    /*********************************************************************************/
    public class Command_Logout : CommandBase, ICMCommand
    {
        /* Methods ***********************************************************/
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public Command_Logout(CMModel model, CMView view, CMController controller) : base(model, view, controller)
        {
        }
        /// <summary>
        /// Execute
        /// </summary>
        public void Execute()
        {
            // Execute is called directly instead of queueing the navigate. This way the cookies
            // are cleared only after the navigation call has returned.
            new Command_Navigate(_model, _view, _controller, "logout.html?redirect_timeout=0", false, "").Execute();
            _controller.ClearCookies();
            _view.EnableControls();
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Command_Logout";
        }
    }
}
