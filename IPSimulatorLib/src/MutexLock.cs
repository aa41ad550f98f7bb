using System;
using System.Threading;

// The MutexLock class automatically acquires the mutex it's given, then releases it
// when the resource is disposed.  This allows us to use the using method.
//
// Ex:
// try
// {
//		using (MutexLock m = new MutexLock(M_ObjectLock))
//		{
//			DoWork();
//		}
// }
// catch (Exception)
// {
// }
//
// We don't need to release the mutex explicitly - it's done for us.

namespace IPSimulatorLib
{
	/// <summary>
	/// The constructor blocks until the mutex is owned and Dispose releases it. Dispose once, on
	/// the acquiring thread, since only the owning thread may release a Mutex.
	/// </summary>
	public class MutexLock : IDisposable
	{
		public MutexLock(Mutex mutex)
		{
			mutex_ = mutex;
			mutex_.WaitOne();
		}

		private void ReleaseLock()
		{
			mutex_.ReleaseMutex();
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
				mutex_.ReleaseMutex();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private Mutex mutex_;
	}
}
