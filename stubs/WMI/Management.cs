// Stand-in for WMI's System.Management client classes (scopes, queries, searchers, objects, event
// watchers): only what the scheduler configuration, the service and the Wakeup Monitor call.
// Like the WMI host, it serves what a process publishes (Instrumentation) to every process of this
// machine: while a process has objects published it listens on 127.0.0.1:WmiRepository.Port;
// searchers ask it for the objects of a class (their public properties, as JSON), event watchers
// keep a connection to it and get each event it fires. Win32_Service objects only keep a start
// mode, in a file under the user's home. RegistryKeyChangeEvent watchers look at the registry key
// their query names, as Mono keeps it for every process (see RegistryValuesFile).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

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

        // What the WHERE clause gives a property, e.g. KeyPath='A\\B' gives A\B (quoted, \ escaping).
        internal string Value(string property)
        {
            int at = QueryString.IndexOf(property + "=", StringComparison.OrdinalIgnoreCase) + property.Length + 1;
            System.Text.StringBuilder value = new System.Text.StringBuilder();
            for (int i = at + 1; QueryString[i] != QueryString[at]; i++)
            {
                if (QueryString[i] == '\\') i++;
                value.Append(QueryString[i]);
            }
            return value.ToString();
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
        internal ManagementBaseObject(JObject properties) { Properties = properties; }
        internal JObject Properties { get; }

        public object this[string propertyName]
        {
            get
            {
                JToken value = Properties.GetValue(propertyName, StringComparison.OrdinalIgnoreCase);
                if (value == null) throw new ArgumentException("Not found: " + propertyName);
                // Embedded objects come back as objects of their own.
                JArray array = value as JArray;
                if (array != null) return array.Select(o => new ManagementBaseObject((JObject)o)).ToArray();
                return ((JValue)value).Value;
            }
        }

        public void Dispose() { }
    }

    public class ManagementObject : ManagementBaseObject
    {
        private readonly string m_startModeFile;

        // Only Win32_Service.Name='...' paths are asked for. No service control manager here: a
        // service's start mode is kept in ~/.wmi/Win32_Service/<name>, Manual until changed.
        public ManagementObject(string path) : base(new JObject())
        {
            m_startModeFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".wmi", "Win32_Service", path.Split('\'')[1]);
            Properties["StartMode"] = File.Exists(m_startModeFile) ? File.ReadAllText(m_startModeFile) : "Manual";
        }

        public object InvokeMethod(string methodName, object[] args)
        {
            if (methodName != "ChangeStartMode") throw new ArgumentException("Not found: " + methodName);
            Directory.CreateDirectory(Path.GetDirectoryName(m_startModeFile));
            File.WriteAllText(m_startModeFile, (string)args[0] == "Automatic" ? "Auto" : (string)args[0]);
            return 0u;
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly SelectQuery m_query;

        public ManagementObjectSearcher(ManagementScope scope, SelectQuery query) { m_query = query; }

        public ManagementObjectCollection Get()
        {
            List<ManagementBaseObject> found = new List<ManagementBaseObject>();
            foreach (JObject instance in WmiRepository.Get(m_query.ClassName))
            {
                ManagementBaseObject candidate = new ManagementBaseObject(instance);
                if (m_query.Matches(candidate)) found.Add(candidate);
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
        private CancellationTokenSource m_watching;

        public ManagementEventWatcher(EventQuery query) : this(null, query) { }
        public ManagementEventWatcher(ManagementScope scope, EventQuery query) { m_query = query; }

        public event EventArrivedEventHandler EventArrived;

        // Events fired after Start returns arrive; while no process publishes, the watcher tries
        // again each second.
        public void Start()
        {
            Stop();
            CancellationTokenSource watching = m_watching = new CancellationTokenSource();
            if (m_query.ClassName.Equals("RegistryKeyChangeEvent", StringComparison.OrdinalIgnoreCase))
            {
                string valuesFile = RegistryValuesFile(m_query.Value("KeyPath"));
                string values = ReadValues(valuesFile);
                new Thread(() => WatchKey(valuesFile, values, watching.Token)) { IsBackground = true }.Start();
                return;
            }
            StreamReader events = WmiRepository.Watch();
            new Thread(() => Listen(events, watching.Token)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            if (m_watching != null) m_watching.Cancel();
            m_watching = null;
        }

        public void Dispose() { Stop(); }

        private void Listen(StreamReader events, CancellationToken stopped)
        {
            for (; !stopped.IsCancellationRequested; events = WmiRepository.Watch())
            {
                if (events != null)
                {
                    using (events)
                    using (stopped.Register(events.Dispose))
                    {
                        try
                        {
                            // Each line: the event's class, then its properties.
                            for (string line; (line = events.ReadLine()) != null && !stopped.IsCancellationRequested; )
                            {
                                string[] classAndProperties = line.Split(new[] { ' ' }, 2);
                                if (classAndProperties[0].Equals(m_query.ClassName, StringComparison.OrdinalIgnoreCase))
                                    Deliver(JObject.Parse(classAndProperties[1]));
                            }
                        }
                        catch (Exception) { } // stopped, or the publishing process ended
                    }
                }
                stopped.WaitHandle.WaitOne(1000);
            }
        }

        // Mono keeps each key of HKEY_LOCAL_MACHINE (the only hive asked for) as a folder, its name
        // in lower case, under MONO_REGISTRY_PATH or else the registry folder beside Mono's
        // configuration folder; its values are in the folder's values.xml, written by whichever
        // process changed them (when it closes or flushes the key, or seconds after the change).
        private static string RegistryValuesFile(string keyPath)
        {
            string store = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")
                ?? Path.Combine(Path.GetDirectoryName(Runtime.InteropServices.RuntimeEnvironment.SystemConfigurationFile), "..", "registry");
            return Path.Combine(store, "LocalMachine", keyPath.Replace('\\', '/').ToLower(), "values.xml");
        }

        // The key's values as written; null while its writer holds the file.
        private static string ReadValues(string valuesFile)
        {
            try { return File.Exists(valuesFile) ? File.ReadAllText(valuesFile) : ""; }
            catch (IOException) { return null; }
        }

        // Looks each second; each change of the key's values is one event (Hive, KeyPath).
        private void WatchKey(string valuesFile, string values, CancellationToken stopped)
        {
            while (!stopped.WaitHandle.WaitOne(1000))
            {
                string now = ReadValues(valuesFile);
                if (now == null || now == values) continue;
                values = now;
                Deliver(new JObject { ["Hive"] = m_query.Value("Hive"), ["KeyPath"] = m_query.Value("KeyPath") });
            }
        }

        // Like WMI, events arrive on another thread.
        private void Deliver(JObject eventData)
        {
            EventArrivedEventHandler handler = EventArrived;
            if (handler != null)
                ThreadPool.QueueUserWorkItem(s => handler(this, new EventArrivedEventArgs(new ManagementBaseObject(eventData))));
        }
    }

    // The WMI host of this machine: the process that publishes serves its objects and events on one
    // loopback port; every other process reads them from there.
    internal static class WmiRepository
    {
        internal const int Port = 24135;

        private static readonly object s_lock = new object();
        private static readonly List<object> s_published = new List<object>();
        private static readonly List<StreamWriter> s_watchers = new List<StreamWriter>();
        private static TcpListener s_listener;

        // Throws SocketException when another process publishes already.
        internal static void Publish(object instance, bool publish)
        {
            lock (s_lock)
            {
                if (publish && s_listener == null)
                {
                    TcpListener listener = new TcpListener(IPAddress.Loopback, Port);
                    listener.Start();
                    new Thread(() => Serve(listener)) { IsBackground = true }.Start();
                    s_listener = listener;
                }
                if (publish) s_published.Add(instance); else s_published.Remove(instance);
                if (s_published.Count == 0 && s_listener != null)
                {
                    s_listener.Stop();
                    s_listener = null;
                    s_watchers.ForEach(w => w.Dispose());
                    s_watchers.Clear();
                }
            }
        }

        internal static void Fire(object eventData)
        {
            string line = eventData.GetType().Name + " " + JsonConvert.SerializeObject(eventData);
            lock (s_lock)
            {
                foreach (StreamWriter watcher in s_watchers.ToArray())
                {
                    try { watcher.WriteLine(line); }
                    catch (Exception) { s_watchers.Remove(watcher); }
                }
            }
        }

        // The published objects of a class; none while no process publishes.
        internal static JArray Get(string className)
        {
            try
            {
                using (StreamReader answer = Ask("GET " + className))
                    return JArray.Parse(answer.ReadLine());
            }
            catch (SocketException)
            {
                return new JArray();
            }
        }

        // A connection that gets the events fired from now on; null while no process publishes.
        internal static StreamReader Watch()
        {
            try
            {
                StreamReader events = Ask("WATCH");
                events.ReadLine(); // taken on
                return events;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static StreamReader Ask(string request)
        {
            TcpClient client = new TcpClient();
            try
            {
                client.Connect(IPAddress.Loopback, Port);
                new StreamWriter(client.GetStream()) { AutoFlush = true }.WriteLine(request);
                return new StreamReader(client.GetStream());
            }
            catch (Exception)
            {
                client.Close();
                throw;
            }
        }

        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; } // no longer publishing
                ThreadPool.QueueUserWorkItem(s => Answer(client));
            }
        }

        // "GET <class>": one line, the published objects of the class; "WATCH": one line, then one
        // line per event until this process stops publishing.
        private static void Answer(TcpClient client)
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true };
                string[] request = reader.ReadLine().Split(new[] { ' ' }, 2);
                if (request[0] == "WATCH")
                {
                    lock (s_lock)
                    {
                        // Kept open until this process stops publishing.
                        if (s_listener != null)
                        {
                            writer.WriteLine("WATCHING");
                            s_watchers.Add(writer);
                            return;
                        }
                    }
                }
                else
                {
                    object[] published;
                    lock (s_lock) published = s_published.ToArray();
                    JArray instances = new JArray();
                    foreach (object instance in published)
                        if (instance.GetType().Name.Equals(request[1], StringComparison.OrdinalIgnoreCase))
                            instances.Add(JObject.FromObject(instance));
                    writer.WriteLine(instances.ToString(Formatting.None));
                }
            }
            catch (Exception) { }
            client.Close();
        }
    }
}

namespace System.Management.Instrumentation
{
    // Stand-in for WMI's provider side: publishing instances and firing events, served to this
    // machine's processes (see WmiRepository).
    public class Instrumentation
    {
        public static void Publish(object instance) { WmiRepository.Publish(instance, true); }
        public static void Revoke(object instance) { WmiRepository.Publish(instance, false); }
        public static void Fire(object eventData) { WmiRepository.Fire(eventData); }
    }
}
