using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

public class GatewaySettingsTests : IDisposable
{
    private const string Page = "/GatewaySettings";
    private readonly SettingsConsole console = new SettingsConsole();
    private readonly HttpClient client;

    public GatewaySettingsTests()
    {
        // Index makes this PC's gateway setting, which the page reads.
        console.Start();
        client = console.Browser();
    }

    public void Dispose()
    {
        console.Dispose();
    }

    [Fact]
    public async Task GeneralFormSavesRefusesAPortOutOfRangeRaisesTheLogFloorAndSwitchesUseSystem()
    {
        await SaveGeneral("4841", "200");
        var saved = console.Query(db => db.GatewaySettings.Single(g => g.Id == 1));
        Assert.Equal((4841u, 200u, "gw", true), (saved.Port, saved.MaxLogCapacity, saved.Name, saved.AllowAnonymousLogin));

        Assert.Contains("ポート番号は1-65535の間で設定してください。", await SaveGeneral("0", "200"));
        Assert.Equal(4841u, console.Query(db => db.GatewaySettings.Single(g => g.Id == 1).Port));

        Assert.Contains("100MBに変更しました。", await SaveGeneral("4842", "50"));
        saved = console.Query(db => db.GatewaySettings.Single(g => g.Id == 1));
        Assert.Equal((4842u, 100u), (saved.Port, saved.MaxLogCapacity));

        var switched = await SettingsConsole.PostForm(client, Page, Page + "?handler=General&enabled=true", new FormUrlEncodedContent(new Dictionary<string, string>()));
        Assert.True((bool)JObject.Parse(await switched.Content.ReadAsStringAsync())["result"]!);
        Assert.True(console.Query(db => db.GatewaySettings.Single(g => g.Id == 1).UseSystem));
    }

    [Fact]
    public async Task AddressSpaceFilesAreUploadedListedReorderedAndRemoved()
    {
        foreach (var name in new[] { "a.xml", "b.xml", "c.xml" })
        {
            var uploaded = await SettingsConsole.PostForm(client, Page, Page + "?handler=ImportFile", SettingsConsole.File("AddressSpaceXmlFile", name, "<UANodeSet />"));
            Assert.Equal(HttpStatusCode.Redirect, uploaded.StatusCode);
        }
        Assert.Contains("c.xmlを登録しました。", await Html());
        Assert.Equal("<UANodeSet />", File.ReadAllText(Path.Combine(console.Paths.AddressSpaceDirectory, "b.xml")));
        Assert.Equal(new[] { "a.xml", "b.xml", "c.xml" }, await FileNames("ImportFile"));

        Assert.Equal(new[] { "c.xml", "a.xml", "b.xml" }, await FileNames("UpdateAddressSpace&overIndex=0&filename=c.xml"));
        Assert.Equal(new[] { "c.xml", "a.xml", "b.xml" }, await FileNames("ImportFile"));

        Assert.Equal(new[] { "b.xml" }, await FileNames("RemoveImportFile&filename=c.xml,a.xml"));
        Assert.Equal(new[] { "b.xml" }, Directory.GetFiles(console.Paths.AddressSpaceDirectory).Select(Path.GetFileName));

        Assert.Empty(await FileNames("RemoveAllImportFile"));
        Assert.Empty(Directory.GetFiles(console.Paths.AddressSpaceDirectory));
    }

    [Fact]
    public async Task LicensePageTellsItIsMissingThenRefusesTheUploadedFile()
    {
        Assert.Contains("ライセンスが未登録です。", await Html());

        var uploaded = await SettingsConsole.PostForm(client, Page, Page + "?handler=ImportLicense", SettingsConsole.File("LicenseFile", "FieldGateway.lic", "a licence"));
        Assert.Equal(HttpStatusCode.Redirect, uploaded.StatusCode);
        Assert.True(File.Exists(console.Paths.LicensePath));
        Assert.Contains("ライセンスファイルが読み込めません。", await Html());
    }

