// Stand-in for the field network's gateway and its modules: listens on 127.0.0.1 and answers the
// requests the network server (COmegaNetwork) sends, in its framing, from the modules the test gives it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using ConfigManagementNetLib;
using LorsaNor;

namespace ConfigManagementNetLib.Tests
{
    public class PeerSysProc
    {
        public short SPID;
        public int Primary, Sub;
        public ushort ConfigID, CalibID;
        public string Config = "", Calib = "";
    }

    public class PeerModule
    {
        public string NeuronID, Site, ModelNumber = "2105", ModelName = "Interface Module", RouterRev = "4.2.17";
        public short Domain = 1, Subnet = 2, Node = 3;
        public uint Checksum = 4321;
        public List<PeerSysProc> SysProcs = new List<PeerSysProc>();

        public const string RouterConfig = "!SPN\n\"Router\"\n!SN\n\"Site A\"\n!NN\n\"Module 1\"\n";
        public const string LevelConfig = "!SPN\n\"Level\"\n!DU\n\"in\",0\n!LIMITS\n8,0,3,2,1,0,\"m\",8,3,3,2,1,0,\"m\"\n";

        /// <summary>A module with a router (SPID 1, config file 5) and a level sensor (SPID 5, config file 9).</summary>
        public static PeerModule Create(string neuronID, string site = "Site A", string name = "Module 1")
        {
            PeerModule m = new PeerModule { NeuronID = neuronID, Site = site };
            m.SysProcs.Add(new PeerSysProc { SPID = 1, Primary = (int)ENUM_PRIMARY_QUAL.ROUTER_SYS_PRO, ConfigID = 5, Config = RouterConfig.Replace("Site A", site).Replace("Module 1", name) });
            m.SysProcs.Add(new PeerSysProc { SPID = 5, Primary = (int)ENUM_PRIMARY_QUAL.SENSOR_SYS_PRO, Sub = (int)ENUM_SUB_QUAL.LEVEL_SENSOR, ConfigID = 9, Config = LevelConfig });
            return m;
        }
    }

    /// <summary>An OmegaNetwork on its own server to the peer; Connect is the class's protected entry.</summary>
    public sealed unsafe class LoopbackNetwork : OmegaNetwork
    {
        private readonly COmegaNetwork* server_;

        private LoopbackNetwork(COmegaNetwork* server) : base((IntPtr)server)
        {
            server_ = server;
            SetParameters(new OmegaNetworkSettings { NetworkTimeout = 3000, SleepTime = 10, ConnectTimeout = 2 });
        }

        public LoopbackNetwork(ushort port) : this(COmegaNetwork.Create("127.0.0.1", port)) { }

