/*
 * Wraps a DbTransaction with a reference count so nested callers can share one transaction. The
 * constructor starts the count at 1, each Begin adds one and each End takes one away. The End that
 * brings the count to zero commits, or rolls back if any holder has called Invalidate. Debug log
 * lines are written only when the connection's EnableQueryTimingLog is set.
 */
using System;
using System.Data;
using System.Data.Common;

namespace LorsaNor {
    public class DatabaseTransaction : IDatabaseTransaction {
        public IDatabaseConnection connection;
        DbTransaction transaction;
        int refcount;
        bool valid = true;

        public DatabaseTransaction(IDatabaseConnection conn, DbTransaction trans) {
            if (conn == null) {
                throw new ArgumentNullException("conn");
            }
            if (trans == null) {
                throw new ArgumentNullException("trans");
            }

            if (conn.EnableQueryTimingLog) {
                Utility.Logger.LogDebug("Begin transaction");
            }
            connection = conn;
            transaction = trans;
            refcount = 1;
        }

        public IDatabaseConnection Connection {
            get {
                return connection;
            }
        }

        public IDbTransaction Transaction {
            get {
                return transaction;
            }
        }

        public bool IsValid {
            get {
                return valid;
            }
        }


        /// <summary>
        /// This is one-way, because nothing sets valid back to true, so once any holder calls it
        /// the final End rolls back even if later holders succeed.
        /// </summary>
        public void Invalidate() {
            valid = false;
        }

        int RefCount {
            get {
                return refcount;
            }
        }

        public void Begin() {
            ++refcount;
        }
        /// <summary>
        /// For example, the constructor gives 1, Begin makes 2, the first End makes 1 and does
        /// nothing, and the second End makes 0 and commits or rolls back. A further End drops to -1
        /// and throws, so each End must pair with the constructor or a Begin.
        /// </summary>
        public void End() {
            --refcount;
            if (refcount < 0) {
                throw new InvalidOperationException("DatabaseTransaction refcount < 0");
            }
            else if (refcount == 0) {
                if (valid) {
                    if (connection.EnableQueryTimingLog) {
                        Utility.Logger.LogDebug("Commit transaction");
                    }
                    transaction.Commit();
                }
                else {
                    if (connection.EnableQueryTimingLog) {
                        Utility.Logger.LogDebug("Rollback transaction");
                    }
                    transaction.Rollback();
                }
            }
        }
    }
}
