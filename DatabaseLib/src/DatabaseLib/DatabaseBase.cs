/*
 * Base class for database access that wraps a connection, tracks a nestable transaction, caches
 * commands by their SQL text and builds SQL with positional parameter names. Derived classes
 * implement CreateCommand and ApplyParameters. GetCommand builds a command the first time a text
 * is seen and re-applies parameters on later calls, then attaches the current transaction and
 * timeout. Begin and Commit count nesting so that only the outermost commit really commits.
 * UseTransaction switches to an outside transaction that this object may not commit or roll back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;

namespace DatabaseLib
{
   public abstract class DatabaseBase : IDisposable
   {
      public enum NullValue { INT64, BYTEARRAY };

      public DatabaseBase()
      {
         CommandTimeout = 30;
      }

      public IDbConnection Connection { get { return connection_; } }
      public IDbTransaction Transaction { get { return transaction_; } }

      /// <summary>
      /// Does nothing when connection_ is null.
      /// </summary>
      public virtual void Open()
      {
         if (connection_ != null)
            connection_.Open();
      }

      public void Close()
      {
         // Any open transaction created by this object is rolled back before the connection closes.
         if (transaction_ != null && ownTransaction_)
            RollbackTransaction();

         if (connection_ != null)
            connection_.Close();
         // Emptying the cache means the next GetCommand for any text builds a new command.
         commands_.Clear();
      }

      /// <summary>
      /// Nested calls only raise the depth. For example, Begin, Begin, Commit leaves the depth at 1
      /// with nothing committed, and a second Commit performs the real commit.
      /// </summary>
      public void BeginTransaction()
      {
         if (ownTransaction_)
         {
            if (transaction_ != null)
            {
               ++transactionDepth_;
               return;
            }
         }
         else
            throw new System.ArgumentException("Cannot begin a new transaction as a transaction not created by this object is in use");
         transaction_ = connection_.BeginTransaction();
         transactionDepth_ = 1;
         ownTransaction_ = true;
      }

      /// <summary>
      /// After this call, Begin, Commit and Rollback throw, and Close will not roll back. Nothing
      /// in this class sets ownTransaction_ back to true.
      /// </summary>
      public void UseTransaction(IDbTransaction transaction)
      {
         ownTransaction_ = false;
         transaction_ = transaction;
      }

      public void CommitTransaction()
      {
         if (ownTransaction_)
         {
            if (transactionDepth_ > 1)
               --transactionDepth_;
            else
            {
               transactionDepth_ = 0;
               if (transaction_ != null)
               {
                  transaction_.Commit();
                  transaction_.Dispose();
                  transaction_ = null;
               }
            }
         }
         else
            throw new System.ArgumentException("A transaction can only be committed if it was created by this object");
      }

      /// <summary>
      /// Discards the whole transaction whatever the nesting depth and resets the depth to 0, so
      /// later Commits at outer levels find no transaction.
      /// </summary>
      public void RollbackTransaction()
      {
         if (ownTransaction_)
         {
            transaction_.Rollback();
            transaction_.Dispose();
            transaction_ = null;
            transactionDepth_ = 0;
         }
         else
            throw new System.ArgumentException("A transaction can only be rolled back if it was created by this object");
      }

      public int CommandTimeout { get; set; }

      protected string CreateInsertStatement(string tableName, string identityField, string paramPrefix, params object[] p)
      {
         if (p.Length % 2 != 0)
            throw new System.ArgumentException("Mismatched field/value pairs - every field must also have a value");
         StringBuilder cmd = new StringBuilder("INSERT INTO ");
         cmd.Append(tableName);
         cmd.Append(" (");
         if (!string.IsNullOrEmpty(identityField))
         {
            cmd.Append(identityField);
            cmd.Append(",");
         }
         for (int i = 0; i < p.Length; i += 2)
         {
            cmd.Append(p[i]);
            if (i < p.Length - 2)
               cmd.Append(",");
         }
         cmd.Append(") VALUES (");
         if (!string.IsNullOrEmpty(identityField))
         {
            cmd.Append(paramPrefix);
            cmd.Append("Identity,");
         }
         int valueIndex = 1;
         for (int i = 0; i < p.Length; i += 2)
         {
            cmd.Append(paramPrefix);
            cmd.Append(valueIndex++);
            if (i < p.Length - 2)
               cmd.Append(",");
         }
         cmd.Append(")");
         return cmd.ToString();
      }

      protected bool ReplaceParameters(ref string sql, string paramPrefix, params object[] p)
      {
         string[] parts = sql.Split(new char[]{'?'});
         if (parts.Length > 1)
         {
            if (p.Length != parts.Length - 1)
               throw new System.ArgumentException("Too few parameters specified: " + (parts.Length - 1) + " needed, but " + p.Length + " provided");
            StringBuilder newSql = new StringBuilder();
            for (int i = 0; i < parts.Length - 1; ++i)
            {
               newSql.Append(parts[i]);
               newSql.Append(paramPrefix);
               newSql.Append(i);
            }
            if (!string.IsNullOrEmpty(parts[parts.Length - 1]))
               newSql.Append(parts[parts.Length - 1]);
            sql = newSql.ToString();
            return true;
         }
         return false;
      }

      /// <summary>
      /// Reads a public IDValue property by reflection and converts it to long. Any exception,
      /// including one from a null o or a failed conversion, yields false, and value is assigned
      /// only on success.
      /// </summary>
      protected bool InvokeIDValue(object o, ref long value)
      {
         try
         {
            PropertyInfo idValue = o.GetType().GetProperty("IDValue");
            if (idValue != null)
            {
               object v = idValue.GetGetMethod().Invoke(o, null);
               value = Convert.ToInt64(v);
               return true;
            }
         }
         catch (Exception) { }
         return false;
      }

      /// <summary>
      /// The cache key is the exact text. The returned command is shared with later calls using the
      /// same text. Transaction and timeout are set on every call so they follow the object's
      /// current state.
      /// </summary>
      public IDbCommand GetCommand(string cmdText, params object[] p)
      {
         IDbCommand result = null;
         if (commands_.ContainsKey(cmdText))
         {
            result = commands_[cmdText];
            ApplyParameters(result, p);
         }
         else
         {
            result = CreateCommand(cmdText, p);
            commands_.Add(cmdText, result);
         }
         result.Transaction = Transaction;
         result.CommandTimeout = CommandTimeout;
         return result;
      }

      #region IDisposable implementation

      public void Dispose()
      {
         Dispose(true);

         GC.SuppressFinalize(this);
      }

      /// <summary>
      /// The finalizer passes false, so only an explicit Dispose touches the commands and the
      /// connection. Cached commands are disposed even when the connection is not owned.
      /// </summary>
      protected virtual void Dispose(bool disposing)
      {
         if (disposing)
         {
            foreach (IDbCommand c in commands_.Values)
               c.Dispose();
            commands_.Clear();
            if ((connection_ != null) && ownConnection_)
            {
               Close();
               connection_.Dispose();
               connection_ = null;
            }
         }
      }

      #endregion

      #region Destructor

      ~DatabaseBase() // the finalizer
      {
         Dispose(false);
      }

      #endregion

      protected abstract void ApplyParameters(System.Data.IDbCommand cmd, params object[] p);
      protected abstract System.Data.IDbCommand CreateCommand(string cmdText, params object[] p);

      protected IDbConnection connection_;
      protected IDbTransaction transaction_;
      /// <summary>
      /// Nesting count of the owned transaction, where 0 means none is open.
      /// </summary>
      protected int transactionDepth_;
      protected bool ownTransaction_ = true;
      protected bool ownConnection_ = true;
      protected Dictionary<string,IDbCommand> commands_ = new Dictionary<string, IDbCommand>();
      protected const string identityCommand_ = "_identity";
   }
}
