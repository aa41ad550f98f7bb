// Stand-in for WMI's System.Management client classes (scopes, queries, searchers, objects, event
// watchers): only what the scheduler configuration, the service and the Wakeup Monitor call.
// Objects are the ones published in this process (Instrumentation.Publish); their public
// properties are the WMI properties. Win32_Service objects only keep a start mode in this process.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace System.Management
{
    public class ManagementScope
    {
        public ManagementScope(string path) { Path = path; }
        public string Path { get; }
    }

    public class EventQuery
    {
        public EventQuery(string queryString) { QueryString = queryString; }
        public string QueryString { get; }
        // The class after FROM, e.g. "SELECT * FROM TelnoVex_TaskQueued" gives TelnoVex_TaskQueued.
        internal string ClassName
        {
            get
            {
                string[] words = QueryString.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                int from = Array.FindIndex(words, w => w.Equals("FROM", StringComparison.OrdinalIgnoreCase));
                return from >= 0 && from + 1 < words.Length ? words[from + 1] : "";
            }
        }
    }

    public class WqlEventQuery : EventQuery
    {
        public WqlEventQuery(string queryString) : base(queryString) { }
    }

    public class SelectQuery
    {
        public SelectQuery(string className) : this(className, null) { }
        public SelectQuery(string className, string condition) { ClassName = className; Condition = condition; }
        public string ClassName { get; }
        public string Condition { get; }

        // Only conditions of the form Property='value' (value escaped with \) are used.
        internal bool Matches(ManagementBaseObject candidate)
        {
            if (string.IsNullOrEmpty(Condition)) return true;
            int eq = Condition.IndexOf('=');
            string quoted = Condition.Substring(eq + 1).Trim();
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            for (int i = 1; i < quoted.Length - 1; i++)
            {
                if (quoted[i] == '\\') i++;
                value.Append(quoted[i]);
            }
            return Equals(Convert.ToString(candidate[Condition.Substring(0, eq).Trim()]), value.ToString());
        }
    }

    public class ManagementBaseObject : IDisposable
    {
        internal ManagementBaseObject(object instance) { Instance = instance; }
        internal object Instance { get; }

        public object this[string propertyName]
        {
            get
            {
                Type type = Instance.GetType();
                const BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase;
                PropertyInfo property = type.GetProperty(propertyName, flags);
                FieldInfo field = property == null ? type.GetField(propertyName, flags) : null;
                if (property == null && field == null) throw new ArgumentException("Not found: " + propertyName);
                object value = property != null ? property.GetValue(Instance, null) : field.GetValue(Instance);
                // Embedded objects come back as objects of their own.
                Array array = value as Array;
                if (array != null && !array.GetType().GetElementType().IsPrimitive && array.GetType().GetElementType() != typeof(string))
                {
                    ManagementBaseObject[] objects = new ManagementBaseObject[array.Length];
                    for (int i = 0; i < array.Length; i++) objects[i] = new ManagementBaseObject(array.GetValue(i));
                    return objects;
                }
                return value;
            }
        }

        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private static readonly Dictionary<string, Win32_Service> s_services = new Dictionary<string, Win32_Service>();

        // Only Win32_Service.Name='...' paths are asked for.
        public ManagementObject(string path) : base(GetService(path)) { }

        private static Win32_Service GetService(string path)
        {
            lock (s_services)
            {
                Win32_Service service;
                if (!s_services.TryGetValue(path, out service)) s_services[path] = service = new Win32_Service();
                return service;
            }
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            return Instance.GetType().GetMethod(methodName).Invoke(Instance, args);
        }

        // No service control manager here: the start mode is kept in this process, Manual at first.
        private class Win32_Service
        {
            public string StartMode { get; private set; } = "Manual";

            public uint ChangeStartMode(string startMode)
            {
                StartMode = startMode == "Automatic" ? "Auto" : startMode;
                return 0;
            }
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery m_query;

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query) { m_query = query; }

        public ManagementObjectCollection Get()
        {
            List<ManagementBaseObject> found = new List<ManagementBaseObject>();
            foreach (object instance in WmiRepository.Published())
            {
                ManagementBaseObject candidate = new ManagementBaseObject(instance);
                if (instance.GetType().Name.Equals(m_query.ClassName, StringComparison.OrdinalIgnoreCase) && m_query.Matches(candidate))
                    found.Add(candidate);
            }
            return new ManagementObjectCollection(found);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementBaseObject> m_objects;

        internal ManagementObjectCollection(List<ManagementBaseObject> objects) { m_objects = objects; }

        public ManagementObjectEnumerator GetEnumerator() { return new ManagementObjectEnumerator(m_objects); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        public class ManagementObjectEnumerator : IEnumerator
        {
            private readonly List<ManagementBaseObject> m_objects;
            private int m_index = -1;

            internal ManagementObjectEnumerator(List<ManagementBaseObject> objects) { m_objects = objects; }

            public ManagementBaseObject Current { get { return m_objects[m_index]; } }
            object IEnumerator.Current { get { return Current; } }
            public bool MoveNext() { return ++m_index < m_objects.Count; }
            public void Reset() { m_index = -1; }
        }
    }

    public delegate void EventArrivedEventHandler(object sender, EventArrivedEventArgs e);

    public class EventArrivedEventArgs : EventArgs
    {
        internal EventArrivedEventArgs(ManagementBaseObject newEvent) { NewEvent = newEvent; }
        public ManagementBaseObject NewEvent { get; }
    }

    public class ManagementEventWatcher : IDisposable
    {
        private readonly EventQuery m_query;

        public ManagementEventWatcher(EventQuery query) : this(null, query) { }
        public ManagementEventWatcher(ManagementScope scope, EventQuery query) { m_query = query; }

        public event EventArrivedEventHandler EventArrived;

        internal string ClassName { get { return m_query.ClassName; } }

        public void Start() { WmiRepository.Watch(this, true); }
        public void Stop() { WmiRepository.Watch(this, false); }
        public void Dispose() { Stop(); }

        // Like WMI, events arrive on another thread.
        internal void Deliver(object eventData)
        {
            EventArrivedEventHandler handler = EventArrived;
            if (handler != null)
                ThreadPool.QueueUserWorkItem(s => handler(this, new EventArrivedEventArgs(new ManagementBaseObject(eventData))));
        }
    }

    internal static class WmiRepository
    {
        private static readonly List<object> s_published = new List<object>();
        private static readonly List<ManagementEventWatcher> s_watchers = new List<ManagementEventWatcher>();

        internal static void Publish(object instance, bool publish)
        {
            lock (s_published) { if (publish) s_published.Add(instance); else s_published.Remove(instance); }
        }

        internal static object[] Published()
        {
            lock (s_published) return s_published.ToArray();
        }

        internal static void Watch(ManagementEventWatcher watcher, bool start)
        {
            lock (s_watchers) { s_watchers.Remove(watcher); if (start) s_watchers.Add(watcher); }
        }

        internal static void Fire(object eventData)
        {
            ManagementEventWatcher[] watchers;
            lock (s_watchers) watchers = s_watchers.ToArray();
            foreach (ManagementEventWatcher watcher in watchers)
                if (watcher.ClassName.Equals(eventData.GetType().Name, StringComparison.OrdinalIgnoreCase))
                    watcher.Deliver(eventData);
        }
    }
}

namespace System.Management.Instrumentation
{
    // Stand-in for WMI's provider side: publishing instances and firing events, in this process.
    public class Instrumentation
    {
        public static void Publish(object instance) { WmiRepository.Publish(instance, true); }
        public static void Revoke(object instance) { WmiRepository.Publish(instance, false); }
        public static void Fire(object eventData) { WmiRepository.Fire(eventData); }
    }
}
