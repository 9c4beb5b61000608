using System.Net;
using FieldGatewaySettings.Data;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

public class ConsoleTests : IDisposable
{
    private readonly SettingsConsole console = new SettingsConsole();

    public void Dispose()
    {
        console.Dispose();
    }

    [Fact]
    public void StartAppliesTheMigrationsAndSeedsTheFtpServer()
    {
        console.CreateClient();

        var migrations = console.Query(db => db.Database.GetAppliedMigrations().ToList());
        Assert.Equal(new[] { "InitialCreate", "RemoveCompareTypeFromValueConvertSetting" }, migrations.Select(m => m.Substring(15)));
        var columns = console.Query(db => db.Database.SqlQueryRaw<string>("SELECT name AS Value FROM pragma_table_info('ValueConvertSettings')").ToList());
        Assert.DoesNotContain("CompareType", columns);
        Assert.Contains("DefaultValue", columns);
        Assert.Equal(1, console.Query(db => db.ServerSettings.Single().Id));
    }

    [Fact]
    public async Task AnonymousAccessOnlyWhileAllowedThenTheAdministratorSignsIn()
    {
        var client = console.Browser();
        // Until Index has made this PC's gateway setting, there is no anonymous access.
        Assert.Equal(HttpStatusCode.Redirect, (await client.GetAsync("/PlcSettings")).StatusCode);
        console.Start();
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/")).StatusCode);

        console.Change(db => db.GatewaySettings.Single(g => g.Id == 1).AllowAnonymousLogin = false);

        var refused = await client.GetAsync("/");
        Assert.Equal(HttpStatusCode.Redirect, refused.StatusCode);
        Assert.StartsWith("/Identity/Account/Login", refused.Headers.Location!.PathAndQuery);

        var signedIn = await SettingsConsole.SignIn(client, "admin@localhost", "FieldGateway#1");
        Assert.Contains(signedIn.Headers.GetValues("Set-Cookie"), c => c.StartsWith(".AspNetCore.Identity.Application=") && c.Contains("samesite=strict"));
        Assert.Equal(HttpStatusCode.OK, (await client.GetAsync("/")).StatusCode);

        await client.GetAsync("/?handler=Remove&id=1");
        Assert.Equal(HttpStatusCode.Redirect, (await console.Browser().GetAsync("/PlcSettings")).StatusCode);
    }

    [Fact]
    public async Task IndexAddsAPeerThroughItsApiListsItsStatusAndRemovesIt()
    {
        var client = console.Browser();
        console.Start();

        var added = await client.GetAsync("/?handler=Add&host=peer:8180");
        Assert.Equal(HttpStatusCode.Redirect, added.StatusCode);

        var peer = console.Query(db => db.GatewaySettings.Single(g => g.Host == "peer:8180"));
        Assert.Equal(console.Query(db => db.GatewaySettings.Single(g => g.Id == 1).Name), peer.Name);
        var page = WebUtility.HtmlDecode(await client.GetStringAsync("/"));
        Assert.Contains("<td>peer:8180</td>", page);
        Assert.Equal(2, CountOccurrences(page, "<td>停止中</td>"));

        var removed = await client.GetAsync("/?handler=Remove&id=" + peer.Id);
        Assert.Equal(HttpStatusCode.Redirect, removed.StatusCode);
        Assert.False(console.Query(db => db.GatewaySettings.Any(g => g.Host == "peer:8180")));
    }

    [Fact]
    public async Task HostsCsvImportAddsEachHostAndExportListsThePeers()
    {
        var client = console.Browser();
        console.Start();

        var notAList = SettingsConsole.File("ImportCsvFile", "hosts.csv", "Host\npeerA\n");
        await SettingsConsole.PostForm(client, "/", "/?handler=ImportCsv", notAList);
        Assert.Equal(1, console.Query(db => db.GatewaySettings.Count()));

        var hosts = SettingsConsole.File("ImportCsvFile", "hosts.csv", "ホスト名\npeerA\npeerB\n");
        var imported = await SettingsConsole.PostForm(client, "/", "/?handler=ImportCsv", hosts);
        Assert.Equal(HttpStatusCode.Redirect, imported.StatusCode);

        var export = await client.GetStringAsync("/?handler=ExportCsv");
        Assert.Equal(new[] { "ホスト名", "peerA", "peerB" }, export.TrimStart('\uFEFF').Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.TrimEnd('\r')));
    }

    [Fact]
    public async Task ApiGivesTheLocalSettingAndItsStatus()
    {
        var client = console.Browser();
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/Gateway")).StatusCode);
        console.Start();

        var setting = JObject.Parse(await client.GetStringAsync("/api/Gateway"));
        Assert.Equal(1, (int)setting["id"]!);
        Assert.Equal("localhost", (string)setting["host"]!);

        var status = JObject.Parse(await client.GetStringAsync("/api/Gateway/Status"));
        Assert.Equal("停止中", (string)status["status"]!);
        Assert.Equal("未登録", (string)status["expiry"]!);
    }

    [Fact]
    public async Task LicenseRefusesEveryFile()
    {
        var path = console.Paths.LicensePath;
        var client = console.Browser();
        console.Start();
        File.WriteAllText(path, "any content at all");

        var license = new License();
        Assert.False(license.Load(path));
        Assert.NotEqual("承認", license.Status);
        var status = JObject.Parse(await client.GetStringAsync("/api/Gateway/Status"));
        Assert.Equal(license.Status, (string)status["expiry"]!);
    }

    private static int CountOccurrences(string text, string part)
    {
        return (text.Length - text.Replace(part, string.Empty).Length) / part.Length;
    }
}
