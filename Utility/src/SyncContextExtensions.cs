using System;
using System.Threading;

/// <summary>
/// Provides .NET 4.5 extension methods not available in .NET 4.0.
/// </summary>
public static class SyncContextExtensions
{
	/// <summary>
	/// Posts an action to the context after the given delay has elapsed.
	/// </summary>
	/// <param name="context">The context in which to post/send the action.</param>
	/// <param name="delay">The amount of time to delay after which to send the action.</param>
	/// <param name="action">The action to execute.</param>
	public static void Post(this SynchronizationContext context, TimeSpan delay, Action action)
	{
		// The timer is captured by the callback so it can dispose itself, which leaves the timer
		// referenced until it fires.
		Timer timer = null;
		// A period of -1 ms makes the timer fire once; the action then runs on the context, not on
		// the timer's thread pool thread.
		timer = new Timer(ignore =>
		{
			timer.Dispose();
			context.Post(ignore2 => action(), null);
		}, null, TimeSpan.FromMilliseconds(-1), TimeSpan.FromMilliseconds(-1));
		timer.Change(delay, TimeSpan.FromMilliseconds(-1));
	}
}
