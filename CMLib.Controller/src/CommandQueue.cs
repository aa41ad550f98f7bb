/*
 * Runs queued ICMCommand objects one at a time, in the order they were added, on a single
 * background thread. Add appends under a lock and releases the semaphore once per command. The
 * worker Loop waits on that semaphore, pumping Windows Forms messages every 50 ms while idle, then
 * takes the head of the list and runs it, logging any failure. Nothing runs until Run starts the
 * worker. Stop sets a flag and releases the semaphore so the loop wakes, then waits up to two
 * seconds before aborting the thread. Dispose calls Stop and then disposes the semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Utility;

namespace CMLib
{
    /*********************************************************************************/
    public class CommandQueue : IDisposable
    {
        /* Properties *************************************************************/
        public int Count { get { return _commands.Count; } }

        /* Fields *****************************************************************/
        private Object _lock = new Object();
        /// <summary>
        /// Shared by callers and the worker thread; Add, Clear and the dequeue in Loop all touch it
        /// only inside _lock.
        /// </summary>
        private List<ICMCommand> _commands = new List<ICMCommand>();
        /// <summary>
        /// Starts at zero, so the worker blocks until released. Each Add and each Stop adds one
        /// release, and each successful Wait in Loop consumes one.
        /// </summary>
        private SemaphoreSlim _sem = new SemaphoreSlim(0);
        private Thread _thread;
        /// <summary>
        /// Set only by Stop. The worker checks it after every wake-up and again after every
        /// command.
        /// </summary>
        private bool _stop;
        /// <summary>
        /// Read once, when the queue is constructed.
        /// </summary>
        private bool HTTPLogEnabled = Registry.GetLogEnabled("HTTP");

        /* Methods ***********************************************************/
        /// <summary>
        /// Add
        /// </summary>
        /// <param name="command"></param>
        public void Add(ICMCommand command)
        {
            try
            {
                lock (_lock)
                {
                    if (HTTPLogEnabled)
                    {
                        Logger.LogDebug("CommandQueue.Add(): from " + CallStack.Stack + ", " + command + ", length before add=" + _commands.Count.ToString());
                    }
                    _commands.Add(command);
                }
                // Released after the lock is left, giving exactly one wake-up per added command.
                _sem.Release();
            }
            catch (Exception ex)
            {
                Logger.LogError("CommandQueue.Add(): " + ex);
            }
        }
        /// <summary>
        /// Clear
        /// </summary>
        public void Clear()
        {
            try 
            {
                lock (_lock)
                {
                    _commands.Clear();
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CommandQueue.Clear(): " + ex);
            }
        }
        /// <summary>
        /// Run
        /// </summary>
        public void Run()
        {
            // A second Run while a worker exists is ignored.
            if (_thread != null)
            {
                return;
            }
            _thread = new Thread(new ThreadStart(Loop));
            _thread.Start();
        }
        /// <summary>
        /// Stop
        /// </summary>
        public void Stop()
        {
            if (_thread == null)
            {
                return;
            }
            _stop = true;
            // Wakes the worker even when the list is empty, so it sees _stop without waiting for
            // another command.
            _sem.Release();
            // A command still running after 2000 ms is cut short by aborting the worker thread.
            if (!_thread.Join(2000))
            {
                _thread.Abort();
            }
            // Clearing the reference lets a later Run start a new worker.
            _thread = null;
        }
        /// <summary>
        /// Loop
        /// </summary>
        void Loop()
        {
            try
            {
                while (true)
                {
                    // The 50 ms timeout keeps message processing going on the worker thread while
                    // no release is pending.
                    while (!_sem.Wait(50))
                    {
                        Application.DoEvents();
                    }
                    // Checked before dequeuing, so commands still in the list are left unrun once
                    // Stop is called.
                    if (_stop)
                    {
                        return;
                    }
                    ICMCommand command = null;
                    lock (_lock)
                    {
                        // The list can be empty here after a wake-up. Clear removes commands
                        // without taking back their releases, and Stop's release has no command.
                        if (_commands.Count > 0)
                        {
                            command = _commands[0];
                            _commands.RemoveAt(0);
                            if (HTTPLogEnabled)
                            {
                                Logger.LogDebug("CommandQueue.Loop():  removed " + command + ", length after remove=" + _commands.Count.ToString());
                            }
                        }
                    }
                    if (command != null)
                    {
                        try
                        {
                            command.Execute();
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError("CommandQueue.Loop():  Command " + command + " failed: " + ex);
                        }
                    }
                    // Leaves the loop right after a command finishes, without going back to the
                    // wait.
                    if (_stop)
                    {
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("CommandQueue.Loop(): " + ex);
            }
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
        /// From the finalizer, disposing is false and nothing is stopped or released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Stop();
                _sem.Dispose();
            }
        }
        ~CommandQueue()
        {
            Dispose(false);
        }
    }
}
