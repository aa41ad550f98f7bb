/*
 * Hands out per-object state records and relays change and delete notices among all records that
 * share a type and ID. GetNewObjectState creates a ManagedObject and files a weak reference to it
 * under m_objectMap[type][id]. When a record posts a change or deletion, the manager walks that
 * list, flags each still-live record and drops references whose targets were collected. Each
 * record answers metadata queries by delegating to its manager, which reads the Database and, when
 * built from a Transaction, that transaction. The constructor takes a pointer to the shared
 * AppContext, which Dispose releases.
 */
using System;
using System.Collections.Generic;
using LorsaNor;

namespace TelnovexAPI
{
    class ObjectManager : IObjectMetadata, IDisposable
    {
        /// <summary>
        /// Maps object type to object ID to weak references of every state issued for that pair;
        /// outer and inner keys are never removed, and only dead list entries are pruned.
        /// </summary>
        private Dictionary<Type, Dictionary<IDInt, List<WeakReference>>> m_objectMap;
        private Database m_database;
        private Transaction m_transaction;
        private readonly RefCountedPointer m_appContext;

        /// <summary>
        /// State record for one object instance: it stores whether its data must be reloaded and
        /// whether the object was deleted, and it forwards metadata queries and notifications to
        /// the owning manager.
        /// </summary>
        private class ManagedObject : IObjectState, IObjectMetadata
        {
            private bool m_needsUpdate;
            private bool m_isOrphaned;
            private ObjectManager m_objectManager;
            private Type m_type;
            private IDInt m_id;

            public ManagedObject(ObjectManager objectManager, Type type, IDInt id)
            {
                // Starts true so a freshly issued state reports that its data has yet to be
                // loaded.
                m_needsUpdate = true;
                m_isOrphaned = false;
                m_objectManager = objectManager;
                m_type = type;
                m_id = id;
            }
            
            #region IObjectState
            public virtual Type Type
            {
                get
                {
                    return m_type;
                }
            }

            public virtual IDInt ID
            {
                get
                {
                    return m_id;
                }
            }

            public void DataUpdated()
            {
                m_needsUpdate = true;
            }

            public void DataDeleted()
            {
                m_isOrphaned = true;
            }
            #endregion

            #region IObjectMetadata
            public virtual IObjectMetadata Metadata
            {
                get { return this; }
            }

            public virtual bool IsTransacted
            {
                get
                {
                    return m_objectManager.IsTransacted;
                }
            }

            public virtual IDatabaseConnection Connection
            {
                get
                {
                    return m_objectManager.Connection;
                }
            }

            public virtual IDatabaseTransaction Transaction
            {
                get
                {
                    return m_objectManager.Transaction;
                }
            }

            public virtual Database Database
            {
                get
                {
                    return m_objectManager.Database;
                }
            }

            public virtual IDatabase FLDCDatabase
            {
                get
                {
                    return m_objectManager.FLDCDatabase;
                }
            }

            public virtual void get_Context(ref RefCountedPointer context)
            {
                m_objectManager.get_Context(ref context);
            }

            public virtual IObjectState GetNewObjectState(Type objectType, IDInt objectId)
            {
                return m_objectManager.GetNewObjectState(objectType, objectId);
            }
            #endregion

            public virtual bool NeedsUpdate
            {
                get
                {
                    return m_needsUpdate;
                }
            }

            public virtual bool IsOrphaned
            {
                get
                {
                    return m_isOrphaned;
                }
            }
            
            public virtual void ClearNeedsUpdate()
            {
                m_needsUpdate = false;
            }


            /// <summary>
            /// Notifies every live state registered for the same type and ID, this one included, so
            /// its own NeedsUpdate is set again as well.
            /// </summary>
            public virtual void PostDataChanged()
            {
                m_objectManager.PostDataChanged(this);
            }

            public virtual void PostDataDeleted()
            {
                m_objectManager.PostDataDeleted(this);
            }
        }

        public virtual bool IsTransacted
        {
            get
            {
                // True only for a manager built with the Transaction constructor, since nothing
                // else assigns m_transaction.
                return m_transaction != null;
            }
        }

        public virtual IDatabaseConnection Connection
        {
            get
            {
                return m_database.Connection;
            }
        }

