// Stands in for the gateway of a field-module network and the modules on it, as ConfigManagementNetLib's
// network server (COmegaNetwork) talks to it over TCP: frames of 1, length, ~length, command, data,
// checksum (command, data and checksum add to 0), the length counting the command and data; the first
// data byte is the number of frames that still follow (255 in a reply: refused), the rest is the
// message's next piece. Requests and replies are text, fields split by ',' and records by '\n'.
// What the network holds is read, at each request, from the folder named at the start: gateway.txt
// (the PC's address) and one folder per module named by its Neuron ID, holding module.txt (site,
// address, model, revisions, checksum, sysprocs) and its sysprocs' files as <file ID>.txt. A written
// file and a changed address are written back there. Each request is printed as "COMMAND arguments".
// A connection whose first byte is '?' is a module that IdentifyDevice identifies directly, over its
// serial line or TCP port: each '?' is answered with identity.txt of the folder, and 'Q' with a
// carriage return ends it; both are printed ("?", "Q").
// Start: mono ModuleGateway.exe <port> <folder>   (127.0.0.1; port 0 takes a free port)
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ModuleGateway
{
    /// <summary>
    /// The requests, by the command byte of their frames.
    /// </summary>
    enum Command
    {
        CONNECT = 0x40,
        DISCOVER,
        MODULE_INFO,
        ENSURE_ROUTER,
        ROUTER_FILE_IDS,
        PROXY_RANGE,
        SYSPROC_COUNT,
        SYSPROC_LIST,
        FILE_IDS,
        CHECKSUM,
        READ_FILE,
        WRITE_FILE,
        RESET,
        CHANGE_ADDRESS,
        IDENTIFY
    }

    /// <summary>
    /// A module as its folder holds it; a sysproc is SPID, primary and sub qualifier, revision,
    /// config and calibration file IDs.
    /// </summary>
    class Module
    {
        public string Folder, NeuronID;
        public Dictionary<string, string> Settings;
        public List<string[]> SysProcs = new List<string[]>();

        public string[] Address { get { return Settings["Address"].Split(','); } }

        public static Dictionary<string, string> Read(string file, List<string[]> sysProcs)
        {
            var settings = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (line.StartsWith("#") || eq < 0)
                    continue;
                if (line.Substring(0, eq) == "SysProc")
                    sysProcs.Add(line.Substring(eq + 1).Split(','));
                else
                    settings[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            return settings;
        }

        public Module(string folder)
        {
            Folder = folder;
            NeuronID = Path.GetFileName(folder);
            Settings = Read(Path.Combine(folder, "module.txt"), SysProcs);
        }
    }

    public static class ModuleGatewayStandIn
    {
        static readonly object s_lock = new object();
        static string s_folder;

        static void Talk(TcpClient client)
        {
            using (client)
            {
                Stream s = client.GetStream();
                try
                {
                    int b = s.ReadByte();
                    if (b == '?')
                    {
                        Identify(s);
                        return;
                    }
                    var body = new MemoryStream();
                    while (true)
                    {
                        for (; b != 1; b = s.ReadByte())
                            if (b < 0)
                                return;
                        b = 0;
                        int len = s.ReadByte();
                        s.ReadByte();
                        byte[] frame = new byte[len + 1];
                        for (int n = 0, r; n < frame.Length; n += r)
                            if ((r = s.Read(frame, n, frame.Length - n)) <= 0)
                                return;
                        body.Write(frame, 2, len - 2);
                        if (frame[1] != 0)
                            continue;
                        byte[] reply;
                        lock (s_lock)
                            reply = Answer((Command)frame[0], Encoding.UTF8.GetString(body.ToArray()));
                        Reply(s, frame[0], reply);
                        body = new MemoryStream();
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>
        /// A module identified directly, its first '?' taken: each '?' is answered with the identity,
        /// and 'Q' with a carriage return ends the talk.
        /// </summary>
        static void Identify(Stream s)
        {
            for (int b = '?', last = 0; b >= 0; last = b, b = s.ReadByte())
                if (b == '?')
                {
                    Console.WriteLine("?");
                    byte[] identity = File.ReadAllBytes(Path.Combine(s_folder, "identity.txt"));
                    s.Write(identity, 0, identity.Length);
                }
                else if (last == 'Q' && b == 13)
                {
                    Console.WriteLine("Q");
                    return;
                }
        }

        static void Reply(Stream s, byte command, byte[] body)
        {
            int frames = body == null ? 1 : Math.Max(1, (body.Length + 199) / 200);
            for (int i = 0; i < frames; ++i)
            {
                var data = new List<byte> { body == null ? (byte)255 : (byte)(frames - 1 - i) };
                if (body != null)
                    data.AddRange(body.Skip(i * 200).Take(200));
                byte sum = (byte)(command + data.Sum(b => b));
                var f = new List<byte> { 1, (byte)(data.Count + 1), (byte)~(data.Count + 1), command };
                f.AddRange(data);
                f.Add((byte)-sum);
                s.Write(f.ToArray(), 0, f.Count);
            }
        }

        /// <summary>
        /// The reply to one request; null refuses it.
        /// </summary>
        static byte[] Answer(Command command, string request)
        {
            string args = request.Split('\n')[0];
            Console.WriteLine(command + " " + args);
            string[] a = args.Split(',');
            List<Module> modules = Directory.GetDirectories(s_folder).OrderBy(d => d).Select(d => new Module(d)).ToList();
            // a module by domain, subnet and Neuron ID or node; a sysproc of it by SPID
            Module m = a.Length < 3 ? null : modules.FirstOrDefault(x => x.Address[0] == a[0] && x.Address[1] == a[1] && (x.NeuronID == a[2] || x.Address[2] == a[2]));
            string[] sp = m != null && a.Length >= 4 ? m.SysProcs.FirstOrDefault(x => x[0] == a[3]) : null;
            string reply = null;
            switch (command)
            {
                case Command.CONNECT:
                    reply = Module.Read(Path.Combine(s_folder, "gateway.txt"), new List<string[]>())["PCAddress"];
                    break;
                case Command.DISCOVER:
                    reply = string.Concat(modules.Select(x => string.Join(",", x.NeuronID, x.Settings["Site"], x.Settings["Address"], x.SysProcs[0][0]) + "\n"));
                    break;
                case Command.MODULE_INFO:
                    if (m != null)
                        reply = string.Join(",", m.Settings["Hardware"], m.Settings["Software"], m.Settings["ModelNumber"], m.Settings["ModelName"]);
                    break;
                case Command.ENSURE_ROUTER:
                    if (m != null)
                        reply = m.Settings["RouterRevision"];
                    break;
                case Command.ROUTER_FILE_IDS:
                    if (m != null)
                        reply = string.Join(",", m.Address[2], m.SysProcs[0][0], m.SysProcs[0][4], m.SysProcs[0][5]);
                    break;
                case Command.PROXY_RANGE:
                    if (m != null)
                        reply = m.Settings["ProxySPIDs"];
                    break;
                case Command.SYSPROC_COUNT:
                    if (m != null)
                        reply = m.SysProcs.Count.ToString();
                    break;
                case Command.SYSPROC_LIST:
                    if (m != null)
                        reply = string.Concat(m.SysProcs.Select(x => string.Join(",", x.Take(4)) + "\n"));
                    break;
                case Command.FILE_IDS:
                    if (sp != null)
                        reply = sp[4] + "," + sp[5];
                    break;
                case Command.CHECKSUM:
                    if (sp != null)
                        reply = m.Settings["Checksum"];
                    break;
                case Command.READ_FILE:
                    if (sp != null && (a[4] == sp[4] || a[4] == sp[5]))
                    {
                        string file = Path.Combine(m.Folder, a[4] + ".txt");
                        reply = File.Exists(file) ? File.ReadAllText(file) : "";
                    }
                    break;
                case Command.WRITE_FILE:
                    if (sp != null && (a[4] == sp[4] || a[4] == sp[5]))
                    {
                        File.WriteAllText(Path.Combine(m.Folder, a[4] + ".txt"), request.Substring(args.Length + 1));
                        reply = "";
                    }
                    break;
                case Command.CHANGE_ADDRESS:
                    m = modules.FirstOrDefault(x => x.NeuronID == a[0]);
                    if (m != null)
                    {
                        string file = Path.Combine(m.Folder, "module.txt");
                        File.WriteAllLines(file, File.ReadAllLines(file).Select(l => l.StartsWith("Address=") ? "Address=" + string.Join(",", a.Skip(3)) : l));
                        reply = "";
                    }
                    break;
                case Command.RESET:
                    if (sp != null)
                        reply = "";
                    break;
                case Command.IDENTIFY:
                    if (m != null)
                        reply = "";
                    break;
            }
            return reply == null ? null : Encoding.UTF8.GetBytes(reply);
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2 || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("Usage: ModuleGateway.exe <port> <folder>");
                Environment.Exit(1);
            }
            s_folder = args[1];
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Module gateway stand-in listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", holding " + Path.GetFullPath(s_folder));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Talk(client)) { IsBackground = true }.Start();
            }
        }
    }
}