    [Fact]
    public async Task ClientCertificateIsUploadedMovedDescribedAndRemovedButNoNameLeavesItsFolder()
    {
        var pki = console.Paths.PkiDirectory;
        await Html();
        await Upload("ImportClientCert", "ClientCertFile", "client.der");
        Assert.Matches("<td>client.der</td>\\s*<td>CN=client</td>(.|\\n)*?<td>Trusted</td>", await Html());

        await client.GetAsync(Page + "?handler=MoveRejectedClientCert&name=client.der");
        Assert.True(File.Exists(Path.Combine(pki, "rejected", "client.der")));
        Assert.Contains("<td>Rejected</td>", await Html());
        await client.GetAsync(Page + "?handler=MoveTrustedClientCert&name=client.der");
        Assert.True(File.Exists(Path.Combine(pki, "trusted", "client.der")));

        await client.GetAsync(Page + "?handler=UpdateCertDescription&filename=client_certs$client.der&comment=line%20A");
        Assert.Equal("line A", (string)JToken.Parse(await client.GetStringAsync(Page + "?handler=ExtCertInfo&fileName=client.der&member=Description"))!);
        Assert.Contains("value=\"line A\"", await Html());

        File.WriteAllText(Path.Combine(pki, "x"), "outside");
        Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync(Page + "?handler=RemoveTrustedClientCert&name=../x")).StatusCode);
        Assert.True(File.Exists(Path.Combine(pki, "x")));

        var removed = await client.GetAsync(Page + "?handler=RemoveTrustedClientCert&name=client.der");
        Assert.Equal(HttpStatusCode.Redirect, removed.StatusCode);
        Assert.False(File.Exists(Path.Combine(pki, "trusted", "client.der")));
        Assert.False(console.Query(db => db.CertificateSettings.Any(c => c.FileName == "client.der")));
    }

    [Fact]
    public async Task AllUserAndAllCaCertificatesAreRemoved()
    {
        var pki = console.Paths.PkiDirectory;
        await Html();
        await Upload("ImportUserCert", "UserCertFile", "user.der");
        await Upload("ImportCaCert", "CaCertFile", "ca.der");
        await client.GetAsync(Page + "?handler=MoveRevokeCaCert&name=ca.der");
        Assert.True(File.Exists(Path.Combine(pki, "users", "trusted", "user.der")));
        Assert.True(File.Exists(Path.Combine(pki, "issuer", "crl", "ca.der")));
        Assert.Equal(2, console.Query(db => db.CertificateSettings.Count()));

        await client.GetAsync(Page + "?handler=RemoveAllUserCertificates");
        await client.GetAsync(Page + "?handler=RemoveAllCaCertificates");
        Assert.Empty(Directory.GetFiles(pki, "*", SearchOption.AllDirectories));
        Assert.Equal(0, console.Query(db => db.CertificateSettings.Count()));
    }

    [Fact]
    public async Task LogDownloadsZipTheLogsOrTellThereAreNone()
    {
        var none = await client.GetAsync(Page + "?handler=DownloadGatewayLogs");
        Assert.Equal(HttpStatusCode.Redirect, none.StatusCode);
        Assert.Contains("ダウンロードするログがありません。", await Html());

        foreach (var (handler, directory) in new[] { ("DownloadGatewayLogs", console.Paths.GatewayLogDirectory), ("DownloadSettingLogs", console.Paths.GatewaySettingsLogDirectory) })
        {
            Directory.CreateDirectory(directory);
            File.WriteAllText(Path.Combine(directory, "day.log"), handler);
            var response = await client.GetAsync(Page + "?handler=" + handler);
            Assert.Equal("application/zip", response.Content.Headers.ContentType!.MediaType);
            using var zip = new ZipArchive(await response.Content.ReadAsStreamAsync());
            using var entry = new StreamReader(zip.GetEntry("day.log")!.Open());
            Assert.Equal(handler, entry.ReadToEnd());
        }
    }

    [Fact]
    public async Task ExternalToolsGridCreatesUpdatesImportsAndDeletes()
    {
        var created = JArray.Parse(await client.GetStringAsync(Page + "?handler=CreateExternalProcesses"));
        var id = (int)created.Single()["id"]!;
        await client.GetStringAsync(Page + $"?handler=UpdateExternalProcesses&id={id}&field=filePath&newValue=/usr/bin/tool");
        Assert.Equal("/usr/bin/tool", console.Query(db => db.ExternalToolSettings.Single().FilePath));

        var csv = SettingsConsole.File("ImportExProcsFile", "tools.csv", "識別子,ファイルパス,引数\n2,/usr/bin/other,-v\n");
        Assert.Equal(HttpStatusCode.Redirect, (await SettingsConsole.PostForm(client, Page, Page + "?handler=ImportExternalProcessesCsv", csv)).StatusCode);
        var rows = JArray.Parse(await client.GetStringAsync(Page + "?handler=DataExternalProcesses"));
        Assert.Equal(new[] { "/usr/bin/tool", "/usr/bin/other" }, rows.Select(r => (string)r["filePath"]!));

        await client.GetStringAsync(Page + $"?handler=DeleteExternalProcesses&id={id}");
        Assert.Equal("-v", console.Query(db => db.ExternalToolSettings.Single().Parameters));
        Assert.Empty(JArray.Parse(await client.GetStringAsync(Page + "?handler=DeleteAllExternalProcesses")));
    }

    private async Task<string> SaveGeneral(string port, string capacity)
    {
        var fields = new Dictionary<string, string>
        {
            ["Current.Id"] = "1", ["Current.Identifier"] = "1", ["Current.Name"] = "gw", ["Current.Host"] = "localhost",
            ["Current.Port"] = port, ["Current.MaxLogCapacity"] = capacity, ["Current.AllowAnonymousLogin"] = "true",
        };
        var response = await SettingsConsole.PostForm(client, Page, Page + "?handler=General", new FormUrlEncodedContent(fields));
        Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
        return await Html();
    }

    private async Task<string> Html()
    {
        return WebUtility.HtmlDecode(await client.GetStringAsync(Page));
    }

    private async Task<IEnumerable<string>> FileNames(string handler)
    {
        return JArray.Parse(await client.GetStringAsync(Page + "?handler=" + handler)).Select(f => (string)f["fileName"]!).ToList();
    }

    private async Task Upload(string handler, string field, string fileName)
    {
        using var key = RSA.Create(2048);
        var request = new CertificateRequest("CN=" + Path.GetFileNameWithoutExtension(fileName), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        using var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(30));
        var content = new MultipartFormDataContent { { new ByteArrayContent(certificate.Export(X509ContentType.Cert)), field, fileName } };
        Assert.Equal(HttpStatusCode.Redirect, (await SettingsConsole.PostForm(client, Page, Page + "?handler=" + handler, content)).StatusCode);
    }
}
