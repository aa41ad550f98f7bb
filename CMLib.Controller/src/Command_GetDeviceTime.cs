/*
 * Reads the device clock through the controller and shows it in the view, with the progress bar
 * running during the request. A DateTime.MinValue result is treated as no answer, and the
 * displayed time is left as it was. Exceptions are logged. The finally block always stops the
 * progress bar, enables the synch-time button and re-enables controls, whether the read succeeded
 * or failed.
 */
using System;
using Utility;

namespace CMLib
{
    /*********************************************************************************/
    public class Command_GetDeviceTime : CommandBase, ICMCommand
    {
        /* Methods ***********************************************************/
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public Command_GetDeviceTime(CMModel model, CMView view, CMController controller) : base(model, view, controller)
        {
        }
        /// <summary>
        /// Execute
        /// </summary>
        public void Execute()
        {
            try
            {
                _view.EnableControls();
                _view.StartProgressBar();
                DateTime devTm = _controller.GetDeviceTime();
                // MinValue marks a failed read, so only a real time reaches the view.
                if (devTm != DateTime.MinValue)
                {
                    _view.SetDeviceTime(devTm);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Command_GetDeviceTime.Execute(): " + ex);
            }
            finally
            {
                _view.StopProgressBar();
                _view.EnableSynchDeviceTimeButton(true);
                _view.EnableControls();
            }
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Command_GetDeviceTime";
        }
    }
}
