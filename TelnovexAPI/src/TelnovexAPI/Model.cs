/*
 * Gives callers entry points into the data model, backed by one ObjectManager built either over a
 * transaction or directly over a database. The chosen constructor records the mode, and Init then
 * creates the manager for it. Each property call builds a fresh wrapper over that shared manager,
 * and task and device lookups go to the matching factory.
 */
using LorsaNor;

namespace TelnovexAPI
{
    internal class Model : IModel
    {
        private Database m_database;
        private Transaction m_transaction;
        private ObjectManager m_objectManager;
        private bool m_isTransaction;

        public virtual bool IsTransaction { get { return m_isTransaction; } }

        public virtual Schedule Schedule { get { return new ScheduleImpl(m_objectManager); } }

        public virtual IIndexedCollection<Site, SiteID> Sites { get { return new SitesCollection(m_objectManager); } }

        public virtual IIndexedCollection<Graph, GraphID> Graphs { get { return new GraphCollection(m_objectManager); } }

        public virtual LorsaNor.CLog Log { get { return new LorsaNor.CLog(m_objectManager.Connection); } }

        public virtual NodeTree NodeTree { get { return new NodeTree(m_objectManager); } }

        /// <summary>
        /// Returns null for any device type other than PreOmega.
        /// </summary>
        public virtual IDevice DoQuickConnect(DeviceType deviceType)
        {
            PreOmegaDevice iDevice = null;
            if (deviceType == DeviceType.PreOmega)
            {
                iDevice = new PreOmegaDevice(m_objectManager);
            }
            return iDevice;
        }

        public virtual ITask GetScheduledTask(ScheduleTaskID id)
        {
            return TaskFactory.Create(m_objectManager, id);
        }

        public virtual IDevice GetDevice(IDInt id)
        {
            return DeviceFactory.Create(m_objectManager, id);
        }

        /// <summary>
        /// In transaction mode the database is taken from the transaction, so m_database is set in
        /// both modes.
        /// </summary>
        internal Model(Transaction transaction)
        {
            m_database = transaction.Database;
            m_transaction = transaction;
            m_isTransaction = true;
            Init();
        }

        internal Model(Database database)
        {
            m_database = database;
            m_isTransaction = false;
            Init();
        }

        /// <summary>
        /// Relies on m_isTransaction and the matching field being set first, which is why each
        /// constructor calls it last.
        /// </summary>
        private void Init()
        {
            if (m_isTransaction)
            {
                m_objectManager = new ObjectManager(m_transaction);
            }
            else
            {
                m_objectManager = new ObjectManager(m_database);
            }
        }
    }
}
