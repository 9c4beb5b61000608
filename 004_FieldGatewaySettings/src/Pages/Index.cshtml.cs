/*
 * Serves the gateway list page: it makes sure the settings table is never empty, builds a status
 * row for each stored gateway, and lets users register, remove, import and export monitored
 * gateways. The row with Id 1 is treated as this machine and is read from a stop-request file, the
 * process list and the license, while other rows are queried over HTTP at their stored host, and a
 * successful reply is written back to the database. The add, remove and import handlers redirect
 * to the site root, so the browser reloads OnGet and sees the updated list.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Net;
using System.Text;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// Indexページモデルクラス
    /// </summary>
    [Authorize]
    public class IndexModel : PageModel
    {
        private readonly ILogger<IndexModel> logger;
        private readonly IWebHostEnvironment env;
        private readonly ApplicationDbContext dbContext;
        private readonly IHttpClientFactory clientFactory;
        private readonly AppConfiguration configuration;

        /// <summary>
        /// GatewayリストをUI上に表示するためにOnGetで取得する値
        /// </summary>
        public IEnumerable<MonitorGateway> Gateways { get; set; }

        /// <summary>
        /// Indexのページモデルクラスのコンストラクタです
        /// </summary>
        /// <param name="logger">ロガー</param>
        /// <param name="dbContext">データベース</param>
        /// <param name="env">Webサーバーの環境情報</param>
        /// <param name="clientFactory">HTTPクライアントファクトリ</param>
        /// <param name="options">オプション情報</param>
        public IndexModel(ILogger<IndexModel> logger, ApplicationDbContext dbContext, IWebHostEnvironment env, IHttpClientFactory clientFactory, IOptions<AppConfiguration> options)
        {
            this.logger = logger;
            this.env = env;
            this.dbContext = dbContext;
            this.clientFactory = clientFactory;
            this.configuration = options.Value;
        }

        /// <summary>
        /// Get
        /// </summary>
        public IActionResult OnGet()
        {
            // Seeding runs only while the table is empty. CurrentFiles points to a temporary
            // folder one level above the content root; for example, C:\app\src gives
            // C:\app\temporary\ once GetFullPath resolves the "..".
            if (dbContext.GatewaySettings.Count() == 0)
            {
                var gatewaySetting = new GatewaySetting()
                {
                    Host = "localhost",
                    Name = "FieldGateway - " + Dns.GetHostName(),
                    Description = "このPCに登録されているFieldGatewayです。",
                    CurrentFiles = Path.GetFullPath(Path.Combine(env.ContentRootPath, @"..\temporary\"))
                };

                dbContext.GatewaySettings.Add(gatewaySetting);
                dbContext.SaveChanges();

                logger.LogDebug($"初期GatewayをDBに登録しました。EndPoint={gatewaySetting.EndPoint}");
            }
            else
            {
                //自分自身のEndPointを最新の状態に更新する
                var gatewaySetting = dbContext.GatewaySettings.FirstOrDefault(g => g.Id == 1);
                if(gatewaySetting != null)
                {
                    var hostName = Dns.GetHostName();
                    var newEndPoint = $"opc.tcp://{hostName}:{gatewaySetting.Port}/FieldGateway";
                    if(gatewaySetting.EndPoint != newEndPoint)
                    {
                        gatewaySetting.EndPoint = newEndPoint;
                        dbContext.SaveChanges();
                        logger.LogDebug("自分自身のGatewayエンドポイントを更新しました。新しいエンドポイント: {0}", newEndPoint);
                    }
                }
            }

            // The rows are loaded into a list before the parallel step, so the query runs once on
            // this thread. The final ToList makes every Get call, each of which may block on a
            // network request, finish here rather than when the page enumerates Gateways.
            var gatewaySettings = dbContext.GatewaySettings.AsEnumerable().ToList();
            this.Gateways = gatewaySettings.AsParallel().Select(g => Get(logger, g, env, configuration, clientFactory, dbContext)).ToList();

            return Page();
        }

        /// <summary>
        /// Get(Add)
        /// </summary>
        /// <param name="host">ホストアドレス</param>
        public IActionResult OnGetAdd(string host)
        {
            using var message = new HttpRequestMessage(HttpMethod.Get, "http://" + host + "/api/Gateway");
            var client = clientFactory.CreateClient();

            try
            {
                // Send is synchronous, so the request thread waits for the remote gateway. A
                // non-OK status registers nothing and is only logged.
                using var response = client.Send(message);
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    var content = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                    var gatewaySetting = JsonConvert.DeserializeObject<GatewaySetting>(content);

                    // Clearing the key lets the database assign a new Id instead of taking the one
                    // in the reply. The stored host becomes the address used here, which Get later
                    // uses for status queries.
                    gatewaySetting.Id = null;
                    gatewaySetting.Host = host;

                    dbContext.GatewaySettings.Add(gatewaySetting);
                    dbContext.SaveChanges();

                    logger.LogInformation($"Gatewayを登録しました。Host={host}");
                }
                else
                {
                    logger.LogInformation($"Gatewayを登録できませんでした。指定されたIPアドレスの情報を取得できませんでした。");
                }
            }
            catch (Exception ex)
            {
                // Any failure, such as an unreachable host or a reply that cannot be deserialized,
                // is only logged, and the handler still redirects.
                logger.LogWarning(ex.Message);
            }

            return Redirect(Request.Scheme + "://" + Request.Host.ToString());
        }

        /// <summary>
        /// Get(Remove)
        /// </summary>
        /// <param name="id">削除したいゲートウェイID</param>
        public IActionResult OnGetRemove(int id)
        {
            // An unknown id is not an error: it is logged and the handler still redirects to the
            // root.
            var gatewaySetting = dbContext.GatewaySettings.FirstOrDefault(s => s.Id == id);
            if(gatewaySetting != null)
            {
                dbContext.GatewaySettings.Remove(gatewaySetting);
                dbContext.SaveChanges();
                logger.LogInformation($"Gatewayを登録解除しました。Id={gatewaySetting.Id}, Name={gatewaySetting.Name}");
            }
            else
            {
                logger.LogInformation($"Gatewayを登録解除できませんでした。解除対象のGatewayが見つかりません。Id={id}");
            }

            return Redirect(Request.Scheme + "://" + Request.Host.ToString());
        }

        /// <summary>
        /// GatewayインポートCSVファイル取得用フィールド
        /// 「監視Gateway.csv」を取得します
        /// </summary>
        [BindProperty]
        public IFormFile ImportCsvFile { get; set; }

        /// <summary>
        /// Post(ImportCsv)
        /// </summary>
        public IActionResult OnPostImportCsv()
        {
            // A request with no uploaded file is turned away with the same warning as a file whose
            // header is wrong.
            if (ImportCsvFile == null)
            {
                logger.LogWarning("監視Gateway一覧リストではない可能性があります。ファイルを確認してください。");
                return Redirect(Request.Scheme + "://" + Request.Host.ToString());
            }

            using (var stream = ImportCsvFile.OpenReadStream())
            using (var reader = new StreamReader(stream))
            {
                var firstLine = reader.ReadLine();
                // The header check only requires the first line to contain ホスト名, which is the
                // header OnGetExportCsv writes, so an exported file can be imported again.
                if (string.IsNullOrEmpty(firstLine) || !firstLine.Contains("ホスト名"))
                {
                    logger.LogWarning("監視Gateway一覧リストではない可能性があります。ファイルを確認してください。");
                    return Redirect(Request.Scheme + "://" + Request.Host.ToString());
                }

                // Reading stops at end of file or at the first empty line, so hosts after a blank
                // line are skipped.
                while (true)
                {
                    var line = reader.ReadLine();
                    if (string.IsNullOrEmpty(line))
                    {
                        break;
                    }

                    // Each whole line is used as a host, with no splitting on commas. OnGetAdd
                    // makes its own HTTP call and save for each line and catches its own errors,
                    // so one bad host does not stop the rest; its redirect result is discarded.
                    OnGetAdd(line);
                }
            }

            logger.LogInformation("監視対象のGatewayをインポートしました。");
            return Redirect(Request.Scheme + "://" + Request.Host.ToString());
        }

        /// <summary>
        /// Get(ExportCsv)
        /// </summary>
        public IActionResult OnGetExportCsv()
        {
            using (var memoryStream = new MemoryStream())
            {
                using (var writer = new StreamWriter(memoryStream, Encoding.UTF8))
                {
                    writer.WriteLine("ホスト名");

                    // Row Id 1, the local gateway, is left out, so the file holds only remote
                    // hosts.
                    var host = from s in dbContext.GatewaySettings
                               where s.Id != 1
                               select s.Host;

                    foreach (var line in host)
                    {
                        writer.WriteLine(line);
                    }
                }

                // The writer's using block has ended, which flushes its buffer into the memory
                // stream. ToArray still returns the full bytes after the writer has closed the
                // stream.
                logger.LogInformation("監視対象のGatewayをエクスポート出力しました。");
                return File(memoryStream.ToArray(), "text/csv", fileDownloadName: "監視Gateway.csv");
            }
        }

        /// <summary>
        /// 表示するGatewayの状態を取得します
        /// </summary>
        /// <param name="logger">インスタンスを生成するクラスのロガー</param>
        /// <param name="setting">GatewaySetting</param>
        /// <returns>取得したGatewayの情報 or 取得できなかった場合は編集しようとしたGatewayの設定情報(EndPointの取得に成功した場合のみ反映)</returns>
        static internal MonitorGateway Get(
            ILogger logger, GatewaySetting setting, IWebHostEnvironment env, AppConfiguration configuration, IHttpClientFactory clientFactory, ApplicationDbContext dbContext)
        {
            // デフォルトは取得失敗
            var monitor = new MonitorGateway();
            // Status and Expiry stay 取得失敗 when a remote gateway cannot be reached or answers with
            // a non-OK status. In that case Host, Name, Description and EndPoint stay unset.
            monitor.Id = setting.Id;
            monitor.Status = "取得失敗";
            monitor.Expiry = "取得失敗";

            if (setting.Id == 1)
            {
                monitor.Host = setting.Host;
                monitor.Name = setting.Name;
                monitor.Description = setting.Description;
                monitor.EndPoint = setting.EndPoint;

                // Gatewayの停止中および稼働中を確認
                var stop_request_filepath = env.MapContentRootPath(Path.Combine(configuration.RequestDirectory, "gateway.stop.req"));
                // A pending stop-request file takes priority over the process check, so the status
                // reads 停止要求中 even while the process still runs.
                if (System.IO.File.Exists(stop_request_filepath))
                {
                    monitor.Status = "停止要求中";
                }
                else
                {
                    var ps = Process.GetProcessesByName("FieldGateway");
                    monitor.Status = (ps.Length > 0) ? "稼働中" : "停止中";
                }

                // Gatewayの稼働期限を確認
                var license = new Data.License();
                var result = license.Load(configuration.LicensePath);
                // Expiry shows the license expiry only when the license status is 承認; otherwise
                // the status text takes its place.
                monitor.Expiry = (license.Status == "承認") ? license.Expiry.ToString() : license.Status;
                var physicalAddresses = license.GetPhysicalAddress();
                foreach (var physicalAddress in physicalAddresses)
                {
                    logger.LogInformation($"検知済みMACアドレス:{physicalAddress}");
                }
            }
            else
            {
                try
                {
                    using var message = new HttpRequestMessage(HttpMethod.Get, "http://" + setting.Host + "/api/Gateway/Status");
                    var client = clientFactory.CreateClient();

                    using var response = client.Send(message);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        var content = response.Content.ReadAsStringAsync().ConfigureAwait(false).GetAwaiter().GetResult();
                        var gatewayMonitor = JsonConvert.DeserializeObject<MonitorGateway>(content);

                        // 情報を取得できたので、DBを更新
                        setting.Name = gatewayMonitor.Name;
                        setting.Description = gatewayMonitor.Description;
                        setting.EndPoint = gatewayMonitor.EndPoint;

                        // The gateways are read in parallel on one context, which takes one save at a time.
                        lock (dbContext)
                        {
                            dbContext.SaveChanges();
                        }

                        monitor.Host = setting.Host;
                        monitor.Name = gatewayMonitor.Name;
                        monitor.Description = gatewayMonitor.Description;
                        monitor.EndPoint = gatewayMonitor.EndPoint;
                        monitor.Status = gatewayMonitor.Status;
                        monitor.Expiry = gatewayMonitor.Expiry;
                    }
                }
                catch (Exception ex)
                {
                    // Exception details go to the debug log, while the information log names only
                    // the failing host. The default 取得失敗 values are returned.
                    logger.LogDebug($"状態の取得に失敗しました。Message={ex.Message}, StackTrace={ex.StackTrace}");
                    logger.LogInformation($"状態の取得に失敗しました。Host={setting.Host}");
                }
            }

            return monitor;
        }
    }
}
