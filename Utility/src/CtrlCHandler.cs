using System;
using System.Threading;

namespace Utility
{
    /// <summary>
    /// Provides a mechanism to manage Ctrl-C Events for console applications.
    /// </summary>
    public class CtrlCHandler
    {
        /// <summary>
        /// When called, it allows the control-break (CTRL-C) in a 'console application'
        /// to close the application immediately, so that any threads are killed, and
        /// the console closed. It has to be called after your main function has been
        /// run in order to override the .Net control code.
        /// </summary>
        public static void SetCtrlCToEnvironmentExit() 
        {
            //To turn off CTRL-C behaviour in the console if required:
            Console.TreatControlCAsInput = false;

            //Next you must add your handler code:
            Console.CancelKeyPress += new ConsoleCancelEventHandler(
            delegate(object sender, ConsoleCancelEventArgs e)
            {
                //SpecialKey is one of these members:
                //ControlBreak:     CTRL+BREAK
                //ControlC:         CTRL+C
                if (e.SpecialKey == ConsoleSpecialKey.ControlBreak)
                {
                    // Environment.Exit runs on another thread and this thread joins it, so the
                    // handler never returns for Ctrl-Break.
                    Thread thr = new Thread(() => Environment.Exit(1));
                    thr.Start();
                    thr.Join();
                }
                if (e.SpecialKey == ConsoleSpecialKey.ControlC)
                {
                    //if you set e.Cancel to true, your program will be notified of
                    //the keyboard event, but it will stay alive. if you don’t
                    //set it, or set it to false, the control code within .Net
                    //Framework will be performed, which by default causes the
                    //termination of the application
                    e.Cancel = true;
                    // The exit is started on a new thread so the handler can return first; the
                    // exit code is 2 for Ctrl-C and 1 for Ctrl-Break.
                    new Thread(() => Environment.Exit(2)).Start();
                }
            });
        }


        /// <summary>
        /// Static method for avoiding the ugly AutoResetEvent vars in the beginning
        /// of nearly every main console app. Is called from main to block the thread
        /// until a kill command is received from the system via a ControlC or Kill
        /// request. Initializes non signals AutoResetEvent on call. When the AutoResetEvent
        /// is signaled externally, the CtrlC handler exits allowing the main thread to end.
        /// usage: CtrlCHandler.BlockUntilCtrlC();
        /// </summary>
        public static void BlockUntilCtrlC()
        {
            // This blocks the calling thread until Ctrl-C or Ctrl-Break; a handler is added on
            // every call and none is ever removed.
            AutoResetEvent are = new AutoResetEvent(false);
            SetCtrlCAutoResetEvent(are);
            are.WaitOne();
        }
        
        /// <summary>
        /// Takes a instance of a pre-initialized AutoResetEvent and waits for a ControlC
        /// or Kill command to be received by the system after which it sends a 'signal'
        /// to the AutoResetEvent. Normally this function is used in either a WindowsService
        /// BackgroundWorkerThread or in the 'Main' method of a console application to
        /// keep the process alive until the kill command is received. The AutoResetEvent
        /// is then used by the application to 'return' from the keep alive function.
        /// </summary>
        /// <param name="doneEvent"> </param>
        public static void SetCtrlCAutoResetEvent(AutoResetEvent doneEvent) 
        {
            //To turn off CTRL-C behaviour in the console if required:
            Console.TreatControlCAsInput = false;

            //Next you must add your handler code:
            Console.CancelKeyPress += new ConsoleCancelEventHandler(
            delegate(object sender, ConsoleCancelEventArgs e)
            {
                //SpecialKey is one of these members:
                //ControlBreak:     CTRL+BREAK
                //ControlC:         CTRL+C
                if (e.SpecialKey == ConsoleSpecialKey.ControlBreak)
                {
                    // Ctrl-Break cannot be cancelled, so the process may end before the waiting
                    // code gets to run.
                    doneEvent.Set();
                }
                if (e.SpecialKey == ConsoleSpecialKey.ControlC)
                {
                    //if you set e.Cancel to true, your program will be notified of
                    //the keyboard event, but it will stay alive. if you don’t
                    //set it, or set it to false, the control code within .Net
                    //Framework will be performed, which by default causes the
                    //termination of the application
                    e.Cancel = true;
                    doneEvent.Set();
                }
            });
        }
    }
}
