using System;

namespace LorsaNor
{
    /// <summary>
    /// TransGuards create a transaction scope within which a connection's transaction is active.
    /// When a TransGuard is created, it calls BeginTransaction on the connection object.  These
    /// transactions can be nested in that BeginTransaction will create a nested transaction if 
    /// needed.
    /// 
    /// To ensure that a transaction is eventually completed, TransGuards should always be contained
    /// within a using block, as follows:
    /// 
    ///   using(TransGuard guard = new TransGuard(conn))
    ///   {
    ///     // do some stuff
    ///     guard.makeValid();
    ///   }
    ///   
    /// If the guard.makeValid() method is called, then when the TransGuard is disposed, the transaction
    /// will be committed.  If makeValid() is not called, or if an exception is thrown, the transaction
    /// will be invalidated.
    /// 
    /// </summary>
    public class TransGuard : IDisposable
    {
        private IDatabaseTransaction transaction = null;
        private bool owned;
        private bool valid;

        public TransGuard(IDatabaseConnection conn)
            : this(conn, null)
        {
        }

        ~TransGuard()
        {
            Dispose(false);
        }

        public void BeginTransaction(IDatabaseConnection conn)
        {
            if (transaction != null)
            {
                throw new InvalidOperationException("Cannot call BeginTransaction when a transaction is already active");
            }
            if (conn != null)
            {
                transaction = conn.BeginTransaction();
            }
            owned = true;
            valid = false;
        }
        public TransGuard(IDatabaseConnection conn, IDatabaseTransaction trans)
        {
            if (trans != null)
            {
                transaction = trans;
                // This transaction is adopted, so Dispose never calls End on it.
                owned = false;
            }
            else
            {
                // With a null connection no transaction is begun, and Dispose then does nothing.
                if (conn != null)
                {
                    transaction = conn.BeginTransaction();
                }
                owned = true;
            }
            valid = false;
        }

        public void SetTransaction(IDatabaseConnection conn, IDatabaseTransaction trans)
        {
            if (transaction != null)
            {
                throw new InvalidOperationException("Cannot call SetTransaction when a transaction is already active");
            }
            transaction = trans;
            owned = false;
            valid = false;
        }

        public void makeValid()
        {
            valid = true;
        }

        public IDatabaseTransaction Trans
        {
            get { return transaction; }
        }

        public void Close()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            // The transaction has already been handled, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path never touches the transaction, because that object may already
            // have been finalized.
            if (disposing)
            {
                if (transaction != null)
                {
                    if (!valid)
                    {
                        transaction.Invalidate();
                    }

                    // Only a transaction this guard began is ended here. An adopted one is still
                    // invalidated on failure, but its owner ends it.
                    if (owned)
                    {
                        transaction.End();
                    }
                }
            }
            // Setting these after the first call makes a repeated Dispose do nothing: no second
            // Invalidate and no second End, though the transaction reference stays set.
            valid = true;
            owned = false;
        }
    }
}
