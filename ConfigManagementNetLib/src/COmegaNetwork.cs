// COmegaNetwork: the Omega network server OmegaNetwork drives through a pointer. The native one (NetSvr,
// a mixed assembly whose C++ half is not in the suite) is not built; this one is written on
// NodeTalk2: a TCP device to the network's gateway, with the buffered SLTA framing
// (1, length, ~length, command, data, checksum).
// A request and its reply are each one or more frames whose command is the ENUM_OMEGA_COMMAND; the first
// data byte of a frame is the number of frames that still follow it (255 in a reply: refused), the rest is
// the message's next piece. Arguments and replies are text, fields split by ',' and records by '\n'.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using ConfigManagementSPALib;
using NodeTalk2;
using Utility;

namespace ConfigManagementNetLib
{
    public enum ENUM_NETSVR_STATUS
    {
        NOT_CONNECTED,
        CONNECTED,
        FAILED
    }

    /// <summary>
    /// The requests the network server sends; the value is the frame's command byte.
    /// </summary>
    public enum ENUM_OMEGA_COMMAND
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
    /// The network settings OmegaNetwork keeps and the server uses (milliseconds and counts).
    /// </summary>
    public class OmegaNetworkSettings
    {
        public int FileSendInterIAMPause, FileTransferLimit = 200, FileInterpacketTimeout, FileOkTimeout, WirelessNetworkLimit;
        public int NetworkTimeout = 5000, NetworkRetryCount = 3, NetworkFileSPACRetryCount, FileOkRetryCount, NetworkHistoryLimit;
        public int BackgroundFrequency, InterrogRecordCount, DiscoveryTime = 2000, ConnectTimeout = 30, ActivityTimeout, SleepTime = 100;
    }

    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct COmegaNetwork
    {
        // GCHandle of the OmegaNetServer that does the work
        private IntPtr server_;

        /// <summary>
        /// A server for the gateway at address:port; free it with Delete.
        /// </summary>
        public static COmegaNetwork* Create(string address, ushort port)
        {
            COmegaNetwork* p = (COmegaNetwork*)Marshal.AllocHGlobal(sizeof(COmegaNetwork));
            p->server_ = GCHandle.ToIntPtr(GCHandle.Alloc(new OmegaNetServer(address, port)));
            return p;
        }

        public static void Delete(COmegaNetwork* p)
        {
            GCHandle handle = GCHandle.FromIntPtr(p->server_);
            ((OmegaNetServer)handle.Target).Close();
            handle.Free();
            Marshal.FreeHGlobal((IntPtr)p);
        }

        internal OmegaNetServer Server { get { return (OmegaNetServer)GCHandle.FromIntPtr(server_).Target; } }

        public void SetListenMode(bool listen) { Server.ListenMode = listen; }
        public void SetParams(int fileSendInterIAMPause, int wirelessNetworkLimit, int networkTimeout, int networkRetryCount, int networkFileSPACRetryCount,
                              int networkHistoryLimit, int fileTransferLimit, int fileInterpacketTimeout, int fileOkRetryCount, int fileOkTimeout,
                              int backgroundFrequency, int interrogRecordCount)
        {
            OmegaNetworkSettings s = Server.Settings;
            s.FileSendInterIAMPause = fileSendInterIAMPause;
            s.WirelessNetworkLimit = wirelessNetworkLimit;
            s.NetworkTimeout = networkTimeout;
            s.NetworkRetryCount = networkRetryCount;
            s.NetworkFileSPACRetryCount = networkFileSPACRetryCount;
            s.NetworkHistoryLimit = networkHistoryLimit;
            s.FileTransferLimit = fileTransferLimit;
            s.FileInterpacketTimeout = fileInterpacketTimeout;
            s.FileOkRetryCount = fileOkRetryCount;
            s.FileOkTimeout = fileOkTimeout;
            s.BackgroundFrequency = backgroundFrequency;
            s.InterrogRecordCount = interrogRecordCount;
        }
        public bool Open(bool showDialog) { return Server.Open(); }
        public void Close() { Server.Close(); }
        /// <summary>
        /// Nothing here cancels a connection attempt, so it always goes on.
        /// </summary>
        public bool CheckForCancel() { return true; }
        public ENUM_NETSVR_STATUS Status { get { return Server.Status; } }
        public bool UseConnected() { return Server.Status == ENUM_NETSVR_STATUS.CONNECTED; }
        public bool CheckAccessDenied() { return Server.AccessDenied; }
        public SysProcAddress SpaInit { get { return Server.SpaInit; } }
        public OmegaNetworkSettings GetSettings() { return Server.Settings; }
        public string Transact(ENUM_OMEGA_COMMAND command, string args) { return Server.Transact(command, args); }
        public byte[] Transact(ENUM_OMEGA_COMMAND command, byte[] body, OmegaProgress progress) { return Server.Transact(command, body, progress); }
    }

    internal class OmegaNetServer
    {
        private readonly string address_;
        private readonly ushort port_;
        private CommunicationsDevice_TCP device_;
        private BufferedStrategy strategy_;
        private readonly object requestLock_ = new object();
        private readonly Queue<SLTAMessage> replies_ = new Queue<SLTAMessage>();
        private readonly AutoResetEvent replyArrived_ = new AutoResetEvent(false);

