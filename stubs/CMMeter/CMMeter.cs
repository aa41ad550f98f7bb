// Stands in for the compliance meter (model 4300) that CMLib.Controller's CMController talks to
// through NodeTalk2's ComplianceMeterProtocol over TCP. Packets are F0 0F F1 1F, a flags byte
// (bit 0: first packet of a response, bit 1: last), the payload length (4 bytes, low byte first),
// the payload and its CRC-16 (polynomial A001, low byte first). An empty packet is the wake-up and
// is answered with an empty packet; any other payload is a request for one of the meter's web
// pages (GET, or POST with a form), answered in packets of up to 1024 bytes.
// What the meter holds is read, at each request, from the folder named at the start:
//   device.txt       its device page (a comment line, site, module, serial number, model number,
//                    model name, software, hardware and boot code revisions), served as it is
//   date_format.txt  its date format, served at function.txt?function=date_format
//   data.txt         its measurements, readings and event records (described at its top)
//   other files      the event records data.txt names
// time.html gives the meter's clock in seconds from 1 Jan 1977, which generic_save.html with
// function=set_clock sets; data_retrieval.html (range=all, range=date&date=, range=range&start=&end=,
// in the meter's date format; compress=1 gzips) makes the data dump (DDP, the layout ImportLib's
// DDPImport2 reads) of what falls in the range, each event record followed by its SHA-1 digest
// (<file>.ath), and refreshes to it under /file/. Each request line is printed, with a form's fields.
// Start: mono CMMeter.exe <port> <folder>   (127.0.0.1; port 0 takes a free port)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace CMMeter
{
    public static class CMMeterStandIn
    {
        static readonly object s_lock = new object();
        static readonly Dictionary<string, byte[]> s_dumps = new Dictionary<string, byte[]>();
        static readonly DateTime s_epoch = new DateTime(1977, 1, 1);
        static string s_folder;
        static TimeSpan s_clock;    // the meter's clock less this machine's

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
                if (r == 0)
                    throw new EndOfStreamException();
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
                if (c < 0)
                    throw new EndOfStreamException();
                matched = c == sync[matched] ? matched + 1 : (c == sync[0] ? 1 : 0);
            }
            byte[] header = ReadExactly(s, 5);
            byte[] payload = ReadExactly(s, BitConverter.ToInt32(header, 1));
            byte[] crc = ReadExactly(s, 2);
            if ((crc[0] | crc[1] << 8) != Crc(payload))
                throw new InvalidDataException("CRC");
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

        static void Talk(TcpClient client)
        {
            using (client)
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
                        byte[] answer;
                        lock (s_lock)
                            answer = Answer(Encoding.UTF8.GetString(request));
                        for (int at = 0; at == 0 || at < answer.Length; at += 1024)
                        {
                            int n = Math.Min(1024, answer.Length - at);
                            WritePacket(s, (byte)((at == 0 ? 1 : 0) | (at + n == answer.Length ? 2 : 0)), answer.Skip(at).Take(n).ToArray());
                        }
                    }
                }
                catch (IOException) { }
                catch (InvalidDataException) { }
            }
        }

        static Dictionary<string, string> Fields(string query)
        {
            var fields = new Dictionary<string, string>();
            foreach (string pair in query.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    fields[pair.Substring(0, eq)] = Uri.UnescapeDataString(pair.Substring(eq + 1).Replace('+', ' '));
            }
            return fields;
        }

        static string Held(string name)
        {
            return Path.Combine(s_folder, name);
        }

        static byte[] Text(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        static byte[] Html(string head, string body)
        {
            return Text("<html><head>" + head + "</head><body>" + body + "</body></html>");
        }

        static byte[] Answer(string request)
        {
            int end = request.IndexOf("\r\n\r\n");
            string[] line = request.Substring(0, request.IndexOf("\r\n")).Split(' ');
            string body = end < 0 ? "" : request.Substring(end + 4);
            bool form = request.Contains("application/x-www-form-urlencoded");
            Console.WriteLine(string.Join(" ", line) + (form && body.Length > 0 ? " " + body : ""));

            string page = line[1].TrimStart('/');
            int q = page.IndexOf('?');
            Dictionary<string, string> fields = Fields(q < 0 ? "" : page.Substring(q + 1));
            if (q >= 0)
                page = page.Substring(0, q);
            if (form)
                foreach (var field in Fields(body))
                    fields[field.Key] = field.Value;

            string[] device = File.ReadAllLines(Held("device.txt"));
            string dateFormat = File.ReadAllText(Held("date_format.txt")).Trim();
            string value;
            switch (page)
            {
                case "":
                case "index.html":
                    return Html("", device[1] + " " + device[2] + " " + device[3]);
                case "time.html":
                    return Html("", ((long)(DateTime.Now + s_clock - s_epoch).TotalSeconds).ToString());
                case "logout.html":
                    return Html("", "Logged out");
                case "function.txt":
                    if (fields.TryGetValue("function", out value) && value == "date_format")
                        return Text("# date_format\n" + dateFormat + "\n");
                    break;
                case "generic_save.html":
                    if (fields.TryGetValue("function", out value) && value == "set_clock")
                    {
                        s_clock = new DateTime(int.Parse(fields["YR"]), int.Parse(fields["MO"]), int.Parse(fields["DY"]),
                            int.Parse(fields["HR"]), int.Parse(fields["MI"]), 0) - DateTime.Now;
                        return Html("", fields["title"] + ": done");
                    }
                    break;
                case "data_retrieval.html":
                    DateTime from = DateTime.MinValue, to = DateTime.MaxValue;
                    if (fields["range"] == "date")
                        from = DateTime.ParseExact(fields["date"], dateFormat, CultureInfo.InvariantCulture);
                    else if (fields["range"] == "range")
                    {
                        from = DateTime.ParseExact(fields["start"], dateFormat, CultureInfo.InvariantCulture);
                        to = DateTime.ParseExact(fields["end"], dateFormat, CultureInfo.InvariantCulture).AddDays(1);
                    }
                    byte[] dump = Dump(device, from, to);
                    string name = new string(device[2].Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant() + ".ddp";
                    if (fields.TryGetValue("compress", out value) && value == "1")
                    {
                        var zipped = new MemoryStream();
                        using (var gzip = new GZipStream(zipped, CompressionMode.Compress))
                            gzip.Write(dump, 0, dump.Length);
                        dump = zipped.ToArray();
                        name = Path.ChangeExtension(name, ".ddz");
                    }
                    s_dumps[name] = dump;
                    return Html("<meta http-equiv=\"refresh\" content=\"0;url=/file/" + name + "\">", "Data retrieval: " + name);
            }
            byte[] file;
            if (page.StartsWith("file/") && s_dumps.TryGetValue(page.Substring(5), out file))
                return Text("HTTP/1.0 200 OK\nContent-Type: application/octet-stream\n\n").Concat(file).ToArray();
            if (page.Length > 0 && Path.GetFileName(page) == page && File.Exists(Held(page)))
                return File.ReadAllBytes(Held(page));
            return Html("", "404 Not Found: /" + page);
        }

        static void Revision(BinaryWriter w, string revision)
        {
            string[] parts = (revision + ".0.0").Split('.');
            w.Write(byte.Parse(parts[0]));
            w.Write(byte.Parse(parts[1]));
            w.Write(ushort.Parse(parts[2]));
        }

        static void WriteFile(BinaryWriter w, byte type, DateTime time, string name, byte[] contents)
        {
            w.Write((byte)'F');
            w.Write(type);
            w.Write(time.Ticks);
            w.Write(name);
            w.Write(contents.Length);
            w.Write(contents);
        }

        /// <summary>
        /// The data dump of the records of data.txt from 'from' until before 'to'.
        /// </summary>
        static byte[] Dump(string[] device, DateTime from, DateTime to)
        {
            var m = new MemoryStream();
            var w = new BinaryWriter(m);
            foreach (int i in new[] { 1, 2, 4, 5, 3 })    // site, module, model number, model name, serial number
                w.Write(device[i]);
            Revision(w, device[6]);
            w.Write(device[7]);
            Revision(w, device[8]);

            List<string[]> records = File.ReadAllLines(Held("data.txt"))
                .Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Split(new[] { ',' }, 4)).ToList();
            List<string[]> measurements = records.Where(r => r[0] == "M").ToList();
            w.Write(measurements.Count);
            foreach (string[] r in measurements)
            {
                w.Write(int.Parse(r[1]));
                w.Write(byte.Parse(r[2]));
                w.Write(r[3]);
            }
            foreach (string[] r in records.Where(r => r[0] != "M"))
            {
                DateTime time = DateTime.Parse(r[2], CultureInfo.InvariantCulture);
                if (time < from || time >= to)
                    continue;
                if (r[0] == "D")
                {
                    string[] reading = r[3].Split(',');
                    w.Write((byte)'D');
                    w.Write(int.Parse(r[1]));
                    w.Write((byte)'T');
                    w.Write(time.Ticks);
                    w.Write(double.Parse(reading[0], CultureInfo.InvariantCulture));
                    w.Write(int.Parse(reading[1]));
                }
                else if (r[0] == "F")
                {
                    byte[] contents = File.ReadAllBytes(Held(r[3]));
                    WriteFile(w, byte.Parse(r[1]), time, r[3], contents);
                    using (SHA1 sha1 = SHA1.Create())
                        WriteFile(w, byte.Parse(r[1]), time, r[3] + ".ath", sha1.ComputeHash(contents));
                }
            }
            w.Flush();
            return m.ToArray();
        }

        public static void Main(string[] args)
        {
            if (args.Length != 2 || !Directory.Exists(args[1]))
            {
                Console.Error.WriteLine("Usage: CMMeter.exe <port> <folder>");
                Environment.Exit(1);
            }
            s_folder = args[1];
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Compliance meter stand-in listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + ", holding " + Path.GetFullPath(s_folder));
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Talk(client)) { IsBackground = true }.Start();
            }
        }
    }
}
