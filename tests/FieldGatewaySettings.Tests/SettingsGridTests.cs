using System.Net;
using System.Text.RegularExpressions;
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

public class SettingsGridTests : IDisposable
{
    private readonly SettingsConsole console = new SettingsConsole();
    private readonly HttpClient client;

    public SettingsGridTests()
    {
        console.Start();
        client = console.Browser();
    }

    public void Dispose()
    {
        console.Dispose();
    }

    [Fact]
    public async Task GridCreatesUpdatesDeletesAndImportsRows()
    {
        const string page = "/ModbusSettings";
        await Grid(page, "Create");
        var rows = await Grid(page, "Create");
        Assert.Equal(new[] { 1, 2 }, Identifiers(rows));
        int first = (int)rows[0]["id"]!, second = (int)rows[1]["id"]!;

        rows = await Grid(page, "Update", $"&id={first}&field=port&newValue=503");
        Assert.Equal(JTokenType.Integer, rows[0]["port"]!.Type);
        Assert.Equal(503, (int)rows[0]["port"]!);
        rows = await Grid(page, "Update", $"&id={first}&field=port&newValue=abc");
        Assert.Equal(503, (int)rows[0]["port"]!);
        rows = await Grid(page, "Update", $"&id={second}&field=identifier&newValue=1");
        Assert.Equal(new[] { 1, 2 }, Identifiers(rows));
        var messages = await Messages(page);
        Assert.Contains("設定できない値が入力されました。変更を無視します。識別子：1, 値：abc", messages);
        Assert.Contains("既に同じ識別子がデータベースに登録されています。変更を無視します。識別子：1", messages);

        Assert.Equal(new[] { 2 }, Identifiers(await Grid(page, "Delete", $"&id={first}")));
        await Grid(page, "Create");
        rows = await Grid(page, "Create");
        Assert.Equal(new[] { 2, 3, 4 }, Identifiers(rows));
        rows = await Grid(page, "DeleteRange", $"&range={rows[1]["id"]}&range={rows[2]["id"]}");
        Assert.Equal(new[] { 2 }, Identifiers(rows));
        Assert.Empty(await Grid(page, "DeleteAll"));

        var csv = SettingsConsole.File("ImportCsvFile", "modbus.csv",
            "識別子,名前,IPアドレス,ポート番号\n5,good,10.0.0.1,502\n6,bad,10.0.0.2,notanumber\n");
        var imported = await SettingsConsole.PostForm(client, page, page + "?handler=ImportCsv", csv);
        Assert.Equal(HttpStatusCode.Redirect, imported.StatusCode);
        Assert.Equal(page, imported.Headers.Location!.AbsolutePath);
        rows = await Grid(page, "Data");
        Assert.Equal(new[] { 5 }, Identifiers(rows));
        Assert.Equal("10.0.0.1", (string)rows[0]["ipAddress"]!);
        messages = await Messages(page);
        Assert.Contains("インポートできない項目です。項目名を確認してください。項目名=ポート番号", messages);
        Assert.Contains("正常にインポートできなかった項目があります。", messages);
    }

    [Fact]
    public async Task EachGridPageRendersItsGridBehindTheLayoutLink()
    {
        var pages = new Dictionary<string, string>
        {
            ["AllocationSettings"] = "dataSource: 'DataSource', triggerSource: 'TriggerSource', convertSource: 'ConvertSource', historyDataSource: 'HistoryDataSource'",
            ["CsvSettings"] = "client: 'DataSource'",
            ["FileTransferSettings"] = "client: 'DataSource'",
            ["SpreadSheetSettings"] = "client: 'DataSource'",
            ["FtpClientSettings"] = "",
            ["ModbusSettings"] = "",
            ["OpcUaSettings"] = "",
            ["PlcSettings"] = "device: 'DeviceClicked', communicationType: 'CommTypeClicked', frame: 'FrameClicked'",
            ["MethodSettings"] = "",
            ["UaEventSettings"] = "triggerSource: 'TriggerSource', dataSource: 'DataSource'",
            ["CustomDataSourceSettings"] = "",
            ["HistoryCustomDataSource"] = "",
        };
        foreach (var (page, choices) in pages)
        {
            var html = WebUtility.HtmlDecode(await client.GetStringAsync("/" + page));
            Assert.Contains($"<a href=\"/{page}\">", html);
            Assert.Contains("new SettingsGrid({", html);
            Assert.Contains("csv: { handler: 'ImportCsv', field: 'ImportCsvFile' }", html);
            Assert.Contains(choices, html);
        }
        Assert.Contains("handler=ProtocolChanged", await client.GetStringAsync("/PlcSettings"));
    }

