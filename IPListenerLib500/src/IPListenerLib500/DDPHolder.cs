/*
 * Holds one optional byte array, where null means empty; Clear, cmx and Dispose all reset it to
 * null, and IsEmpty reports that state.
 */
using System;

namespace IPListenerLib500
{
    class DDPHolder : IDisposable
    {
        public byte[] _ddp = null;
        public DDPHolder()
        {
        }

        void cmx()
        {
            _ddp = null;
        }

        public void Clear()
        {
            _ddp = null;
        }

        public bool IsEmpty()
        {
            return _ddp == null;
        }

        /// <summary>
        /// When disposing is false, the field is left unchanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _ddp = null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

    }
}
