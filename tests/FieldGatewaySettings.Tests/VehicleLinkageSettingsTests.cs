using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using FieldGatewaySettings.Data;
using FieldGatewaySettings.Data.Extends.VehicleLinkage;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

public class VehicleLinkageSettingsTests : IDisposable
{
    private const string Page = "/Extends/VehicleLinkageSettings";
    private readonly SettingsConsole console = new SettingsConsole();
    private readonly HttpClient client;

    public VehicleLinkageSettingsTests()
    {
        console.Start();
        client = console.Browser();
    }

    public void Dispose()
    {
        console.Dispose();
    }

    private async Task<JArray> Call(string handler)
    {
        return JArray.Parse(await client.GetStringAsync(Page + "?handler=" + handler));
    }

    private async Task<string> Messages()
    {
        return WebUtility.HtmlDecode(await client.GetStringAsync(Page + "?handler=MessagePartial"));
    }

    private int Row(string property)
    {
        return console.Query(db => db.VehicleLinkageSettings.Single(s => s.Property == property).Id!.Value);
    }

    private Task<HttpResponseMessage> Upload(string handler, string field, string fileName)
    {
        return SettingsConsole.PostForm(client, Page, Page + "?handler=" + handler, SettingsConsole.File(field, fileName, "NodeId,Stage\n"));
    }

    [Fact]
    public async Task OpeningThePageAddsTheMissingRowsOnceAndTheHiddenOnesAreNotShown()
    {
        console.Change(db => db.VehicleLinkageSettings.Add(new VehicleLinkageSetting { Identifier = 1, Name = "車両情報 VINノード名", Property = "VehicleNodeVin", Type = "System.String" }));
        var displayed = typeof(Applicaion).GetProperties().Select(p => p.GetCustomAttribute<DisplayAttribute>()).Where(d => d != null).ToList();

        await client.GetAsync(Page);
        await client.GetAsync(Page);

        Assert.Equal(displayed.Count, console.Query(db => db.VehicleLinkageSettings.Count()));
        Assert.Equal("VehicleIdentificationNumber", console.Query(db => db.VehicleLinkageSettings.Single(s => s.Identifier == 1).Property));
        var shown = (await Call("Data")).Select(r => (string)r["name"]!).ToList();
        Assert.Equal(displayed.Where(d => d!.GroupName != "Hidden").Select(d => d!.Name).OrderBy(n => n), shown.OrderBy(n => n));
    }

    [Fact]
    public async Task UpdatesAndTheCsvImportTakeOnlyAValueOfTheRowsType()
    {
        await client.GetAsync(Page);
        await Call($"Update&id={Row("FTPPort")}&field=value&newValue=abc");
        Assert.Contains("設定できない値が指定されました。", await Messages());
        await Call($"Update&id={Row("FTPPort")}&field=value&newValue=2121");

        var rows = console.Query(db => db.VehicleLinkageSettings.Where(s => s.Property == "FTPHostName" || s.Property == "FTPPort").ToDictionary(s => s.Property));
        var csv = "識別子,名前,カテゴリー,プロパティー,値,説明\n"
            + $"{rows["FTPHostName"].Identifier},{rows["FTPHostName"].Name},FTP,FTPHostName,ftp.example,取り込み\n"
            + $"{rows["FTPPort"].Identifier},{rows["FTPPort"].Name},FTP,FTPPort,port,\n"
            + "x,名前,FTP,FTPPort,21,\n"
            + "1,2,3\n";
        var imported = await SettingsConsole.PostForm(client, Page, Page + "?handler=ImportCsv", SettingsConsole.File("ImportCsvFile", "settings.csv", csv));
        Assert.Equal(HttpStatusCode.Redirect, imported.StatusCode);

        Assert.Equal("2121", console.Query(db => db.VehicleLinkageSettings.Single(s => s.Property == "FTPPort").Value));
        Assert.Equal("ftp.example 取り込み", console.Query(db => db.VehicleLinkageSettings.Where(s => s.Property == "FTPHostName").Select(s => s.Value + " " + s.Description).Single()));
        var messages = await Messages();
        Assert.Contains("設定値に使用できない値が記述されています。行数：3", messages);
        Assert.Contains("識別子・名前、変数名を確認してください。行数：4", messages);
        Assert.Contains("ファイルに必要な列数が定義記述されていません。", messages);
    }

    [Fact]
    public async Task NodeIdStageFilesAreUploadedReorderedAndRemovedAndTheOtherFilesAreTaken()
    {
        foreach (var name in new[] { "a.csv", "b.csv", "c.csv" })
        {
            Assert.Equal(HttpStatusCode.Redirect, (await Upload("NodeIdStageFile", "NodeIdStageFile", name)).StatusCode);
        }
        Assert.Equal(new[] { "c.csv", "a.csv", "b.csv" }, (await Call("UpdateNodeIdStageFile&overIndex=0&filename=c.csv")).Select(f => (string)f["fileName"]!));
        Assert.Equal(new[] { "c.csv" }, (await Call("RemoveNodeIdStageFile&filename=a.csv,b.csv")).Select(f => (string)f["fileName"]!));
        var folder = console.Paths.ExVehicleLinkageDirectory;
        Assert.Equal(new[] { "c.csv" }, Directory.GetFiles(folder).Select(Path.GetFileName));

        console.Change(db => db.VehicleLinkageSettings_NodeIdStageFilesSettings.AddRange(
            Enumerable.Range(1, 31).Select(i => new CsvMappingFile { FileName = i + ".csv", FilePath = Path.Combine(folder, i + ".csv") })));
        await Upload("NodeIdStageFile", "NodeIdStageFile", "d.csv");
        Assert.Contains("NodeId-Stage対応表の最大登録数は32です。", WebUtility.HtmlDecode(await client.GetStringAsync(Page)));
        await Upload("NodeIdStageFile", "NodeIdStageFile", "c.csv");
        Assert.Contains("同一名のNodeIdStage対応ファイル(c.csv)がありました。上書き登録しました。", WebUtility.HtmlDecode(await client.GetStringAsync(Page)));
        Assert.Equal(32, console.Query(db => db.VehicleLinkageSettings_NodeIdStageFilesSettings.Count()));

        await Upload("ImportTrackingFile", "TrackingFile", "tracking.csv");
        Assert.Contains("<td>tracking.csv</td><td>" + File.GetLastWriteTime(Path.Combine(folder, "TrackingFile_tracking.csv")), await client.GetStringAsync(Page));

        Directory.CreateDirectory(Path.Combine(folder, "log"));
        File.WriteAllText(Path.Combine(folder, "log", "tool.log"), "started\n");
        using var zip = new ZipArchive(await client.GetStreamAsync(Page + "?handler=DownloadLogs"));
        Assert.Equal("tool.log", zip.Entries.Single().Name);
    }
}