        public virtual IDatabaseTransaction Transaction
        {
            get
            {
                // Reads the field once so the null check and the dereference use the same value.
                Transaction transaction = m_transaction;
                return transaction == null ? null : transaction.DatabaseTransaction;
            }
        }

        public virtual Database Database
        {
            get
            {
                return m_database;
            }
        }

        public virtual IDatabase FLDCDatabase
        {
            get
            {
                return m_database.GetDatabase();
            }
        }

        public virtual void get_Context(ref RefCountedPointer context)
        {
            context = new RefCountedPointer(m_appContext);
        }

        /// <summary>
        /// Each call makes a new state even when one already exists for the same pair; for example,
        /// two calls for (T, 5) leave two weak references in that list, and a change posted through
        /// either one marks both.
        /// </summary>
        public virtual IObjectState GetNewObjectState(Type type, IDInt id)
        {
            if (!m_objectMap.ContainsKey(type))
            {
                m_objectMap[type] = new Dictionary<IDInt, List<WeakReference>>();
            }

            Dictionary<IDInt, List<WeakReference>> objectIdMap = m_objectMap[type];
            if (!objectIdMap.ContainsKey(id))
            {
                objectIdMap[id] = new List<WeakReference>();
            }

            ManagedObject result = new ManagedObject(this, type, id);
            objectIdMap[id].Add(new WeakReference(result));

            return result;
        }

        public void PostDataChanged(IObjectState state)
        {
            System.Diagnostics.Debug.Assert(state != null);
            // These are debug-only checks; the explicit null test below still runs in release
            // builds, where Debug.Assert calls are removed.
            System.Diagnostics.Debug.Assert(state.GetType() == typeof(ManagedObject));
            if (state == null)
            {
                throw new ArgumentException();
            }
            
            ManagedObject objectState = (ManagedObject)state;
            // Lookup succeeds for states issued by this manager, since GetNewObjectState created
            // both keys; the cast above throws InvalidCastException for any other IObjectState.
            List<WeakReference> referenceList = m_objectMap[objectState.Type][objectState.ID];
            // Iterates a copy because entries are removed from referenceList inside the loop,
            // which would invalidate an enumerator over the list itself.
            foreach (WeakReference reference in referenceList.ToArray())
            {
                ManagedObject target = (ManagedObject)reference.Target;
                if (target != null)
                {
                    target.DataUpdated();
                }
                else
                {
                    // Target is null once the state has been garbage-collected, so its entry is
                    // pruned instead of notified.
                    referenceList.Remove(reference);
                }
            }
        }

        public void PostDataDeleted(IObjectState state)
        {
            System.Diagnostics.Debug.Assert(state != null);
            System.Diagnostics.Debug.Assert(state.GetType() == typeof(ManagedObject));

            if (state == null)
            {
                throw new ArgumentException();
            }

            // Same walk as PostDataChanged, but live states are marked orphaned instead of needing
            // an update.
            ManagedObject objectState = (ManagedObject)state;
            List<WeakReference> referenceList = m_objectMap[objectState.Type][objectState.ID];
            foreach (WeakReference reference in referenceList.ToArray())
            {
                ManagedObject target = (ManagedObject)reference.Target;
                if (target != null)
                {
                    target.DataDeleted();
                }
                else
                {
                    referenceList.Remove(reference);
                }
            }
        }

        internal ObjectManager(Database database)
        {
            m_database = database;
            // Obtains this manager's own counted reference to the shared app context, which
            // Dispose releases.
            AppContext.get_Context(ref m_appContext);
            Init();
        }

        /// <summary>
        /// Chains to the Database constructor first, so the context and map exist before the
        /// transaction is stored.
        /// </summary>
        internal ObjectManager(Transaction transaction) : this(transaction.Database)
        {
            m_transaction = transaction;
        }

        private void Init()
        {
            m_objectMap = new Dictionary<Type, Dictionary<IDInt, List<WeakReference>>>();
        }

        public void Placeholder()
        {
        }

        #region Dispose
        /// <summary>
        /// Releases only the context pointer taken in the constructor; the database, transaction
        /// and tracked states are left untouched.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_appContext.Dispose();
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
