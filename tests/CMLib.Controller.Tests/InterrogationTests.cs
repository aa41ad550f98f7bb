using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using CMLib;
using LorsaNor;
using LorsaNor.Tests;
using Xunit;

/// <summary>
/// Interrogates a loopback meter since a date once: the meter's data page refreshes to a DDP file
/// (a level channel and a program report with its .ath digest), which the controller fetches and
/// imports into a SQLite database LorsaNor made.
/// </summary>
public sealed class InterrogatedMeter : IDisposable
{
    public static readonly byte[] Program = Encoding.UTF8.GetBytes("Program 1: 24 bottles, 100 mL");
    public static readonly DateTime ProgramTime = new DateTime(2021, 3, 6, 10, 0, 0);
    public readonly TempDatabase Db = new TempDatabase();
    public readonly MeterPeer Peer = new MeterPeer();
    public readonly CMController Controller;
    public readonly List<string> Imported = new List<string>();

    static byte[] Ddp()
    {
        var m = new MemoryStream();
        var w = new BinaryWriter(m);
        foreach (string s in new[] { "Creek Road", "CM1", "4300", "Signature", "SN4711" }) w.Write(s);
        w.Write((byte)2); w.Write((byte)7); w.Write((ushort)15); w.Write("B");
        w.Write((byte)1); w.Write((byte)2); w.Write((ushort)3);
        w.Write(1); w.Write(1); w.Write((byte)ENUM_SUB_QUAL.LEVEL_SENSOR); w.Write("Level");
        for (int i = 0; i < 2; i++)
        {
            w.Write((byte)'D'); w.Write(1); w.Write((byte)'T');
            w.Write(new DateTime(2021, 3, 6, 9, 0, 0).AddMinutes(15 * i).Ticks); w.Write(1.25 + i); w.Write(0);
        }
        w.Write((byte)'F'); w.Write((byte)ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT); w.Write(ProgramTime.Ticks); w.Write("PROGRAM");
        w.Write(Program.Length); w.Write(Program);
        byte[] digest = SHA1.Create().ComputeHash(Program);
        w.Write((byte)'F'); w.Write((byte)ENUM_DATA_TYPE.PROGRAM_REPORT_EVENT); w.Write(ProgramTime.Ticks); w.Write("PROGRAM.ath");
        w.Write(digest.Length); w.Write(digest);
        w.Flush();
        return m.ToArray();
    }

    public InterrogatedMeter()
    {
        byte[] ddp = Ddp();
        Peer.Answer = (line, body) =>
            line.StartsWith("GET /device.txt") ? MeterPeer.Text(CMControllerTests.DeviceTxt) :
            line.StartsWith("GET /function.txt?function=date_format") ? MeterPeer.Text("# date format\nMM/dd/yyyy\n") :
            line.StartsWith("POST /data_retrieval.html") ? MeterPeer.Text("<html><head><meta http-equiv=\"refresh\" content=\"0;url=/file/cm1.ddp\"></head><body>retrieving</body></html>") :
            line.StartsWith("GET /file/cm1.ddp") ? MeterPeer.Text("HTTP/1.0 200 OK\nContent-Type: application/octet-stream\n\n").Concat(ddp).ToArray() :
            MeterPeer.Text("<html><body>home</body></html>");
        Controller = CMControllerTests.NewController(Db, Peer.Port);
        Controller.Model.FileImported += (s, e) => { lock (Imported) Imported.Add(((FileImportedEventArgs)e).Filename); };
        string response;
        Assert.True(Controller.Connect(out response, null, null));
        Controller.InterrogateSinceDate(new DateTime(2021, 3, 5));
        CMControllerTests.WaitFor(() => { lock (Imported) return Imported.Count == 1; });
    }

    public DataSetID DataSet(string name)
    {
        return new CDataSets(Db.Conn).GetAllDataSets(null).Values.Single(d => d.m_strDataSetName == name).m_nDataSetID;
    }

    public void Dispose()
    {
        Controller.Disconnect();
        Controller.Dispose();
        Peer.Dispose();
        Db.Dispose();
    }
}

public class InterrogationTests : IClassFixture<InterrogatedMeter>
{
    readonly InterrogatedMeter _meter;
    public InterrogationTests(InterrogatedMeter meter) { _meter = meter; }

    [Fact]
    public void InterrogateSinceDate_AsksInTheMetersDateFormat_AndWritesItsRecords()
    {
        Assert.Contains("POST /data_retrieval.html HTTP/1.0 range=date&date=03/05/2021&compress=1", _meter.Peer.Requests);
        Assert.EndsWith("cm1.ddp", _meter.Imported.Single());

        List<DataSample> levels = new Data(_meter.Db.Conn).GetAllDataInAcquisitionTimeRange(null, _meter.DataSet("Level"), DateTime.MinValue, DateTime.MaxValue);
        Assert.Equal(new[] { 1.25, 2.25 }, levels.Select(s => s.reading));

        CMTable table = _meter.Controller.Model.PopulateEventTable("4300", new List<DataSetID> { _meter.DataSet("Program") }, DateTime.MinValue, DateTime.MaxValue, true);
        CMTableRow row = table.Rows.Single();
        Assert.Equal(Encoding.UTF8.GetString(InterrogatedMeter.Program), row.Text);
        Assert.Equal(InterrogatedMeter.ProgramTime, row.Date);
        Assert.True(row.Authenticated);
    }

    [Fact]
    public void Export_WritesTheEventAndItsDigest()
    {
        CMTableRow row = _meter.Controller.Model.PopulateEventTable("4300", new List<DataSetID> { _meter.DataSet("Program") }, DateTime.MinValue, DateTime.MaxValue, true).Rows.Single();
        string dir = Path.Combine(Path.GetTempPath(), "cmexport_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        try
        {
            _meter.Controller.Model.Export(null, new HashSet<CMExport> { new CMExport(row.DataType, row.UnitID, row.DataSetID, row.InfoID) }, dir);

            string name = Path.Combine(dir, "Creek Road_Program_202103061000");
            byte[] txt = File.ReadAllBytes(name + ".txt");
            Assert.Equal(InterrogatedMeter.Program, txt);
            Assert.True(Digest.Authenticate(txt, File.ReadAllBytes(name + ".ath")));
            Assert.True((File.GetAttributes(name + ".txt") & FileAttributes.ReadOnly) != 0);
        }
        finally
        {
            foreach (string f in Directory.GetFiles(dir)) File.SetAttributes(f, FileAttributes.Normal);
            Directory.Delete(dir, true);
        }
    }
}
