using System;
using System.Windows.Forms;

namespace CMLib
{
    // An implementation of the WebBrowser control that enables
    // a subset of CommonDialog boxes.
    //
    //   MessageBox() can be enabled by the ShowMessage event
    //
    public class CMWebBrowser : WebBrowser
    {
        #region Public Methods
        public void CreateTheHandle()
        {
            // WebBrowser does not create it's native control until the handle is actually
            // required. This calls the native CrewateWindow() method and the browser is then
            // fully intitialized. Issue encountered was the DocumentCompleted event msg
            // was occurring before the handle was actually created. This signaled the html
            // parsing period and the OnShowMessage event failed examples/scenarios:
            // 1) (pondView GetReading) an error (404) for /pda_readings.html would come while
            // the CMView was calling the GetHtmlTable() method when startnavigation was happening.
            // A DocumentCompleted event would lead to a CMView.DocComplete. But because the hadle
            // was not created, the system MessageBox was not showing.
            // 2) CommClock time setting was occuring after this issue. The html had a parsing alert
            // and would get stuck on that page because of the hadle not being created.
            base.CreateHandle();
        }
        #endregion
        #region Event
        // Gets called when a alert style message box is needed.
        public event EventHandler<ShowMessageEventArgs> ShowMessage
        {
            add
            {
                Events.AddHandler("ShowMessage", value);
            }
            remove
            {
                Events.RemoveHandler("ShowMessage", value);
            }
        }
    
        /// <summary>
        /// Raises ShowMessage only when a handler is attached; with no handler the site reports the
        /// alert as unhandled.
        /// </summary>
        protected virtual void OnShowMessage(ShowMessageEventArgs e)
        {
            // The handler list is stored under the string key "ShowMessage", so this lookup must
            // use the same key as add and remove.
            EventHandler<ShowMessageEventArgs> eventDelegate = this.Events["ShowMessage"] as EventHandler<ShowMessageEventArgs>;
            if (null != eventDelegate)
            {
                eventDelegate(this, e);
            }
        }
        #endregion
        #region Protected Methods
        /// <summary>
        /// Replaces the default site so the browser's alert requests reach CMWebBrowserSite and its
        /// IDocHostShowUI methods.
        /// </summary>
        protected override WebBrowserSiteBase CreateWebBrowserSiteBase()
        {
            return new CMWebBrowserSite(this);
        }
        #endregion Protected methods

        // NestedClass inheritance
        //
        // Setup a new WebBrowserSite Class. This enables our event
        // on the showMessage event
        //
        protected class CMWebBrowserSite : WebBrowser.WebBrowserSite, IDocHostShowUI
        {
            // A private field to keep track of which browser object we are 
            // associated with.
            private readonly CMWebBrowser host;
            // constructor.
            public CMWebBrowserSite(CMWebBrowser host) : base(host)
            {
                this.host = host;
            }

            // modify only ShowMessage
            public int ShowMessage(IntPtr hwnd, string lpstrText, string lpstrCaption, int dwType, string lpstrHelpFile, int dwHelpContext, out int lpResult)
            {
                // A fresh args object for each alert, so Handled and Result from an earlier alert
                // never leak into this one.
                ShowMessageEventArgs args = new ShowMessageEventArgs(lpstrText, lpstrCaption, dwType, lpstrHelpFile, dwHelpContext);
                // raise the ShowMessage event with the CMWebBrowser class
                host.OnShowMessage(args);
                // if the event handling code, set the values and return S_OK to indicate
                // we handled it.
                if (args.Handled)
                {
                    // The handler's Result is passed back to the browser as the alert's return
                    // value, for example the button pressed.
                    lpResult = args.Result;
                    // Returning S_OK tells the browser the alert was shown here, so it shows no
                    // dialog of its own.
                    return 0; // S_OK
                }

                // set output parameters to indicate we did not edit 
                lpResult = 0;
                // we aren't handling this so return S_FALSE
                return 1; // S_FALSE
            }
            // ShowHelp - n/i
            public int ShowHelp(IntPtr hwnd, string pszHelpFile, int uCommand, int dwData, POINT ptMouse, object pDispatchObjectHit)
            {
                // S_FALSE leaves help display to the browser's default behaviour.
                return 1; // S_FALSE
            }

        }
    }
}
