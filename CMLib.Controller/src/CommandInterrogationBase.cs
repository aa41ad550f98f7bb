using System;
using Utility;

namespace CMLib
{
	public class CommandInterrogationBase : CommandBase
	{
		protected string _password = "";

		public CommandInterrogationBase(CMModel model, CMView view, CMController controller, string password)
			: base(model, view, controller)
		{
			_password = password;
		}

		public string GetDateFormat()
		{
			string format = "";
			string response;
			// When the request fails, a default response is used whose second line gives the
			// format MM/dd/yyyy.
			if (!_controller.GetRequest("function.txt?function=date_format", null, out response))
			{
				response = "# no_session_id\nMM/dd/yyyy\n";
			}
			// The format is taken from the second line when it is present and not empty, otherwise
			// from the first line.
			string[] responseLines = response.Split(new char[] { '\n' });
			if (responseLines.Length >= 2 && !string.IsNullOrEmpty(responseLines[1]))
			{
				response = responseLines[1];
			}
			else
			{
				response = responseLines[0];
			}
			// "yyyy" becomes "yyy", so the "yy" inside it cannot be matched by a later
			// replacement; FormatDate then looks for "yyy".
			format = response.Replace("yyyy", "yyy");
			if (_controller.HTTPLogEnabled == true)
			{
				Logger.LogDebug("CommandInterrogationBase.GetDateFormat(): response=" + response + "  format=" + format);
			}
			return format;
		}

		public string FormatDate(DateTime dt, string fmt)
		{
			// For 5 March 2021 and the format "MM/dd/yyy", the result is "03/05/2021".
			return fmt.Replace("MM", string.Format("{0:D2}", dt.Month)).Replace("dd", string.Format("{0:D2}", dt.Day)).Replace("yyy", string.Format("{0:D4}", dt.Year));
		}

		public string Compression(bool encode)
		{
			// The version is compared as a whole; for example, 1.18.9 and 1.17.12 get no
			// compression, but 1.18.10 does.
			if (_model.DeviceMajorSoftwareRev < 1 ||
				(_model.DeviceMajorSoftwareRev == 1 &&
				 (_model.DeviceMinorSoftwareRev < 18 ||
				  (_model.DeviceMinorSoftwareRev == 18 && _model.DeviceMicroSoftwareRev < 10))))
			{
				// software revs before 1.18.10 do not support data compression
				return "";
			}
			// When encode is true, "&" is written as "%26" so it stays inside a next_url value and
			// is not read as a separate parameter.
			return ((encode == true) ? "%26" : "&") + "compress=1";
		}

		public bool DataPasscode()
		{
			// Returns true, meaning the passcode flow is used, for software before 1.25.14. The
			// version is compared as a whole; for example, 1.24.20 uses the flow, 1.25.14 does not.
			if (_model.DeviceMajorSoftwareRev < 1 ||
				(_model.DeviceMajorSoftwareRev == 1 &&
				 (_model.DeviceMinorSoftwareRev < 25 ||
				  (_model.DeviceMinorSoftwareRev == 25 && _model.DeviceMicroSoftwareRev < 14))))
			{
				return true;
			}
			return false;
		}

	}
}
