using System;
using ConfigManagementNetLib;

namespace ConfigManagementNetLib.Tests
{
    /// <summary>An OmegaNetwork on its own server to the gateway at 127.0.0.1:port; Connect is the class's protected entry.</summary>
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
}
