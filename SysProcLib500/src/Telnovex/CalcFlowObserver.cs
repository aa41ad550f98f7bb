/*
 * Counts the points a CalcFlow completes by listening to its state-change event and, when asked,
 * shows a progress window that receives every state change. Dispose detaches the handler and
 * closes that window, ending both counting and display.
 */
using System;
using Shared500;

using DataMgrLib;

using Telnovex.UI;

namespace Telnovex
{
    class CalcFlowObserver : IDisposable
    {
        public CalcFlowObserver(CalcFlow cf, bool showProgressUI)
        {
            cf_ = cf;
            totalPoints_ = 0;
            progressDlg = null;

            // The flow holds a reference to this observer until Dispose removes the handler.
            cf_.OnStateChanged += new CalcFlow.StateChanged(OnStateChangedHandler);

            if (showProgressUI)
            {
                progressDlg = new CalcFlowProgress();
                progressDlg.Show();
            }
        }

        #region IDisposable members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false, nothing is released.
            if (disposing)
                DoDispose();
        }

        private void DoDispose()
        {
            // A new delegate still removes the subscription, because delegate equality compares
            // target and method.
            cf_.OnStateChanged -= new CalcFlow.StateChanged(OnStateChangedHandler);

            CalcFlowProgress tempCFP = progressDlg;

            if (tempCFP != null)
                tempCFP.Close();
        }

        #endregion

        public int TotalPoints
        {
            get { return totalPoints_; }
        }

        protected void OnStateChangedHandler(CalcFlow.State s, int val1, int val2)
        {
            // Only PointEnd counts, so three PointEnd events give TotalPoints 3 whatever other
            // states arrive.
            if (s == CalcFlow.State.PointEnd)
                ++totalPoints_;

            CalcFlowProgress tempCFP = progressDlg;

            if (tempCFP != null)
                tempCFP.SetState(s, val1, val2);
        }

        CalcFlow        cf_;
        int             totalPoints_;
        CalcFlowProgress    progressDlg;
    }
}
