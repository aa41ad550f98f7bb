// The WMI classes generated for the service's root\ELNONO namespace (Telnovex_SchedulerService,
// Telnovex_Database, Telnovex_ScheduledTime, Telnovex_QueuedTask): only what the Wakeup Monitor
// reads, each property read from the WMI object it wraps.
using System;
using System.Collections;
using System.Management;

namespace ROOT.ELNONO
{
    /// <summary>
    /// Properties read the wrapped WMI object on every access, so they show the values as fetched
    /// by the query, not live ones.
    /// </summary>
    public class SchedulerService
    {
        private readonly ManagementBaseObject m_object;

        public SchedulerService(ManagementBaseObject managementObject) { m_object = managementObject; }

        /// <summary>
        /// Each call runs a new query on root\ELNONO. If the namespace has no instances, the list
        /// comes back empty rather than null.
        /// </summary>
        public static ICollection GetInstances()
        {
            ArrayList instances = new ArrayList();
            // SelectQuery with only a class name selects every instance of
            // Telnovex_SchedulerService.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(new ManagementScope("root\\ELNONO"), new SelectQuery("Telnovex_SchedulerService"));
            foreach (ManagementBaseObject instance in searcher.Get())
                instances.Add(new SchedulerService(instance));
            return instances;
        }

        /// <summary>
        /// These embedded-object arrays are returned raw; callers wrap each element in Database or
        /// QueuedTask. An unset property casts to null, not to an empty array.
        /// </summary>
        public ManagementBaseObject[] Databases { get { return (ManagementBaseObject[])m_object["Databases"]; } }
        public ManagementBaseObject[] QueuedTasks { get { return (ManagementBaseObject[])m_object["QueuedTasks"]; } }
    }

    public class Database
    {
        private readonly ManagementBaseObject m_object;

        public Database(ManagementBaseObject managementObject) { m_object = managementObject; }

        public string ID { get { return (string)m_object["ID"]; } }
        public string Name { get { return (string)m_object["Name"]; } }
        /// <summary>
        /// Each element is an embedded Telnovex_ScheduledTime object for the ScheduledTime wrapper.
        /// </summary>
        public ManagementBaseObject[] Schedule { get { return (ManagementBaseObject[])m_object["Schedule"]; } }
    }

    public class ScheduledTime
    {
        private readonly ManagementBaseObject m_object;

        public ScheduledTime(ManagementBaseObject managementObject) { m_object = managementObject; }

        public string Name { get { return (string)m_object["Name"]; } }
        /// <summary>
        /// Unlike the string properties, this unboxing cast throws if the property is null.
        /// </summary>
        public DateTime ExecutionTime { get { return (DateTime)m_object["ExecutionTime"]; } }
    }

    public class QueuedTask
    {
        private readonly ManagementBaseObject m_object;

        public QueuedTask(ManagementBaseObject managementObject) { m_object = managementObject; }

        public string Description { get { return (string)m_object["Description"]; } }
        /// <summary>
        /// This is the database name as a string, not a Database wrapper.
        /// </summary>
        public string Database { get { return (string)m_object["Database"]; } }
        public string Status { get { return (string)m_object["Status"]; } }
        public string CurrentTask { get { return (string)m_object["CurrentTask"]; } }
    }
}
