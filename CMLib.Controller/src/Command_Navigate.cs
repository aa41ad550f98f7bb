/*
 * Navigates the view to a page and keeps the progress bar running during the load. It then follows
 * any redirect the view returns, one nested command per redirect in turn.
 */
using System;
using Utility;


namespace CMLib
{
	public class Command_Navigate : CommandBase, ICMCommand
	{
		private string _url;
		private bool _isForm;
		private string _queryString;

		public Command_Navigate(CMModel model, CMView view, CMController controller, string url, bool isForm, string queryString)
			: base(model, view, controller)
		{
			_url = url;
			_isForm = isForm;
			_queryString = queryString;
			// A leading & is dropped, so a query that is only "&compress=1" becomes "compress=1".
			if (_queryString.StartsWith("&"))
			{
				_queryString = _queryString.Remove(0, 1);
			}
		}

		public void Execute()
		{
			string redirectUrl = "";
			try
			{
				_view.EnableControls();
				_view.StartProgressBar();
				redirectUrl = _view.Navigate(_url, _isForm, _queryString);
			}
			catch (Exception e)
			{
				Logger.LogError("Command_Navigate.Execute(): " + e.ToString());
			}
			finally
			{
				// Runs even after a failed navigation, so the progress bar is always stopped.
				_view.StopProgressBar();
				_view.EnableControls();
			}
			// A redirect first refreshes the node tree, then loads that page as a plain request
			// with no query.
			if (!string.IsNullOrEmpty(redirectUrl))
			{
				_controller.RefreshNodeTree();
				new Command_Navigate(_model, _view, _controller, redirectUrl, false, "").Execute();
			}
		}
		public override string ToString()
		{
			return "Command_Navigate(url=\"" + _url + "\", isForm=" + _isForm.ToString() + ", queryString=\"" + _queryString + "\")";
		}
	}
}
