/*
 * Wraps a Mutex so that construction waits for it and Dispose releases it, which lets a caller
 * hold it for the span of a using block. A wait of -1 ms has no limit, and a wait that runs out
 * throws TimeoutException. An exception from the wait itself is logged and the constructor returns
 * normally.
 */
using System;
using System.Threading;
using Utility;

namespace NodeTalk2
{
  public class MutexLock : IDisposable
  {
    private Mutex mutex_;

    public MutexLock(Mutex mutex) : this(mutex, -1)
    {
    }

    public MutexLock(Mutex mutex, int ms)
    {
      mutex_ = mutex;
      bool timedOut = false;
      try
      {
        timedOut = !mutex_.WaitOne(ms);
      }
      catch (Exception ex)
      {
        Logger.LogError(ex);
      }
      if (timedOut)
      {
        throw new TimeoutException("Could not acquire the mutex within " + ms + " ms.");
      }
    }

    /// <summary>
    /// Errors from ReleaseMutex, such as releasing on a thread that does not own the mutex, are
    /// logged and not thrown.
    /// </summary>
    private void Release()
    {
      try
      {
        mutex_.ReleaseMutex();
      }
      catch (Exception ex)
      {
        Logger.LogError(ex);
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing)
      {
        Release();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
