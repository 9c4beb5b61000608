using System.Net;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

/// <summary>
/// The page runs its scripts through the PowerShell stand-in, put on PATH under the name that
/// ScriptRunner starts; the stand-in keeps its host's FTP users and root folder in Host.
/// </summary>
public class FtpServerSettingsTests : IDisposable
{
    private readonly SettingsConsole console = new SettingsConsole();
    private readonly HttpClient client;
    private readonly string path = Environment.GetEnvironmentVariable("PATH")!;
    private readonly string host;

    public FtpServerSettingsTests()
    {
        var repository = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(repository.FullName, "stubs")))
        {
            repository = repository.Parent!;
        }
        host = Path.Combine(console.Root, "host");
        var bin = Directory.CreateDirectory(Path.Combine(host, "bin")).FullName;
        File.CreateSymbolicLink(Path.Combine(bin, @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe"),
            Path.Combine(repository.FullName, "stubs", "PowerShell", "powershell.sh"));
        Environment.SetEnvironmentVariable("PATH", bin + ":" + path);
        Environment.SetEnvironmentVariable("POWERSHELL_HOST_DIR", host);
        console.Start();
        client = console.Browser();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("PATH", path);
        Environment.SetEnvironmentVariable("POWERSHELL_HOST_DIR", null);
        console.Dispose();
    }

    private async Task<JArray> Call(string handler)
    {
        return JArray.Parse(await client.GetStringAsync("/FtpServerSettings?handler=" + handler));
    }

    private async Task<string> Messages()
    {
        return WebUtility.HtmlDecode(await client.GetStringAsync("/FtpServerSettings?handler=MessagePartial"));
    }

    private string[] HostUsers()
    {
        return File.ReadAllLines(Path.Combine(host, "ftp-users"));
    }

    [Fact]
    public async Task UsersAreCreatedRenamedGivenANewPasswordAndDeletedOnTheHost()
    {
        Assert.Contains(@"C:\FtpRoot", WebUtility.HtmlDecode(await client.GetStringAsync("/FtpServerSettings")));
        await Call("Create");
        var users = await Call("Create");
        Assert.Equal("USER3", (string)users[2]["user"]!);
        var passwords = users.Skip(1).Select(u => (string)u["password"]!).ToArray();
        Assert.DoesNotContain(passwords, p => p.StartsWith("PASSWORD"));
        Assert.NotEqual(passwords[0], passwords[1]);
        Assert.Equal(new[] { "USER2\t" + passwords[0], "USER3\t" + passwords[1] }, HostUsers());

        await Call("Update&id=2&field=user&newValue=");
        Assert.Contains("ユーザー名を空にすることはできません。", await Messages());
        await Call("Update&id=2&field=user&newValue=USER3");
        await Call("Update&id=2&field=user&newValue=root");
        Assert.Contains("ユーザー名 [root] は既にアプリケーションもしくはOSで使用されているため、使用できません。", await Messages());
        Assert.Equal("USER2", console.Query(db => db.ServerSettings.Single(s => s.Id == 2).User));

        await Call("Update&id=2&field=user&newValue=ftpuser");
        await Call("Update&id=2&field=password&newValue=secret");
        Assert.Equal(new[] { "USER3\t" + passwords[1], "ftpuser\tsecret" }, HostUsers());
        Assert.Equal("ftpuser secret", console.Query(db => db.ServerSettings.Where(s => s.Id == 2).Select(s => s.User + " " + s.Password).Single()));
        await Call("Update&id=2&field=password&newValue=");
        Assert.Equal(new[] { "USER3\t" + passwords[1], "ftpuser\tsecret" }, HostUsers());

        // A user whose account stays because its removal failed keeps its row.
        Directory.CreateDirectory(Path.Combine(host, "ftp-users.new"));
        await Call("Delete&id=2");
        Assert.Contains("FTPサーバーのユーザーが削除できませんでした。ユーザー名=ftpuser", await Messages());
        Assert.Equal("ftpuser", console.Query(db => db.ServerSettings.Single(s => s.Id == 2).User));
        Directory.Delete(Path.Combine(host, "ftp-users.new"));

        await Call("Delete&id=1");
        Assert.Contains("削除できません。", await Messages());
        await Call("Delete&id=2");
        Assert.Equal(new[] { "USER3\t" + passwords[1] }, HostUsers());
        await Call("Create");
        await Call("DeleteAll");
        Assert.Equal(new int?[] { 1 }, console.Query(db => db.ServerSettings.Select(s => s.Id).ToArray()));
    }

    [Fact]
    public async Task AUserIsRenamedOnAHostWithMoreUsersThanAPipeHolds()
    {
        await Call("Create");
        File.AppendAllLines(Path.Combine(host, "ftp-users"), Enumerable.Range(0, 10000).Select(i => "hostuser" + i + "\tx"));

        await Call("Update&id=2&field=user&newValue=ftpuser").WaitAsync(TimeSpan.FromSeconds(20));

        Assert.Equal("ftpuser", console.Query(db => db.ServerSettings.Single(s => s.Id == 2).User));
    }

    [Fact]
    public async Task TheRootFolderIsSetOnTheHostAndAUserTheHostHasIsNotMade()
    {
        await Call("Data");
        Assert.Contains(@"FTPサーバーのルートディレクトリのドライブが利用不可です。設定を見直してください。フォルダパス: C:\FtpRoot", await Messages());

        var root = Path.Combine(console.Root, "ftproot");
        await Call("Update&id=1&field=localDirectory&newValue=" + Uri.EscapeDataString(root));
        Assert.True(Directory.Exists(root));
        Assert.Equal(root, File.ReadAllText(Path.Combine(host, "ftp-root")).TrimEnd());
        Assert.Equal(root, (string)(await Call("MyServer"))[0]["localDirectory"]!);
        Assert.Contains("ルートディレクトリのパスに\"/\"を含む場合", await Messages());

        File.WriteAllText(Path.Combine(host, "ftp-users"), "USER2\tx\n");
        await Call("Create");
        Assert.Contains("FTPサーバーのユーザーの新規追加に失敗しました。詳細：New-LocalUser: User USER2 already exists.", await Messages());
        Assert.Equal("", console.Query(db => db.ServerSettings.Single(s => s.Id == 2).User));
    }
}
