using System.Diagnostics;
using System.Net;
using FieldGatewaySettings.Data;
using FieldGatewaySettings.Services;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;

namespace FieldGatewaySettings.Tests;

/// <summary>
/// GatewayControlService as the program registers it, starting the FieldGateway stand-in
/// (stubs/FieldGateway) and ending processes through the taskkill.exe stand-in (stubs/taskkill).
/// </summary>
public class GatewayControlTests : IDisposable
{
    private const int Port = 48417;

    private const string Tool = "exttool";

    private static readonly DirectoryInfo Output = new DirectoryInfo(AppContext.BaseDirectory);

    private static readonly string Stubs = Path.Combine(Output.Parent!.Parent!.Parent!.Parent!.Parent!.FullName, "stubs");

    private static readonly string StandIn = Path.Combine(Stubs, "FieldGateway", "bin", Output.Parent!.Name, Output.Name, "FieldGateway");

    private readonly string path = Environment.GetEnvironmentVariable("PATH")!;

    private readonly GatewayConsole console = new GatewayConsole();

    private readonly IGatewayTaskQueue queue;

    public GatewayControlTests()
    {
        Environment.SetEnvironmentVariable("PATH", Path.Combine(Stubs, "taskkill") + Path.PathSeparator + path);
        // The stand-in inherits the console's database and request folder, as start.sh exports them.
        Environment.SetEnvironmentVariable("ConnectionStrings__DefaultConnection", "Data Source=" + Path.Combine(console.Root, "settings.db"));
        Environment.SetEnvironmentVariable("AppConfiguration__RequestDirectory", console.Paths.RequestDirectory);
        console.Start();
        console.Change(db => db.GatewaySettings.Single(g => g.Id == 1).Port = Port);
        queue = console.Services.GetRequiredService<IGatewayTaskQueue>();
    }

    public void Dispose()
    {
        try
        {
            if (Gateways().Length > 0)
            {
                Handled(queue.Stop);
            }
        }
        finally
        {
            foreach (var process in Gateways().Concat(Process.GetProcessesByName(Tool)))
            {
                process.Kill(true);
            }
            console.Dispose();
            Environment.SetEnvironmentVariable("PATH", path);
            Environment.SetEnvironmentVariable("ConnectionStrings__DefaultConnection", null);
            Environment.SetEnvironmentVariable("AppConfiguration__RequestDirectory", null);
        }
    }

    [Fact]
    public async Task TheAdministratorStartsAndStopsTheGatewayThroughTheApi()
    {
        var client = console.Browser();
        console.Change(db => db.GatewaySettings.Single(g => g.Id == 1).AllowAnonymousLogin = false);
        var refused = await SettingsConsole.PostForm(client, "/Identity/Account/Login", "/api/Gateway/Start", NoFields());
        Assert.StartsWith("/Identity/Account/Login", refused.Headers.Location!.PathAndQuery);
        Assert.Empty(Gateways());

        await SettingsConsole.SignIn(client, "admin@localhost", "FieldGateway#1");
        var started = await SettingsConsole.PostForm(client, "/", "/api/Gateway/Start", NoFields());
        Assert.Equal("/", started.Headers.Location!.OriginalString);
        Assert.Single(Gateways());
        WaitFor(() => NetworkHelper.EnumerateActivePorts().Contains(Port));
        Assert.Equal("稼働中", await Status(client));

        var stopped = await SettingsConsole.PostForm(client, "/", "/api/Gateway/Stop", NoFields());
        Assert.Equal(HttpStatusCode.Redirect, stopped.StatusCode);
        Assert.Empty(Gateways());
        Assert.Empty(Directory.GetFiles(console.Paths.RequestDirectory));
        // The watchdog's next ticks leave it stopped.
        Thread.Sleep(1500);
        Assert.Empty(Gateways());
        Assert.Equal("停止中", await Status(client));
    }

    [Fact]
    public void TheWatchdogRestartsAKilledGateway()
    {
        Handled(queue.Start);
        var killed = Gateways().Single();

        killed.Kill();

        WaitFor(() => Gateways().Any(p => p.Id != killed.Id));
    }

    [Fact]
    public void AStopWhileTheGatewayIsDownKeepsItDown()
    {
        Handled(queue.Start);
        // The queue takes the next request after a second's pause.
        Thread.Sleep(1500);
        var killed = Gateways().Single();
        killed.Kill();
        killed.WaitForExit();

        Handled(queue.Stop);
        Thread.Sleep(1500);

        Assert.Empty(Gateways());
    }

