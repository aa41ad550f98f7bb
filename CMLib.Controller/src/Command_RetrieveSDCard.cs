/*
 * Requests start.html with header data naming generic_save.html?function=save_sdcard as the next
 * URL, which matches the request form shown in the header comment. The navigation runs inline
 * through a nested Command_Navigate while the progress bar is shown. Any exception is logged. The
 * finally block always stops the progress bar and re-enables controls. Log entries and ToString
 * use the name "Command_SDCard", so that text identifies this command in queue debug logs and
 * error logs.
 */
using System;
using Utility;

namespace CMLib
{
    /************************************************************************************
     * The request is of the form:
     *      start.html?start_next_url=generic_save.html?function=save_sdcard
     ************************************************************************************/
    /*********************************************************************************/
    public class Command_RetrieveSDCard : CommandBase, ICMCommand
    {
        /* Methods ***********************************************************/
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model"></param>
        public Command_RetrieveSDCard(CMModel model, CMView view, CMController controller) : base(model, view, controller)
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
                // Passed as header data, unlike Command_Logout, which puts its parameters directly
                // in the page path and passes an empty string.
                string headerData = "start_next_url=generic_save.html?function=save_sdcard"; 
                new Command_Navigate(_model, _view, _controller, "start.html", true, headerData).Execute();
            }
            catch (Exception ex)
            {
                Logger.LogError("Command_SDCard.Execute(): " + ex);
            }
            finally
            {
                _view.StopProgressBar();
                _view.EnableControls();
            }
        }
        /// <summary>
        /// ToString
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Command_SDCard";
        }
    }
}
