using System.Diagnostics;
using FieldGatewaySettings.Data.Json;
using FieldGatewaySettings.Services;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

public class DataFileTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("fgs-json-").FullName;

    public void Dispose()
    {
        Directory.Delete(folder, true);
    }

    [Fact]
    public void SettingsSaveCreatesTheFolderAndLoadReadsItBack()
    {
        var path = Path.Combine(folder, "new", "settings.json");
        Assert.Empty(new Settings().Load(path).AddressSpace);

        var settings = new Settings { HistoricalIfODBCConnection = "DSN=history", DllPath = "a/b.dll" };
        settings.AddressSpace.Add("space.xml");
        settings.Save(path);

        Assert.Equal("DSN=history", (string)JObject.Parse(File.ReadAllText(path))["HistoricalIfId.ODBC.1.Connection"]!);
        var loaded = new Settings().Load(path);
        Assert.Equal("a/b.dll", loaded.DllPath);
        Assert.Equal(new[] { "space.xml" }, loaded.AddressSpace);
    }

    [Fact]
    public void DataTableSaveLeavesOutNullsAndMemoryOnlyFields()
    {
        var path = Path.Combine(folder, "datatable.json");
        var table = new DataTable
        {
            NodeDataTable = new List<NodeDataTable> { new NodeDataTable { BrowsePath = "Objects/A", DataSource = "PLC-MC.1", Cyclic = 500 } },
            TriggerDataTable = new List<TriggerDataTable> { new TriggerDataTable { TriggerIfId = "PLC-MC.1" } },
        };

        table.Save(path);

        var json = JObject.Parse(File.ReadAllText(path));
        var node = json["NodeDataTable"]![0]!;
        Assert.Equal("Objects/A", (string)node["BrowsePath"]!);
        Assert.Equal(500, (int)node["Cyclic"]!);
        Assert.Null(node["DataSource"]);
        Assert.Null(node["Guid"]);
        Assert.Null(json["TriggerDataTable"]![0]!["TriggerSrcParams"]);
        Assert.Null(json["EventTable"]);
    }

    [Fact]
    public async Task AFileThatStaysUnreadableOrUnwritableIsReportedToTheCaller()
    {
        var malformed = Path.Combine(folder, "malformed.json");
        File.WriteAllText(malformed, "{ \"DllPath\": ");

        var load = Task.Run(() => new Settings().Load(malformed)).WaitAsync(TimeSpan.FromSeconds(20));
        var save = Task.Run(() => new Settings().Save(folder)).WaitAsync(TimeSpan.FromSeconds(20));
        var saveTable = Task.Run(() => new DataTable().Save(Path.Combine(folder, "missing", "datatable.json"))).WaitAsync(TimeSpan.FromSeconds(20));

        await Assert.ThrowsAnyAsync<Newtonsoft.Json.JsonException>(() => load);
        await Assert.ThrowsAsync<UnauthorizedAccessException>(() => save);
        await Assert.ThrowsAsync<DirectoryNotFoundException>(() => saveTable);
    }

    [Fact]
    public void EventLogWriterThrottlesWarningsAndErrorsByEventId()
    {
        var written = new List<(EventLogEntryType, int, string)>();
        var writer = new WindowsEventLogWriter("FieldGatewaySettings", (type, id, message) => written.Add((type, id, message)));

        writer.Warning(7001, "first");
        writer.Warning(7001, "dropped within the minute");
        writer.Error(7001, "same id, dropped too");
        writer.Warning(7002, "another id");
        writer.Info(7001, "info is never throttled");
        writer.Info(7001, "info again");
        writer.Error(8001, "no window", TimeSpan.Zero);
        writer.Error(8001, "no window again", TimeSpan.Zero);

        Assert.Equal(new[] { "first", "another id", "info is never throttled", "info again", "no window", "no window again" }, written.Select(w => w.Item3));
        Assert.Equal(EventLogEntryType.Warning, written[0].Item1);
    }
}
