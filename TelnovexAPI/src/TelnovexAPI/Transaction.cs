/*
 * Wraps a LorsaNor database transaction together with its Database and an ObjectManager created
 * for this transaction, through which object states are registered. Disposing the wrapper ends the
 * underlying transaction.
 */
using System;

namespace TelnovexAPI
{
  public class Transaction : IDisposable
  {
    private Database m_database;
    private LorsaNor.IDatabaseTransaction m_transaction;
    private ObjectManager m_objectManager;

    public virtual IModel Model 
    {
      get { 
        // Builds a new Model on each read, so two reads return different instances.
        return new Model( this );
      }
    }

    public virtual Database Database
    {
      get { 
        return m_database; 
      }
    }

    public virtual LorsaNor.IDatabaseTransaction DatabaseTransaction 
    {
      get {
        return m_transaction;
      }
    }

    internal Transaction( Database database, LorsaNor.IDatabaseTransaction transaction )
    {
      m_database = database;
      m_transaction = transaction;

      // The fields are already set here, so the ObjectManager receives a Transaction that holds
      // its database and transaction.
      m_objectManager = new ObjectManager( this );
    }

    private void EndTransaction()
    {
      m_transaction.End();
    }

    internal IObjectState Add( Type type, LorsaNor.IDInt objectID )
    {
      return m_objectManager.GetNewObjectState( type, objectID );
    }

    protected virtual void Dispose( bool disposing )
    {
      if ( disposing )
      {
        // The LorsaNor transaction is ended only on explicit disposal, not when disposing is
        // false.
        EndTransaction();
      }
    }

    public void Dispose()
    {
      Dispose( true );
      GC.SuppressFinalize( this );
    }
  }
}