    [Fact]
    public async Task AllocationChecksItsSourcesDurationsAndCsvDurationGroups()
    {
        console.Change(db =>
        {
            db.PlcSettings.Add(new PlcSetting { Identifier = 1, Protocol = "MCプロトコル" });
            db.ConvertSettings.Add(new ConvertSetting { Identifier = 2 });
            db.HistoryCustomDataSourceSettings.Add(new HistoryCustomDataSourceSetting { Identifier = 3 });
            db.CsvSettings.AddRange(new CsvSetting { Identifier = 1, Pattern = "*.csv" }, new CsvSetting { Identifier = 2, Pattern = "*.csv" },
                new CsvSetting { Identifier = 3, Pattern = "*.txt" });
            db.AllocationSettings.AddRange(
                new AllocationSetting { Identifier = 1, BrowsePath = "", DataSource = "MODBUS.9" },
                new AllocationSetting { Identifier = 2, DataSource = "PLC-MC.1", TriggerSource = "PLC-MC.1", ConvertSource = "CONVERT.2", Duration = 101, HistoryDataSource = "CUSTOM.3" },
                new AllocationSetting { Identifier = 3, DataSource = "MODBUS.9", TriggerSource = "CSV.1", ConvertSource = "CONVERT.9", Duration = 99, HistoryDataSource = "" },
                new AllocationSetting { Identifier = 4, DataSource = "CSV.1", Duration = 500 },
                new AllocationSetting { Identifier = 5, DataSource = "CSV.2", Duration = 1000 },
                new AllocationSetting { Identifier = 6, DataSource = "CSV.3", Duration = 500 });
        });

        var messages = await Messages("/AllocationSettings");
        Assert.Equal(new[] { "ブラウズパスを空にすることはできません" }, For(messages, 1));
        Assert.Empty(For(messages, 2));
        Assert.Equal(new[] { "指定されたデータソースが存在しません", "指定されたトリガーソースが存在しません", "指定されたデータ変換プリセットが存在しません",
            "監視周期に100ms以下の値は指定できません", "指定された履歴ソースが存在しません" }, For(messages, 3));
        const string group = "同一のフィルタパターンですが、異なる監視周期のCSV設定があります。設定値を見直してください。識別子:";
        Assert.Contains(group + "4\n", messages);
        Assert.Contains(group + "5\n", messages);
        Assert.DoesNotContain(group + "6\n", messages);

        Assert.Equal(new[] { "", "PLC-MC.1", "CSV.1", "CSV.2", "CSV.3" }, await List("/AllocationSettings", "DataSource"));
        Assert.Equal(new[] { "", "PLC-MC.1" }, await List("/AllocationSettings", "TriggerSource"));
        Assert.Equal(new[] { "", "CONVERT.2" }, await List("/AllocationSettings", "ConvertSource"));
        Assert.Equal(new[] { "DEFAULT", "CUSTOM.3" }, await List("/AllocationSettings", "HistoryDataSource"));
    }