        internal bool ListenMode;
        internal bool AccessDenied;
        internal bool Refused;
        internal ENUM_NETSVR_STATUS Status = ENUM_NETSVR_STATUS.NOT_CONNECTED;
        internal SysProcAddress SpaInit = new SysProcAddress();
        internal readonly OmegaNetworkSettings Settings = new OmegaNetworkSettings();

        internal OmegaNetServer(string address, ushort port)
        {
            address_ = address;
            port_ = port;
        }

        /// <summary>
        /// Opens the link and asks the gateway for the PC's own address; the status tells how it went.
        /// False only when the link cannot be opened.
        /// </summary>
        internal bool Open()
        {
            Close();
            AccessDenied = false;
            device_ = new CommunicationsDevice_TCP();
            device_.Address = address_;
            device_.Port = port_;
            strategy_ = new BufferedStrategy(device_);
            device_.dataReceivedEvent += (sender, args) => strategy_.OnSerialData(args.Data);
            strategy_.messageReceivedEvent += OnMessage;
            if (!device_.Open())
            {
                Status = ENUM_NETSVR_STATUS.FAILED;
                return false;
            }
            byte[] reply = Transact(ENUM_OMEGA_COMMAND.CONNECT, new byte[0], null);
            string[] f = reply == null ? new string[0] : Encoding.UTF8.GetString(reply).Split(',');
            if (f.Length == 4)
            {
                SpaInit = new SysProcAddress(short.Parse(f[0]), short.Parse(f[1]), short.Parse(f[2]), short.Parse(f[3]));
                Status = ENUM_NETSVR_STATUS.CONNECTED;
            }
            else
            {
                // A refused connect means the gateway does not let this PC on the network.
                AccessDenied = Refused;
                Status = ENUM_NETSVR_STATUS.FAILED;
            }
            return true;
        }

        internal void Close()
        {
            if (device_ != null)
            {
                device_.Close();
                device_ = null;
            }
            Status = ENUM_NETSVR_STATUS.NOT_CONNECTED;
        }

        private void OnMessage(object sender, Message_EventArgs args)
        {
            lock (replies_)
                replies_.Enqueue(args.Message);
            replyArrived_.Set();
        }

        private bool Send(byte command, byte[] data)
        {
            // length counts the command byte; the checksum makes command, data and checksum add to 0
            byte[] frame = new byte[data.Length + 4];
            frame[0] = (byte)(data.Length + 1);
            frame[1] = (byte)~frame[0];
            frame[2] = command;
            byte sum = command;
            for (int i = 0; i < data.Length; ++i)
            {
                frame[3 + i] = data[i];
                sum += data[i];
            }
            frame[data.Length + 3] = (byte)(~sum + 1);
            bool done = false;
            return strategy_.SendMessage(frame, ref done);
        }

        internal string Transact(ENUM_OMEGA_COMMAND command, string args)
        {
            byte[] reply = Transact(command, Encoding.UTF8.GetBytes(args), null);
            return reply == null ? null : Encoding.UTF8.GetString(reply);
        }

        /// <summary>
        /// Sends one request and gathers its reply; null when the link fails, the gateway refuses, no
        /// frame comes within the network timeout or the progress sink cancels.
        /// </summary>
        internal byte[] Transact(ENUM_OMEGA_COMMAND command, byte[] body, OmegaProgress progress)
        {
            lock (requestLock_)
            {
                Refused = false;
                if (device_ == null)
                    return null;
                lock (replies_)
                    replies_.Clear();
                int chunk = Math.Min(Math.Max(Settings.FileTransferLimit, 1), 250);
                int frames = Math.Max(1, (body.Length + chunk - 1) / chunk);
                for (int i = 0; i < frames; ++i)
                {
                    int n = Math.Min(chunk, body.Length - i * chunk);
                    byte[] data = new byte[n + 1];
                    data[0] = (byte)Math.Min(frames - 1 - i, 254);
                    Array.Copy(body, i * chunk, data, 1, n);
                    if (!Send((byte)command, data))
                    {
                        Status = ENUM_NETSVR_STATUS.FAILED;
                        return null;
                    }
                }
                MemoryStream reply = new MemoryStream();
                while (true)
                {
                    SLTAMessage m = null;
                    lock (replies_)
                        if (replies_.Count > 0)
                            m = replies_.Dequeue();
                    if (m == null)
                    {
                        if (!replyArrived_.WaitOne(Settings.NetworkTimeout))
                        {
                            Logger.LogError("OmegaNetServer: no reply to " + command);
                            return null;
                        }
                        continue;
                    }
                    if (m.Command != (byte)command || m.Data.Length == 0)
                        continue;
                    if (m.Data[0] == 255)
                    {
                        Refused = true;
                        return null;
                    }
                    reply.Write(m.Data, 1, m.Data.Length - 1);
                    if (progress != null)
                    {
                        if (progress.canceled())
                            return null;
                        progress.set((uint)reply.Length, (uint)(reply.Length + m.Data[0] * (m.Data.Length - 1)));
                    }
                    if (m.Data[0] == 0)
                        return reply.ToArray();
                }
            }
        }
    }
}
