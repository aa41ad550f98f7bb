/*
 * Keeps one process-wide AppContext, created on first request, and hands out new RefCountedPointer
 * wrappers around its shared m_app pointer. Disposing the instance clears the static slot and
 * releases m_app.
 */
using System;
using LorsaNor;

namespace TelnovexAPI
{
    class AppContext : IDisposable
    {
        private static AppContext m_instance;
        private readonly RefCountedPointer m_app = new RefCountedPointer();

        /// <summary>
        /// Every caller's context wraps the same m_app, because the instance is created only when
        /// the static slot is empty.
        /// </summary>
        public static void get_Context(ref RefCountedPointer context)
        {
            if (m_instance == null)
            {
                m_instance = new AppContext();
            }
            
            context = new RefCountedPointer(m_instance.m_app);
        }

        #region Dispose
        private void DisposeManagedObjects()
        {
            if (m_instance != null)
            {
                // Clearing the slot before calling Dispose makes the nested DisposeManagedObjects
                // see null and return, which ends the recursion.
                AppContext instance = m_instance;
                m_instance = null;
                if (instance != null)
                    instance.Dispose();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeManagedObjects();
                }
                finally
                {
                    m_app.Dispose();
                }
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion // Dispose
    }
}
