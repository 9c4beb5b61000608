/*
 * Starts the settings web application, either as a Windows service or from a console. When it runs
 * as a service, the working directory and content root are pinned to the executable's folder. A
 * certificate thumbprint is read from a file beside the assembly and looked up in the local
 * machine's personal store. If the certificate is found, an HTTPS listener is added next to the
 * HTTP listener on 8180, which is always on. Startup registers services and the request pipeline,
 * and the host adds an event log writer, a hosted control service and a task queue sized from
 * configuration.
 */
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using FieldGatewaySettings.Services;
using Microsoft.Extensions.Hosting.WindowsServices;
using NLog;
using NLog.Web;

#pragma warning disable CA1416

namespace FieldGatewaySettings;


public class Program
{
    /// <summary>
    /// Used as Kestrel's request body limit for every listener: 100 * 1024 * 1024 = 104,857,600
    /// bytes.
    /// </summary>
    private const long MaxUploadSizeBytes = 100 * 1024 * 1024; // 100 MB

    public static void Main(string[] args)
    {
        var isService = WindowsServiceHelpers.IsWindowsService();
        if (isService)
        {
            // A service process does not start in its install folder, so without this, relative
            // file paths would resolve somewhere other than next to the executable.
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);
        }

        // Null values let CreateBuilder use its normal defaults when run from a console, while a
        // service always runs as Production.
        var options = new WebApplicationOptions
        {
            ContentRootPath = isService ? AppContext.BaseDirectory : null,
            EnvironmentName = isService ? Environments.Production : null,
            Args = args
        };

        var builder = WebApplication.CreateBuilder(options);

        // 重要：appsettings.json をBaseDirectory基準で明示的に読み込む
        builder.Configuration.SetBasePath(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!);

        // Built before the host so that the certificate lookup below can already log.
        var logger = NLog.LogManager.Setup().LoadConfigurationFromAppSettings().GetCurrentClassLogger();

        string? thumbprint = null;

        // サービスインストールディレクトリのファイルからThumbprintを読み込む
        var serviceThumbFile = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!, "fieldgateway.thumbprint");

        string? thumbFile = null;
        // Only this one location is checked, and a missing file leaves the thumbprint null so
        // HTTPS stays off.
        if (File.Exists(serviceThumbFile))
        {
            thumbFile = serviceThumbFile;
        }

        if (thumbFile != null)
        {
            try
            {
                // Trim removes a trailing newline or spaces that would otherwise stop the
                // thumbprint search from matching.
                thumbprint = File.ReadAllText(thumbFile).Trim();
                logger.Info($"証明書Thumbprintをファイルから読み込み: {thumbFile}");
            }
            catch (Exception ex)
            {
                logger.Warn($"Thumbprintファイルの読み込みに失敗: {ex.Message}");
            }
        }
        else
        {
            logger.Warn($"Thumbprintファイルが見つかりません: {serviceThumbFile}");
        }

        X509Certificate2? certificate = null;
        // A file that is empty after trimming is treated the same as a missing one.
        if (!string.IsNullOrEmpty(thumbprint))
        {
            try
            {
                var certStore = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                certStore.Open(OpenFlags.ReadOnly);
                // With validOnly false, expired or untrusted certificates also match, and the
                // first match is used.
                var certs = certStore.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                certStore.Close();

                if (certs.Count > 0)
                {
                    certificate = certs[0];
                    logger.Info("証明書をWindows ストアから取得しました");
                }
                else
                {
                    logger.Warn($"指定されたThumbprintの証明書がWindows ストアに見つかりません: {thumbprint}");
                }
            }
            catch (Exception ex)
            {
                logger.Warn($"証明書の読み込みに失敗: {ex.Message}");
            }
        }
        else
        {
            logger.Warn("Thumbprintが取得できなかったため、HTTPS証明書を使用できません");
        }

        builder.WebHost.ConfigureKestrel(options =>
        {
            // 大きなリクエストを受け付けるように制限を引き上げ
            options.Limits.MaxRequestBodySize = MaxUploadSizeBytes;

            // HTTP 管理画面用: 常に有効 (8180)
            options.Listen(System.Net.IPAddress.Any, 8180, listenOptions =>
            {
                // HTTP接続（管理画面用）は証明書なし
            });

            // HTTPS 管理画面: 証明書ストアにあればHTTPS接続を追加（ポート番号は設定可能）
            if (certificate != null)
            {
                // Falls back to 8443 when the key is absent.
                var httpsPort = builder.Configuration.GetValue<int>("Kestrel:HttpsPort", 8443);
                options.Listen(System.Net.IPAddress.Any, httpsPort, listenOptions =>
                {
                    listenOptions.UseHttps(certificate);
                });
            }
        });

        var startup = new Startup(builder.Configuration);
        startup.ConfigureServices(builder.Services);

        builder.Host.UseWindowsService();
        builder.Host.ConfigureServices((context, services) =>
        {
            services.AddSingleton<IEventLogWriter>(_ => new WindowsEventLogWriter("FieldGatewaySettings"));
            services.AddHostedService<GatewayControlService>();
            services.AddSingleton<IGatewayTaskQueue>(_ =>
            {
                // A missing or non-numeric value gives 100, for example "abc" becomes 100 while
                // "250" becomes 250.
                var capacity = int.TryParse(context.Configuration["QueueCapacity"], out var c) ? c : 100;
                return new GatewayTaskQueue(capacity);
            });
        }).UseNLog();

        var app = builder.Build();
        // Runs after Build because it configures the built application's pipeline.
        startup.Configure(app, builder.Environment);
        app.Run();
    }

    // EF Core migrations ツール用
    public static IHostBuilder CreateWebHostBuilder(string[] args) =>
        Host.CreateDefaultBuilder(args)
            .ConfigureWebHostDefaults(webBuilder =>
            {
                // Used only by design-time tooling; Main never calls this builder.
                webBuilder.UseStartup<Startup>();
            });
}
