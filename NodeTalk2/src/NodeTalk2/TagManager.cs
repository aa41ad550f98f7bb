/*
 * Hands out byte-sized tags from a 256-entry in-use table guarded by a mutex. AssignTag claims the
 * lowest free tag and ReleaseTag frees one.
 */
using System;
using NodeTalk2;

namespace NodeTalk2
{

	public class TagManager : IDisposable
	{
		#region Data Members

	  /// <summary>
	  /// Indexed by tag value, where true means in use. Its 256 entries cover every byte value, so
	  /// ReleaseTag's index is always in range.
	  /// </summary>
	  bool[] tags_ = new bool[256];
	  readonly System.Threading.Mutex tagMutex_ = new System.Threading.Mutex();

		#endregion Data Members

		#region Methods

		/// <summary>
		/// Scans from 0 upward and claims the first free slot. It returns false once all 256 tags
		/// are in use.
		/// </summary>
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
		public unsafe bool AssignTag(byte* tag)
      {
	  using (MutexLock ml = new MutexLock(tagMutex_, -1))
	  {
        for (int b = 0; b < tags_.Length; ++b)
        {
              if (!tags_[b])
              {
                *tag = (byte)b;
                tags_[b] = true;
                return true;

              }
        }

        return false;
	  }
      }

      /// <summary>
      /// Releasing a tag that is already free leaves it free.
      /// </summary>
      public unsafe void ReleaseTag(byte tag)
      {
	    using (MutexLock ml = new MutexLock(tagMutex_, -1))
	    {
          tags_[tag] = false;
	    }
      }
    
      /// <summary>
      /// One character per tag: "x" when in use, "." when free.
      /// </summary>
      public override string ToString()
      {
        var s = "";

        for (var i = 0; i < tags_.Length; i++)
            s += tags_[i] ? "x" : ".";

        return s;
      }

	private void  ClearTags()
	{
            tags_ = null;
	}

			#endregion Methods

	#region IDisposable Members

	/// <summary>
	/// After disposal tags_ is null, so the tag methods can no longer be used.
	/// </summary>
	[System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
	protected virtual void  Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
	{
		if(disposing)
		{
			try
			{
	            tags_ = null;
			}
			finally
			{
				tagMutex_.Dispose();
			}
		}
	}
	public void  Dispose()
	{
		Dispose(true);
		System.GC.SuppressFinalize(this);
	}

	#endregion IDisposable Members
	}

} // NodeTalk2
