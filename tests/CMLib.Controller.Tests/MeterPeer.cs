using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

/// <summary>
/// A compliance meter on 127.0.0.1 for the tests: takes the packets NodeTalk2's
/// ComplianceMeterProtocol sends (F0 0F F1 1F, flags, length low byte first, payload, CRC-16/ARC low
/// byte first), answers the wake-up (an empty packet) with an empty packet, and each request with
/// Answer(request line, body), sent as packets flagged first (bit 0) ... last (bit 1).
/// </summary>
public sealed class MeterPeer : IDisposable
{
    readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
    readonly Thread _thread;
    public readonly List<string> Requests = new List<string>();
    public Func<string, string, byte[]> Answer = (line, body) => new byte[0];

    public MeterPeer()
    {
        _listener.Start();
        _thread = new Thread(Run) { IsBackground = true };
        _thread.Start();
    }

    public ushort Port { get { return (ushort)((IPEndPoint)_listener.LocalEndpoint).Port; } }

    public static byte[] Text(string s) { return Encoding.UTF8.GetBytes(s); }

    static ushort Crc(byte[] data)
    {
        ushort crc = 0;
        foreach (byte b in data)
        {
            crc ^= b;
            for (int i = 0; i < 8; i++)
                crc = (ushort)((crc & 1) != 0 ? (crc >> 1) ^ 0xA001 : crc >> 1);
        }
        return crc;
    }

    static byte[] ReadExactly(Stream s, int n)
    {
        byte[] b = new byte[n];
        for (int got = 0; got < n; )
        {
            int r = s.Read(b, got, n - got);
            if (r == 0) throw new EndOfStreamException();
            got += r;
        }
        return b;
    }

    static byte[] ReadPacket(Stream s)
    {
        byte[] sync = { 0xF0, 0x0F, 0xF1, 0x1F };
        for (int matched = 0; matched < 4; )
        {
            int c = s.ReadByte();
            if (c < 0) throw new EndOfStreamException();
            matched = c == sync[matched] ? matched + 1 : (c == sync[0] ? 1 : 0);
        }
        byte[] header = ReadExactly(s, 5);
        byte[] payload = ReadExactly(s, BitConverter.ToInt32(header, 1));
        byte[] crc = ReadExactly(s, 2);
        if ((crc[0] | crc[1] << 8) != Crc(payload)) throw new InvalidDataException("CRC");
        return payload;
    }

    static void WritePacket(Stream s, byte flags, byte[] payload)
    {
        var p = new MemoryStream();
        p.Write(new byte[] { 0xF0, 0x0F, 0xF1, 0x1F, flags }, 0, 5);
        p.Write(BitConverter.GetBytes(payload.Length), 0, 4);
        p.Write(payload, 0, payload.Length);
        ushort crc = Crc(payload);
        p.WriteByte((byte)crc);
        p.WriteByte((byte)(crc >> 8));
        s.Write(p.ToArray(), 0, (int)p.Length);
    }

    void Run()
    {
        try
        {
            while (true)
            {
                using (TcpClient client = _listener.AcceptTcpClient())
                {
                    Stream s = client.GetStream();
                    try
                    {
                        while (true)
                        {
                            byte[] request = ReadPacket(s);
                            if (request.Length == 0)
                            {
                                WritePacket(s, 0x03, request);
                                continue;
                            }
                            string text = Encoding.UTF8.GetString(request);
                            int split = text.IndexOf("\r\n\r\n");
                            string line = text.Substring(0, text.IndexOf("\r\n"));
                            string body = split < 0 ? "" : text.Substring(split + 4);
                            lock (Requests) Requests.Add(line + (body.Length > 0 ? " " + body : ""));
                            byte[] answer = Answer(line, body);
                            if (answer == null) continue;
                            // two packets: the first flagged first, the second flagged last
                            int half = answer.Length / 2;
                            WritePacket(s, 0x01, new ArraySegment<byte>(answer, 0, half).ToArray());
                            WritePacket(s, 0x02, new ArraySegment<byte>(answer, half, answer.Length - half).ToArray());
                        }
                    }
                    catch (IOException) { }
                }
            }
        }
        catch (SocketException) { }
        catch (ObjectDisposedException) { }
    }

    public void Dispose() { _listener.Stop(); }
}
