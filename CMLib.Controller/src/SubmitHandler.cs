/*
 * Tracks which named submit button the user clicked on the page shown in a CMWebBrowser. The click
 * is kept as an "&name=value" fragment in SelectedButton. The constructor hooks the current
 * document at once, so a loaded document must exist by then. AttachSubmitHandlers walks every
 * form's descendants recursively and attaches an onclick handler to each named submit input. It
 * stores one handler per name so that DetachSubmitHandlers, run from Dispose, can find the element
 * by that name and remove the handler.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Utility;

namespace CMLib
{
    /*********************************************************************************/
    public class SubmitHandler : IDisposable
    {
        /* Properties ******************************************************/
        public String SelectedButton { get; private set; }

        /* Fields **********************************************************/
        private CMWebBrowser _webBrowser;
        /// <summary>
        /// Maps a submit button's name to its onclick handler. Only the first handler seen for a
        /// name is kept, for use by DetachSubmitHandlers.
        /// </summary>
        private Dictionary<string, EventHandler> _buttonHandlers = new Dictionary<string, EventHandler>();

        /* Methods *********************************************************/
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="webBrowser"></param>
        public SubmitHandler(CMWebBrowser webBrowser)
        {
            SelectedButton = "";
            _webBrowser = webBrowser;
            AttachSubmitHandlers();
        }
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only an explicit Dispose detaches handlers. The finalizer passes false and
                // leaves them attached.
                DetachSubmitHandlers();
            }
        }
        /// <summary>
        /// Dispose
        /// </summary>
        ~SubmitHandler()
        {
            Dispose(false);
        }
        /// <summary>
        /// Submits
        /// </summary>
        public void AttachSubmitHandlers()
        {
            // Resets the recorded selection and the name map before scanning the document again.
            SelectedButton = "";
            _buttonHandlers.Clear();
            foreach (object o in _webBrowser.Document.Forms)
            {
                HtmlElement form = (HtmlElement)o;
                foreach (HtmlElement child in form.Children)
                {
                    AttachSubmitHandlers(child);
                }
            }
        }
        private void AttachSubmitHandlers(HtmlElement e)
        {
            if (e.DomElement is mshtml.HTMLInputElement)
            {
                mshtml.HTMLInputElement inputElement = e.DomElement as mshtml.HTMLInputElement;
                // Unnamed submit inputs are skipped, as are all non-submit inputs.
                if (inputElement.type == "submit" && !String.IsNullOrEmpty(e.Name))
                {
                    // Remember selected SelectedButton
                    EventHandler eh = ((object o, EventArgs ea) =>
                    {
                        // The lambda captures this button's element, so each handler records its
                        // own name and value. For example, name "action" and value "Save" give
                        // "&action=Save".
                        SelectedButton = "&" + URLEncode.Encode(e.Name) + "=" + URLEncode.Encode(inputElement.value);
                    });
                    e.AttachEventHandler("onclick", eh);
                    // Only the first submit button with a given name is recorded.
                    if (!_buttonHandlers.ContainsKey(e.Name))
                    {
                        _buttonHandlers.Add(e.Name, eh);
                    }
                }
            }
            // Recursing into every child reaches submit inputs nested at any depth inside a form.
            foreach (HtmlElement child in e.Children)
            {
                AttachSubmitHandlers(child);
            }
        }

        public void DetachSubmitHandlers()
        {
            foreach (String key in _buttonHandlers.Keys)
            {
                // The lookup uses the stored button name as the id. Keys with no matching element
                // are skipped.
                HtmlElement e = _webBrowser.Document.GetElementById(key);
                if (e != null)
                {
                    e.DetachEventHandler("onclick", _buttonHandlers[key]);
                }
            }
        }
    }
}
