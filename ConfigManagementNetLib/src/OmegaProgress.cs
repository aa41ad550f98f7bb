/*
 * Default progress sink that never reports a cancel and ignores byte counts; derived classes
 * override canceled and set to act on them.
 */
using System;

namespace ConfigManagementNetLib
{
    public class OmegaProgress : IDisposable
    {
        void ReleaseResources()
        {
        }
        /// <summary>
        /// Returning false here means callers polling this base class never stop early.
        /// </summary>
        public virtual bool canceled()
        {
            return false;
        }
        public virtual void set(uint curBytes, uint totalBytes)
        {
        }
        protected virtual void Dispose( bool disposing )
        {
        }
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }
    }
}
