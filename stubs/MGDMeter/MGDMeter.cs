// Stands in for the flow meter (ADFM) that Telnovex.MGDIntegration's NORVIVOCommunications talks
// to over TCP: it answers the wake-up carriage return with the '>' prompt and then sends one
// ensemble (RDI PD0 layout: fixed leader, variable leader, velocity profile, checksum) every
// 200 ms, numbered from 1 and stamped with the current time. The velocity profile it reports is
// read at the start from the file named: one line per bin, the 4 beam velocities in mm/s (a folder
// names its profile.txt; without one, profile.txt beside the program).
// Start: mono MGDMeter.exe [port] [file]   (127.0.0.1, default port 2323, 0 takes a free port)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace MGDMeter
{
    public sealed class MGDMeterStandIn : IDisposable
    {
        readonly TcpListener m_listener;
        readonly short[] m_velocities;

        public MGDMeterStandIn(int port, short[] velocities)
        {
            m_velocities = velocities;
            m_listener = new TcpListener(IPAddress.Loopback, port);
            m_listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public int Port { get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; } }

        void Serve()
        {
            try
            {
                while (true)
                {
                    TcpClient client = m_listener.AcceptTcpClient();
                    new Thread(() => Talk(client, m_velocities)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        static void Talk(TcpClient client, short[] velocities)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                try
                {
                    int n;
                    while ((n = stream.ReadByte()) != '\r')
                        if (n < 0)
                            return;
                    stream.Write(new byte[] { (byte)'\r', (byte)'\n', (byte)'>' }, 0, 3);
                    for (int number = 1; ; number++)
                    {
                        byte[] ensemble = Ensemble(number, DateTime.Now, velocities);
                        stream.Write(ensemble, 0, ensemble.Length);
                        Thread.Sleep(200);
                    }
                }
                catch (IOException) { }
            }
        }

        /// <summary>
        /// One PD0 ensemble with 4 beams and velocities.Length / 4 cells of 0.25 m, bin 1 at
        /// 0.50 m, firmware 51.40; velocities in mm/s, bin by bin; further sections (id first)
        /// after the velocity profile.
        /// </summary>
        public static byte[] Ensemble(int number, DateTime time, short[] velocities, params byte[][] more)
        {
            int cells = velocities.Length / 4;
            var fixedLeader = new byte[59];
            fixedLeader[2] = 51; fixedLeader[3] = 40;
            fixedLeader[8] = 4; fixedLeader[9] = (byte)cells;
            Put16(fixedLeader, 12, 25); Put16(fixedLeader, 32, 50);
            var variableLeader = new byte[65];
            variableLeader[0] = 0x80;
            Put16(variableLeader, 2, number); variableLeader[11] = (byte)(number >> 16);
            variableLeader[4] = (byte)(time.Year % 100); variableLeader[5] = (byte)time.Month;
            variableLeader[6] = (byte)time.Day; variableLeader[7] = (byte)time.Hour;
            variableLeader[8] = (byte)time.Minute; variableLeader[9] = (byte)time.Second;
            variableLeader[10] = (byte)(time.Millisecond / 10);
            var velocity = new byte[2 + 2 * velocities.Length];
            velocity[1] = 0x01;
            for (int i = 0; i < velocities.Length; i++)
                Put16(velocity, 2 + 2 * i, velocities[i]);

            var sections = new List<byte[]> { fixedLeader, variableLeader, velocity };
            sections.AddRange(more);
            var bytes = new List<byte> { 0x7F, 0x7F, 0, 0, 0, (byte)sections.Count };
            int offset = 6 + 2 * sections.Count;
            foreach (byte[] section in sections)
            {
                bytes.Add((byte)offset); bytes.Add((byte)(offset >> 8));
                offset += section.Length;
            }
            foreach (byte[] section in sections)
                bytes.AddRange(section);
            bytes[2] = (byte)bytes.Count; bytes[3] = (byte)(bytes.Count >> 8);
            int sum = 0;
            foreach (byte b in bytes)
                sum += b;
            bytes.Add((byte)sum); bytes.Add((byte)(sum >> 8));
            return bytes.ToArray();
        }

        static void Put16(byte[] b, int at, int value)
        {
            b[at] = (byte)value;
            b[at + 1] = (byte)(value >> 8);
        }

        public void Dispose()
        {
            m_listener.Stop();
        }

        public static void Main(string[] args)
        {
            string profile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "profile.txt");
            if (Directory.Exists(profile))
                profile = Path.Combine(profile, "profile.txt");
            short[] velocities = Array.ConvertAll(File.ReadAllText(profile).Split((char[])null, StringSplitOptions.RemoveEmptyEntries), short.Parse);
            using (var meter = new MGDMeterStandIn(args.Length > 0 ? int.Parse(args[0]) : 2323, velocities))
            {
                Console.WriteLine("MGD meter stand-in listening on 127.0.0.1:" + meter.Port);
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