    [Fact]
    public void ExternalToolsAreLoggedAndRestartedAfterANonZeroExitOnly()
    {
        var exitCode = Path.Combine(console.Root, "exitcode");
        File.WriteAllText(exitCode, "3");
        // The tool ends at once, before anything could read its process name.
        AddTool("echo \"run $$\"\nread code < exitcode\nexit $code\n");

        Handled(queue.Start);
        WaitFor(() => Runs().Distinct().Count() >= 5);

        File.WriteAllText(exitCode, "0");
        Thread.Sleep(2000);
        var runs = Runs().Length;
        Thread.Sleep(1500);
        Assert.Equal(runs, Runs().Length);
        Assert.Empty(Process.GetProcessesByName(Tool));
        Handled(queue.Stop);
    }

    [Fact]
    public void AStartWhileAToolRunsLeavesItRunningAndLogged()
    {
        AddTool("while :; do echo \"run $$\"; sleep 0.2; done\n");
        Handled(queue.Start);
        WaitFor(() => Runs().Length > 0);

        Handled(queue.Start);
        var runs = Runs().Length;

        WaitFor(() => Runs().Length > runs);
        Assert.Single(Process.GetProcessesByName(Tool));
        Handled(queue.Stop);
    }

    [Fact]
    public void AStartThatFailsStillAnswersItsCaller()
    {
        console.Change(db => db.GatewaySettings.Remove(db.GatewaySettings.Single(g => g.Id == 1)));

        Handled(queue.Start);

        Assert.Empty(Gateways());
    }

    [Fact]
    public async Task TheQueueRefusesNullAndPassesOverItemsThatAreNoRequest()
    {
        await Assert.ThrowsAsync<ArgumentNullException>(() => queue.EnqueueAsync(null!).AsTask());

        await queue.EnqueueAsync("no request");
        Handled(queue.Start);

        Assert.Single(Gateways());
    }

    /// <summary>
    /// Makes a shell script the external tool that the Gateway settings name.
    /// </summary>
    private void AddTool(string script)
    {
        var file = Path.Combine(console.Root, Tool);
        File.WriteAllText(file, "#!/bin/sh\n" + script);
        File.SetUnixFileMode(file, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        console.Change(db => db.ExternalToolSettings.Add(new ExternalToolSetting { FilePath = file }));
    }

    /// <summary>
    /// The "run pid" lines of the tool's own log.
    /// </summary>
    private string[] Runs()
    {
        var log = Path.Combine(console.Paths.GatewaySettingsLogDirectory, Tool + ".log");
        if (!File.Exists(log))
        {
            return Array.Empty<string>();
        }
        using var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite));
        return reader.ReadToEnd().Split('\n').Where(l => l.Contains("|run ")).Select(l => l.Substring(l.IndexOf('|'))).ToArray();
    }

    private static async Task<string> Status(HttpClient client)
    {
        return (string)JObject.Parse(await client.GetStringAsync("/api/Gateway/Status"))["status"]!;
    }

    private static FormUrlEncodedContent NoFields()
    {
        return new FormUrlEncodedContent(new Dictionary<string, string>());
    }

    /// <summary>
    /// The stand-in gateways that these tests started, not those of any other program.
    /// </summary>
    private static Process[] Gateways()
    {
        return Process.GetProcessesByName("FieldGateway").Where(p => p.MainModule?.FileName == StandIn).ToArray();
    }

    private static void Handled(Action request)
    {
        Assert.True(Task.Run(request).Wait(TimeSpan.FromSeconds(20)), "The request was not handled in time.");
    }

    private static void WaitFor(Func<bool> condition)
    {
        var end = DateTime.Now.AddSeconds(10);
        while (!condition())
        {
            Assert.True(DateTime.Now < end, "Timed out.");
            Thread.Sleep(100);
        }
    }

    /// <summary>
    /// The console with the stand-in as its gateway program, and its log folder given relative to
    /// the working folder, as appsettings.json gives it (nlog.config puts it under that folder).
    /// </summary>
    private class GatewayConsole : SettingsConsole
    {
        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            base.ConfigureWebHost(builder);
            builder.UseSetting("AppConfiguration:GatewayPath", StandIn);
            builder.UseSetting("AppConfiguration:GatewaySettingsLogDirectory", Path.GetRelativePath(Directory.GetCurrentDirectory(), Paths.GatewaySettingsLogDirectory));
        }
    }
}