    [Fact]
    public async Task CsvAndFileTransferCheckTheirFoldersFormatsAndClients()
    {
        console.Change(db =>
        {
            db.ClientSettings.Add(new FtpClientSetting { Identifier = 1 });
            db.CsvSettings.AddRange(
                new CsvSetting { Identifier = 1, DateTimeFormat = "", TargetDirectory = "" },
                new CsvSetting { Identifier = 2, DateTimeFormat = "yyyyMMddHHmmss", TargetDirectory = @"C:\in\", BackupDirectory = @"C:\bak\", Client = "FTPCLIENT.1" },
                new CsvSetting { Identifier = 3, DateTimeFormat = "%", TargetDirectory = @"C:\in", BackupDirectory = "C:/bak/", Client = "FTPCLIENT.9", Colmun = 0, Remove = 0 });
            db.FileTransferSettings.AddRange(
                new FileTransferSetting { Identifier = 4, Pattern = "", TargetDirectory = "" },
                new FileTransferSetting { Identifier = 5, TargetDirectory = @"D:\in\", BackupDirectory = @"D:\bak\", Client = "FTPCLIENT.1" },
                new FileTransferSetting { Identifier = 6, TargetDirectory = @"D:\in", BackupDirectory = "D:/bak/", Client = "FTPCLIENT.2", Remove = 0 });
        });

        var messages = await Messages("/CsvSettings");
        Assert.Equal(new[] { "日時フォーマットを空にすることはできません" }, For(messages, 1));
        Assert.Empty(For(messages, 2));
        Assert.Equal(new[] { "指定されたクライアントが存在しません", "監視フォルダの末尾が\\ではありません", "バックアップフォルダの末尾が\\ではありません",
            "使用できるフォーマットが入力されていません", "列番号に1未満の指定はできません", "削除時間に1未満の値は使用できません" }, For(messages, 3));

        messages = await Messages("/FileTransferSettings");
        Assert.Equal(new[] { "フィルタリングを空にすることはできません" }, For(messages, 4));
        Assert.Empty(For(messages, 5));
        Assert.Equal(new[] { "指定されたクライアントが存在しません", "監視フォルダの末尾が\\ではありません", "バックアップフォルダの末尾が\\ではありません",
            "削除時間に1未満の値は使用できません" }, For(messages, 6));
        Assert.Empty(For(messages, 1).Concat(For(messages, 3)));

        foreach (var page in new[] { "/CsvSettings", "/FileTransferSettings", "/SpreadSheetSettings" })
        {
            Assert.Equal(new[] { "", "FTPCLIENT.1" }, await List(page, "DataSource"));
        }
    }

    [Fact]
    public async Task FtpClientModbusAndOpcUaCheckAddressesAndFolders()
    {
        console.Change(db =>
        {
            db.ClientSettings.AddRange(
                new FtpClientSetting { Identifier = 1, IpAddress = "" },
                new FtpClientSetting { Identifier = 2, IpAddress = "10.0.0.256", TargetDirectory = "/in", LocalDirectory = @"C:\ftp" },
                new FtpClientSetting { Identifier = 3, IpAddress = "192.168.1.2", TargetDirectory = "/in/", LocalDirectory = @"C:\ftp\" });
            db.ModbusSettings.AddRange(
                new ModbusSetting { Identifier = 1, IpAddress = "" },
                new ModbusSetting { Identifier = 2, IpAddress = "host", Port = 70000, ReadAddress = -1, RegisterType = "Coils" },
                new ModbusSetting { Identifier = 3, IpAddress = "192.168.1.3" });
            db.OpcUaSettings.AddRange(
                new OpcUaSetting { Identifier = 1, EndPoint = "" },
                new OpcUaSetting { Identifier = 2, BrowsePath = "" },
                new OpcUaSetting { Identifier = 3, EndPoint = "http://server" },
                new OpcUaSetting { Identifier = 4, EndPoint = "opc.tcp://server:4840", SecurityMode = "Encrypt", SecurityPolicy = "Basic512" },
                new OpcUaSetting { Identifier = 5, EndPoint = "opc.tcp://server:4840", SecurityMode = "SignAndEncrypt", SecurityPolicy = "Basic256Sha256" });
        });

        var messages = await Messages("/FtpClientSettings");
        Assert.Equal(new[] { "IPアドレスを空にすることはできません" }, For(messages, 1));
        Assert.Equal(new[] { "IPアドレスが解釈できません", "接続先フォルダの末尾が/ではありません", "ローカルフォルダの末尾が\\ではありません" }, For(messages, 2));
        Assert.Empty(For(messages, 3));

        messages = await Messages("/ModbusSettings");
        Assert.Equal(new[] { "IPアドレスを空にすることはできません" }, For(messages, 1));
        Assert.Equal(new[] { "IPアドレスが解釈できません", "ポート番号は0～65535の間で設定する必要があります", "アドレスは0以上の整数である必要があります",
            "レジスタ種別の設定が意図していない値になっています" }, For(messages, 2));
        Assert.Empty(For(messages, 3));

        messages = await Messages("/OpcUaSettings");
        Assert.Equal(new[] { "エンドポイントを空にすることはできません" }, For(messages, 1));
        Assert.Equal(new[] { "ブラウズパスを空にすることはできません" }, For(messages, 2));
        Assert.Equal(new[] { "エンドポイントは\"opc.tcp://\"で開始する必要があります" }, For(messages, 3));
        Assert.Equal(new[] { "セキュリティモードが存在しません", "セキュリティポリシーが存在しません" }, For(messages, 4));
        Assert.Empty(For(messages, 5));
    }

    [Fact]
    public async Task PlcChecksProtocolDeviceFrameAndSizeAndOffersItsChoices()
    {
        console.Change(db => db.PlcSettings.AddRange(
            new PlcSetting { Identifier = 1, IpAddress = "10.0.0.1", Protocol = "OTHER", CommunicationType = "RS232C" },
            new PlcSetting { Identifier = 2, IpAddress = "10.0.0.1", Device = "[IO]入出力リレー", Frame = "" },
            new PlcSetting { Identifier = 3, IpAddress = "10.0.0.1", Type = "[BIT]ビット", Size = 2 },
            new PlcSetting { Identifier = 4, IpAddress = "10.0.0.1", Size = 3, ReadAddress = "XYZ" },
            new PlcSetting { Identifier = 5, IpAddress = "plc", Port = 70000, Type = "[ASCII]アスキー", Size = 0 },
            new PlcSetting { Identifier = 6, IpAddress = "10.0.0.1" },
            new PlcSetting { Identifier = 7, IpAddress = "10.0.0.1", Protocol = "FINSプロトコル", Frame = "", Device = "[DM]データメモリ" }));

        var messages = await Messages("/PlcSettings");
        Assert.Equal(new[] { "動作プロトコルの設定値が意図していない値になっています", "通信方式の設定値が意図していない値になっています",
            "動作プロトコルの設定値が意図していない値になっています", "フレームの設定値が意図していない値になっています" }, For(messages, 1));
        Assert.Equal(new[] { "デバイス種別が存在しません", "対応フレームが存在しません" }, For(messages, 2));
        Assert.Equal(new[] { "MCプロトコルで[BIT]ビット指定の場合、読込サイズは1である必要があります" }, For(messages, 3));
        Assert.Equal(new[] { "アドレスは10進数表記または16進数表記で入力してください",
            "MCプロトコルで[INT]整数符号あり指定の場合、読込サイズは2,4,8のいずれかである必要があります" }, For(messages, 4));
        Assert.Equal(new[] { "IPアドレスが解釈できません", "ポート番号は0～65535の間で設定する必要があります",
            "MCプロトコルで[ASCII]アスキー指定の場合、読込サイズは1以上である必要があります" }, For(messages, 5));
        Assert.Empty(For(messages, 6).Concat(For(messages, 7)));

        var ids = console.Query(db => db.PlcSettings.ToDictionary(p => p.Identifier, p => p.Id!.Value));
        var mc = await List("/PlcSettings", "DeviceClicked", ids[6]);
        Assert.Equal(27, mc.Length);
        Assert.Equal("[X]入力リレー", mc[0]);
        var fins = await List("/PlcSettings", "DeviceClicked", ids[7]);
        Assert.Equal(15, fins.Length);
        Assert.Equal("[IO]入出力リレー", fins[0]);
        Assert.Equal(new[] { "1Eフレーム", "3Eフレーム" }, await List("/PlcSettings", "FrameClicked", ids[6]));
        Assert.Equal(new[] { "" }, await List("/PlcSettings", "FrameClicked", ids[7]));
        Assert.Equal(new[] { "UDP/IP", "TCP/IP" }, await List("/PlcSettings", "CommTypeClicked", ids[6]));
        Assert.Equal(fins, await List("/PlcSettings", "ProtocolChanged&field=protocol&newValue=" + Uri.EscapeDataString("FINSプロトコル"), ids[6]));
        Assert.Equal(mc, await List("/PlcSettings", "ProtocolChanged&field=protocol&newValue=" + Uri.EscapeDataString("MCプロトコル"), ids[7]));
    }

    [Fact]
    public async Task PlcChecksTheFinsBitAddressRanges()
    {
        PlcSetting Bit(int identifier, string device, string address) => new PlcSetting
        {
            Identifier = identifier, IpAddress = "10.0.0.1", Protocol = "FINSプロトコル", Frame = "", Type = "[BIT]ビット", Size = 1,
            Device = device, ReadAddress = address
        };
        console.Change(db => db.PlcSettings.AddRange(
            Bit(1, "[IO]入出力リレー", "1203"),
            Bit(2, "[IO]入出力リレー", "0016"),
            Bit(3, "[WR]内部補助リレー", "100000"),
            Bit(4, "[WR]内部補助リレー", "A1203"),
            Bit(5, "[EB]拡張メモリ(バンク指定)", "FFFFFF"),
            Bit(6, "[EB]拡張メモリ(バンク指定)", "F99999"),
            Bit(7, "[IR]インデックスレジスタ", "100")));

        var messages = await Messages("/PlcSettings");
        Assert.Empty(For(messages, 1));
        Assert.Equal(new[] { "ビット指定値は0～15以内です" }, For(messages, 2));
        Assert.Equal(new[] { "[WR]内部補助リレーのアドレスは、5桁以内で表記してください" }, For(messages, 3));
        Assert.Equal(new[] { "対象デバイスのアドレス範囲は0～999以内です" }, For(messages, 4));
        Assert.Equal(new[] { "対象デバイスのアドレスは0～16357785以内で指定してください" }, For(messages, 5));
        Assert.Empty(For(messages, 6));
        Assert.Equal(new[] { "[IR]インデックスレジスタのアドレスは、2桁以内で表記してください" }, For(messages, 7));
    }

    [Fact]
    public async Task SpreadSheetMethodAndUaEventCheckTheirCellsPathsAndSources()
    {
        File.WriteAllText(Path.Combine(console.Paths.RequestDirectory, "method.csx"), "");
        console.Change(db =>
        {
            db.SpreadSheetSettings.AddRange(
                new SpreadSheetSetting { Identifier = 1, TargetDirectory = @"C:\in\", BackupDirectory = @"C:\bak\", SheetName = "" },
                new SpreadSheetSetting { Identifier = 2, TargetDirectory = @"C:\in\", BackupDirectory = @"C:\bak\", Cell = "A1:B1" },
                new SpreadSheetSetting { Identifier = 3, TargetDirectory = @"C:\in\", BackupDirectory = @"C:\bak\", Cell = "B2:B20" },
                new SpreadSheetSetting { Identifier = 4, TargetDirectory = @"C:\in\", BackupDirectory = @"C:\bak\", Cell = "B2:" });
            db.MethodSettings.AddRange(
                new MethodSetting { Identifier = 1, FilePath = "" },
                new MethodSetting { Identifier = 2, BrowsePath = "Types/Method", FilePath = "method.csx" },
                new MethodSetting { Identifier = 3, FilePath = "missing.csx" },
                new MethodSetting { Identifier = 4, BrowsePath = "Objects/Run", FilePath = "method.csx" });
            db.UaEventSettings.AddRange(
                new UaEventSetting { Identifier = 1, BrowsePath = "Types/Alarm", Parent = "", DataSource = "MODBUS.3", TriggerSource = "PLC-MC.1" },
                new UaEventSetting { Identifier = 2, BrowsePath = "Types/EventTypes/Alarm", TriggerSource = "Objects/t", TriggerValue = "1" },
                new UaEventSetting { Identifier = 3, BrowsePath = "Types/EventTypes/Alarm", DataSource = "Objects/d", TriggerSource = "Objects/t", TriggerValue = "1" },
                new UaEventSetting { Identifier = 4, BrowsePath = null, DataSource = "Objects/d", TriggerSource = null, TriggerValue = "1" });
            db.ModbusSettings.Add(new ModbusSetting { Identifier = 3 });
            db.OpcUaSettings.Add(new OpcUaSetting { Identifier = 4 });
        });

        var messages = await Messages("/SpreadSheetSettings");
        Assert.Equal(new[] { "シート名を空にすることはできません" }, For(messages, 1));
        Assert.Equal(new[] { "複数列にまたがって範囲指定をすることはできません" }, For(messages, 2));
        Assert.Empty(For(messages, 3));
        Assert.Equal(new[] { "複数列にまたがって範囲指定をすることはできません" }, For(messages, 4));

        messages = await Messages("/MethodSettings");
        Assert.Equal(new[] { "スクリプトファイルパスを空にすることはできません" }, For(messages, 1));
        Assert.Equal(new[] { "ブラウズパスはObjects/から指定する必要があります" }, For(messages, 2));
        Assert.Equal(new[] { "指定されたパスにスクリプトファイルが存在しません" }, For(messages, 3));
        Assert.Empty(For(messages, 4));

        messages = await Messages("/UaEventSettings");
        Assert.Equal(new[] { "所属を空にすることはできません", "トリガー値を空にすることはできません", "ブラウズパスは\"Types/EventTypes/\"で開始する必要があります",
            "データソースは\"Objects/\"で開始する必要があります", "トリガーソースは\"Objects/\"で開始する必要があります" }, For(messages, 1));
        Assert.Equal(new[] { "データソースを指定しない場合、固定値に値を設定してください" }, For(messages, 2));
        Assert.Empty(For(messages, 3));
        Assert.Equal(new[] { "ブラウズパスを空にすることはできません", "ブラウズパスは\"Types/EventTypes/\"で開始する必要があります",
            "トリガーソースは\"Objects/\"で開始する必要があります" }, For(messages, 4));
        Assert.Equal(new[] { "MODBUS.3", "OPCUA.4" }, await List("/UaEventSettings", "TriggerSource"));
        Assert.Equal(new[] { "MODBUS.3", "OPCUA.4" }, await List("/UaEventSettings", "DataSource"));
    }

    [Fact]
    public async Task SettingsPagesNeedTheAdministratorRoleOnceAnonymousSignInIsOff()
    {
        console.Change(db => db.GatewaySettings.Single(g => g.Id == 1).AllowAnonymousLogin = false);

        var anonymous = await client.GetAsync("/PlcSettings");
        Assert.Equal(HttpStatusCode.Redirect, anonymous.StatusCode);
        Assert.StartsWith("/Identity/Account/Login", anonymous.Headers.Location!.PathAndQuery);

        using (var scope = console.Services.CreateScope())
        {
            var users = scope.ServiceProvider.GetRequiredService<UserManager<IdentityUser>>();
            var user = new IdentityUser { UserName = "user@localhost", Email = "user@localhost", EmailConfirmed = true };
            Assert.True((await users.CreateAsync(user, "FieldGateway#2")).Succeeded);
        }
        await SettingsConsole.SignIn(client, "user@localhost", "FieldGateway#2");
        var refused = await client.GetAsync("/PlcSettings");
        Assert.Equal(HttpStatusCode.Redirect, refused.StatusCode);
        Assert.StartsWith("/Identity/Account/AccessDenied", refused.Headers.Location!.PathAndQuery);

        var administrator = console.Browser();
        await SettingsConsole.SignIn(administrator, "admin@localhost", "FieldGateway#1");
        Assert.Equal(HttpStatusCode.OK, (await administrator.GetAsync("/PlcSettings")).StatusCode);
    }

    private async Task<JArray> Grid(string page, string handler, string query = "")
    {
        return JArray.Parse(await client.GetStringAsync(page + "?handler=" + handler + query));
    }

    private async Task<string[]> List(string page, string handler, int id = 0)
    {
        return JArray.Parse(await client.GetStringAsync(page + "?handler=" + handler + "&id=" + id)).Select(t => (string)t!).ToArray();
    }

    /// <summary>
    /// The page's messages after its Data call, as the grid reads them, one a line.
    /// </summary>
    private async Task<string> Messages(string page)
    {
        await client.GetStringAsync(page + "?handler=Data");
        var html = await client.GetStringAsync(page + "?handler=MessagePartial&prefix=");
        return WebUtility.HtmlDecode(Regex.Replace(html, "<[^>]+>", "\n"));
    }

    /// <summary>
    /// The first sentence of each message about one identifier.
    /// </summary>
    private static string[] For(string messages, int identifier)
    {
        return messages.Split('\n').Where(l => l.EndsWith("識別子：" + identifier)).Select(l => l.Substring(0, l.IndexOf('。'))).ToArray();
    }

    private static int[] Identifiers(JArray rows)
    {
        return rows.Select(r => (int)r["identifier"]!).ToArray();
    }
}