        public bool Connect() { return Connect(IntPtr.Zero, null); }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            COmegaNetwork.Delete(server_);
        }
    }

    public sealed class ModulePeer : IDisposable
    {
        public readonly List<PeerModule> Modules = new List<PeerModule>();
        /// <summary>Every request as "COMMAND args" (a written file after its address line).</summary>
        public readonly List<string> Requests = new List<string>();
        private readonly TcpListener listener_ = new TcpListener(IPAddress.Loopback, 0);
        private TcpClient client_;

        public ModulePeer()
        {
            listener_.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public ushort Port { get { return (ushort)((IPEndPoint)listener_.LocalEndpoint).Port; } }

        public void Dispose()
        {
            listener_.Stop();
            if (client_ != null)
                client_.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    client_ = listener_.AcceptTcpClient();
                    Stream s = client_.GetStream();
                    try
                    {
                        MemoryStream body = new MemoryStream();
                        while (true)
                        {
                            // 1, length, ~length, command, data, checksum; data[0] = frames still to come
                            int b;
                            while ((b = s.ReadByte()) != 1)
                                if (b < 0) throw new IOException();
                            int len = s.ReadByte();
                            s.ReadByte();
                            byte[] frame = new byte[len + 1];
                            for (int n = 0, r; n < frame.Length; n += r)
                                if ((r = s.Read(frame, n, frame.Length - n)) <= 0) throw new IOException();
                            body.Write(frame, 2, len - 2);
                            if (frame[1] != 0)
                                continue;
                            Reply(s, frame[0], Answer((ENUM_OMEGA_COMMAND)frame[0], body.ToArray()));
                            body = new MemoryStream();
                        }
                    }
                    catch (IOException) { }
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private static void Reply(Stream s, byte command, byte[] body)
        {
            int frames = body == null ? 1 : Math.Max(1, (body.Length + 199) / 200);
            for (int i = 0; i < frames; ++i)
            {
                List<byte> data = new List<byte> { body == null ? (byte)255 : (byte)(frames - 1 - i) };
                if (body != null)
                    data.AddRange(body.Skip(i * 200).Take(200));
                byte sum = (byte)(command + data.Sum(b => b));
                List<byte> f = new List<byte> { 1, (byte)(data.Count + 1), (byte)~(data.Count + 1), command };
                f.AddRange(data);
                f.Add((byte)-sum);
                s.Write(f.ToArray(), 0, f.Count);
            }
        }

        /// <summary>The reply to one request; null refuses it.</summary>
        private byte[] Answer(ENUM_OMEGA_COMMAND command, byte[] request)
        {
            string text = Encoding.UTF8.GetString(request);
            lock (Requests)
                Requests.Add(command + " " + text);
            string args = text.Split('\n')[0];
            string[] a = args.Split(',');
            PeerModule m = null;
            if (a.Length >= 3)
                m = Modules.FirstOrDefault(x => x.NeuronID == a[2] && x.Domain.ToString() == a[0] && x.Subnet.ToString() == a[1])
                    ?? Modules.FirstOrDefault(x => x.Domain.ToString() == a[0] && x.Subnet.ToString() == a[1] && x.Node.ToString() == a[2]);
            PeerSysProc sp = m != null && a.Length >= 4 ? m.SysProcs.FirstOrDefault(x => x.SPID.ToString() == a[3]) : null;
            string reply = null;
            switch (command)
            {
                case ENUM_OMEGA_COMMAND.CONNECT: reply = "0,1,126,0"; break;
                case ENUM_OMEGA_COMMAND.DISCOVER:
                    reply = string.Concat(Modules.Select(x => string.Join(",", x.NeuronID, x.Site, x.Domain, x.Subnet, x.Node, 1) + "\n"));
                    break;
                case ENUM_OMEGA_COMMAND.MODULE_INFO: if (m != null) reply = "1.0,2.0," + m.ModelNumber + "," + m.ModelName; break;
                case ENUM_OMEGA_COMMAND.ENSURE_ROUTER: if (m != null) reply = m.RouterRev; break;
                case ENUM_OMEGA_COMMAND.ROUTER_FILE_IDS:
                    if (m != null) reply = m.Node + ",1," + m.SysProcs[0].ConfigID + "," + m.SysProcs[0].CalibID;
                    break;
                case ENUM_OMEGA_COMMAND.PROXY_RANGE: if (m != null) reply = "-1,-1"; break;
                case ENUM_OMEGA_COMMAND.SYSPROC_COUNT: if (m != null) reply = m.SysProcs.Count.ToString(); break;
                case ENUM_OMEGA_COMMAND.SYSPROC_LIST:
                    if (m != null) reply = string.Concat(m.SysProcs.Select(x => x.SPID + "," + x.Primary + "," + x.Sub + ",1.0.0\n"));
                    break;
                case ENUM_OMEGA_COMMAND.FILE_IDS: if (sp != null) reply = sp.ConfigID + "," + sp.CalibID; break;
                case ENUM_OMEGA_COMMAND.CHECKSUM: if (sp != null) reply = m.Checksum.ToString(); break;
                case ENUM_OMEGA_COMMAND.READ_FILE:
                    if (sp != null && a[4] == sp.ConfigID.ToString()) reply = sp.Config;
                    else if (sp != null && a[4] == sp.CalibID.ToString()) reply = sp.Calib;
                    break;
                case ENUM_OMEGA_COMMAND.WRITE_FILE:
                    if (sp != null && a[4] == sp.ConfigID.ToString()) { sp.Config = text.Substring(args.Length + 1); reply = ""; }
                    break;
                case ENUM_OMEGA_COMMAND.CHANGE_ADDRESS:
                    m = Modules.FirstOrDefault(x => x.NeuronID == a[0]);
                    if (m != null) { m.Domain = short.Parse(a[3]); m.Subnet = short.Parse(a[4]); m.Node = short.Parse(a[5]); reply = ""; }
                    break;
                case ENUM_OMEGA_COMMAND.RESET: if (sp != null) reply = ""; break;
                case ENUM_OMEGA_COMMAND.IDENTIFY: if (m != null) reply = ""; break;
            }
            return reply == null ? null : Encoding.UTF8.GetBytes(reply);
        }
    }
}
