using System.Windows.Forms;

namespace CMLib
{
    public partial class CMView
    {
        /// <summary>
        /// Builds the query string of the page's form that posts to url (name=value pairs of its
        /// inputs and selects, as ProcessHTMLElement writes them). False when no form of the page
        /// posts there, so the navigation is a plain GET.
        /// </summary>
        private bool BuildFormQueryString(string url, out string queryString)
        {
            queryString = "";
            if (_webBrowser == null || _webBrowser.Document == null)
            {
                return false;
            }
            foreach (HtmlElement form in _webBrowser.Document.Forms)
            {
                string action = FixURL(form.GetAttribute("action") ?? "").Split('?')[0];
                if (action.Length == 0 || !url.TrimStart('/').EndsWith(action.TrimStart('/')))
                {
                    continue;
                }
                foreach (HtmlElement child in form.Children)
                {
                    ProcessHTMLElement(child, ref queryString);
                }
                return true;
            }
            return false;
        }
    }
}
