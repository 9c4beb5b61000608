/*
 * Serves the administrator-only gateway settings page, letting an administrator edit the single
 * general settings row, replace the license file, import and reorder address-space XML files,
 * manage certificate stores, download logs, regenerate the server certificate and edit
 * external-process rows. The certificate stores are folders under Configuration.PkiDirectory, and
 * their paths are worked out once in the constructor. Each certificate file is mirrored by a
 * CertificateSetting row keyed by its full directory path and file name, and most handlers change
 * the file first and then that row. POST and action handlers redirect back to the page and leave a
 * TempData message for the next GET. OnGet then rebuilds every list from disk and adds any missing
 * rows.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq.Expressions;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using static System.Net.Mime.MediaTypeNames;
using X509Certificate = System.Security.Cryptography.X509Certificates.X509Certificate2;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// The role check covers every handler below, including the GET handlers that delete files, so
    /// none of them can be reached without the Administrator role.
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class GatewaySettingsModel : SettingsModel<GatewaySettingsModel, AllocationSetting>
    {
        /// <summary>
        /// Grid helper that the external-process handlers near the end of the class forward to. It
        /// is built once per page instance in the constructor.
        /// </summary>
        private AgGrid<GatewaySettingsModel, ExternalToolSetting> etGrid;

        /// <summary>
        /// Filled only by LoadLicense during OnGet, with the settings row that has the lowest Id.
        /// OnPostGeneral receives its edited copy as a handler parameter instead.
        /// </summary>
        public GatewaySetting Current { get; set; }
        /// <summary>
        /// Each bound upload is read by exactly one POST handler, and it is null in the other
        /// handlers.
        /// </summary>
        [BindProperty]
        public IFormFile AddressSpaceXmlFile { get; set; }
        [BindProperty]
        public IFormFile LicenseFile { get; set; }
        [BindProperty]
        public IFormFile ClientCertFile { get; set; }
        [BindProperty]
        public IFormFile CaCertFile { get; set; }
        [BindProperty]
        public IFormFile UserCertFile { get; set; }
        [BindProperty]
        public IFormFile ImportExProcsFile { get; set; }
        /// <summary>
        /// These lists start empty for every request and are filled only by the loaders that OnGet
        /// calls. Licenses holds at most one entry.
        /// </summary>
        public List<License> Licenses { get; set; } = new List<License>();
        public List<Certificate> ServerCerts { get; set; } = new List<Certificate>();
        public List<Certificate> ClientCerts { get; set; } = new List<Certificate>();
        public List<Certificate> CaCerts { get; set; } = new List<Certificate>();
        public List<Certificate> UserCerts { get; set; } = new List<Certificate>();
        private IHostEnvironment env;
        /// <summary>
        /// The client and user stores each have three folders (trusted, rejected and crl), while
        /// the CA store has only certs and crl. The "revoke" fields point at the crl folders.
        /// </summary>
        private string clientTrusted;
        private string clientRejected;
        private string clientRevoke;
        private string ownDir;
        private string userTrusted;
        private string userRejected;
        private string userRevoke;
        private string caTrusted;
        private string caRevoke;

        public GatewaySettingsModel(ILogger<GatewaySettingsModel> logger, ApplicationDbContext dbContext, IHostEnvironment env, IOptions<AppConfiguration> options)
            : base(logger, dbContext, options)
        {
            this.env = env;
            // All store paths hang off Configuration.PkiDirectory. Handlers compare database rows
            // against Path.GetFullPath of these fields, so the stored FilePath values must be the
            // same absolute directories.
            clientTrusted = Path.Combine(Configuration.PkiDirectory, "trusted");
            clientRejected = Path.Combine(Configuration.PkiDirectory, "rejected");
            clientRevoke = Path.Combine(Configuration.PkiDirectory, "crl");
            ownDir = Path.Combine(Configuration.PkiDirectory, "own");
            // For example, a PkiDirectory of "pki" gives pki/users/trusted here, next to
            // pki/trusted for client certificates.
            userTrusted = Path.Combine(Configuration.PkiDirectory, "users", "trusted");
            userRejected = Path.Combine(Configuration.PkiDirectory, "users", "rejected");
            userRevoke = Path.Combine(Configuration.PkiDirectory, "users", "crl");
            caTrusted = Path.Combine(Configuration.PkiDirectory, "issuer", "certs");
            caRevoke = Path.Combine(Configuration.PkiDirectory, "issuer", "crl");

            // The empty string is passed as the grid's last argument exactly as shown, and no
            // other value is supplied here.
            etGrid = new AgGrid<GatewaySettingsModel, ExternalToolSetting>(logger, dbContext, this, "");
        }
        /// <summary>
        /// The call order matters only for the first call, because LoadLicense also sets Current
        /// for the page. The certificate loaders create any missing store folders and may insert
        /// CertificateSetting rows as a side effect.
        /// </summary>
        public void OnGet()
        {
            LoadLicense();
            LoadServerCerts();
            LoadClientCerts();
            LoadUserCerts();
            LoadCaCerts();
        }

        /// <summary>
        /// Handles two kinds of request. One is an AJAX toggle that sends ?enabled=true|false and
        /// gets back JSON. The other is a full form post that replaces the settings row and
        /// redirects.
        /// </summary>
        public IActionResult OnPostGeneral(GatewaySetting current, bool? enabled = null)
        {
            // Both checks are needed, because the toggle branch runs only when the query key is
            // present and it also binds to a value. A form post without the key always falls
            // through to validation.
            if (Request.Query.ContainsKey("enabled") && enabled != null)
            {
                // The toggle always targets the row whose Identifier is 1, and First throws if
                // that row is missing. It saves only UseSystem and leaves the other columns
                // untouched.
                var gs = DbContext.GatewaySettings.First(s => s.Identifier == 1);
                gs.UseSystem = (bool)enabled;
                DbContext.SaveChanges();
                Logger.LogInformation("UseSystemを変更しました。UseSystem={0}", enabled);
                return new JsonResult(new { result = gs.UseSystem });
            }
            // The check is inclusive, so 1 and 65535 are accepted while 0 or 70000 redirect with a
            // message. Nothing is saved in that case.
            if (current.Port < 1 || current.Port > 65535)
            {
                var msg = "ポート番号は1-65535の間で設定してください。";
                Logger.LogInformation(msg);
                TempData["GeneralMessage"] = msg;
                return Redirect("/GatewaySettings/");
            }
            // Values under 100 are raised to 100 and the save still goes ahead. For example, a
            // posted 50 is stored as 100, and the message tells the user about the change.
            if (current.MaxLogCapacity < 100)
            {
                var msg = "ログの最大容量に100MB以下は指定できません。100MBに変更しました。";
                Logger.LogInformation(msg);
                TempData["GeneralMessage"] = msg;
                current.MaxLogCapacity = 100;
            }
            // The row is replaced rather than updated. The tracked row with the same Id is
            // removed, the posted object is added, and both changes go through one SaveChanges
            // call. First throws if no row has the posted Id.
            var s = DbContext.GatewaySettings.First(s => s.Id == current.Id);
            DbContext.Remove(s);
            DbContext.GatewaySettings.Add(current);
            DbContext.SaveChanges();

            return Redirect("/GatewaySettings/");
        }

        /// <summary>
        /// Imports one address-space XML upload. The file is written to disk first, and then the
        /// AddressSpaces row for that file name is inserted or updated.
        /// </summary>
        public IActionResult OnPostImportFile()
        {
            // SaveAddressSpace overwrites any file of the same name and sets the TempData message,
            // so a name that resolves outside the directory throws here before any database
            // change.
            string savedFileName = SaveAddressSpace();
            // Generate is taken from the creation time of the newly written copy on disk, not from
            // anything inside the upload.
            FileInfo fi = new FileInfo(savedFileName);
            // Rows are matched on the uploaded file name alone, so uploading the same name twice
            // updates the existing row, which keeps its position in the import order.
            var db = DbContext.AddressSpaces.FirstOrDefault(s => s.FileName == AddressSpaceXmlFile.FileName);
            if (db == null)
            {
                Logger.LogDebug("新規にアドレス空間XMLファイルを登録します。{0}", AddressSpaceXmlFile.FileName);
                DbContext.AddressSpaces.Add(new AddressSpace
                {
                    FileName = AddressSpaceXmlFile.FileName,
                    FilePath = savedFileName,
                    Register = DateTime.Now,
                    Generate = fi.CreationTime
                });
            }
            else
            {
                Logger.LogDebug("アドレス空間XMLファイルを上書します。{0}", AddressSpaceXmlFile.FileName);
                db.FileName = AddressSpaceXmlFile.FileName;
                db.FilePath = savedFileName;
                db.Register = DateTime.Now;
                db.Generate = fi.CreationTime;
            }

            DbContext.SaveChanges();

            return Redirect("/GatewaySettings/");
        }

        /// <summary>
        /// Replaces the license file at Configuration.LicensePath with the upload. Whether the
        /// license is valid is only checked on the next GET by LoadLicense.
        /// </summary>
        public IActionResult OnPostImportLicense()
        {
            // 現在のライセンスファイルを削除
            if (System.IO.File.Exists(Configuration.LicensePath))
            {
                System.IO.File.Delete(Configuration.LicensePath);
            }
            // OpenOrCreate does not truncate. Deleting the old file first is what stops a shorter
            // new license from keeping trailing bytes of the old one.
            using (var fs = new FileStream(Configuration.LicensePath, FileMode.OpenOrCreate))
            {
                LicenseFile.CopyTo(fs);
            }
            Logger.LogInformation("ライセンスファイルを更新しました。");

            return Redirect("/GatewaySettings/");
        }

        /// <summary>
        /// Adds an uploaded client certificate to the trusted client folder and records a
        /// CertificateSetting row for it. The user and CA import handlers below follow the same
        /// steps with their own folders and TempData keys.
        /// </summary>
        public IActionResult OnPostImportClientCert()
        {
            // CombineInDirectory throws ArgumentException when the upload name resolves outside
            // the trusted folder, which happens before anything is deleted or written.
            var distPath = CombineInDirectory(clientTrusted, ClientCertFile.FileName);
            var fullPath = Path.GetFullPath(distPath);
            if (System.IO.File.Exists(distPath))
            {
                System.IO.File.Delete(distPath);
            }
            // CreateNew would throw if the file still existed, so the delete just above is what
            // lets a certificate with the same name be replaced.
            using (var fs = new FileStream(distPath, FileMode.CreateNew))
            {
                ClientCertFile.CopyTo(fs);
            }

            // The row stores the absolute directory taken from fullPath. Later lookups compare it
            // with Path.GetFullPath of the store fields, so the two must match.
            CreateCertificateExtInfo(Path.GetDirectoryName(fullPath), ClientCertFile.FileName);
            Logger.LogInformation(ClientCertFile.FileName + "をTrustedに登録しました。");
            TempData["ClientCertificateMessage"] = "交換済証明書を登録しました。この証明書を使用する暗号化通信が使用できます。";

            return Redirect("/GatewaySettings/#ClientCertsTitle");
        }

        public IActionResult OnPostImportUserCert()
        {
            var distPath = CombineInDirectory(userTrusted, UserCertFile.FileName);
            var fullPath = Path.GetFullPath(distPath);
            if (System.IO.File.Exists(distPath))
            {
                System.IO.File.Delete(distPath);
            }
            using (var fs = new FileStream(distPath, FileMode.CreateNew))
            {
                UserCertFile.CopyTo(fs);
            }
            CreateCertificateExtInfo(Path.GetDirectoryName(fullPath), UserCertFile.FileName);
            Logger.LogInformation(UserCertFile.FileName + "をTrustedに登録しました。");
            TempData["UserCertificateMessage"] = "ユーザー証明書を登録しました。この証明書を使用する暗号化通信が使用できます。";

            return Redirect("/GatewaySettings/#UserCertsTitle");
        }

        public IActionResult OnPostImportCaCert()
        {
            var distPath = CombineInDirectory(caTrusted, CaCertFile.FileName);
            var fullPath = Path.GetFullPath(distPath);
            if (System.IO.File.Exists(distPath))
            {
                System.IO.File.Delete(distPath);
            }
            using (var fs = new FileStream(distPath, FileMode.CreateNew))
            {
                CaCertFile.CopyTo(fs);
            }
            CreateCertificateExtInfo(Path.GetDirectoryName(fullPath), CaCertFile.FileName);
            Logger.LogInformation(CaCertFile.FileName + "をTrustedに登録しました。");
            TempData["CaCertificateMessage"] = "認証局証明書を登録しました。この認証局を使用した証明書認証が使用できます。";

            return Redirect("/GatewaySettings/#CaCertsTitle");
        }

        /// <summary>
        /// Zips every *.log file from the settings log folder, found under the content root, and
        /// sends the archive as a download. OnGetDownloadGatewayLogs follows the same steps with
        /// its own folders.
        /// </summary>
        public IActionResult OnGetDownloadSettingLogs()
        {
            string zipName = "FieldGatewaySettingsLogs.zip";
            // The configured log directory is treated as relative to ContentRootPath. It is
            // created when missing, so an empty install reaches the "no logs" message instead of
            // throwing.
            var logPath = Path.Combine(env.ContentRootPath, Configuration.GatewaySettingsLogDirectory);
            // The staging folder is deleted and recreated on every call. The zip left from an
            // earlier download is therefore removed, and ZipArchiveMode.Create never finds an
            // existing file.
            var tmpDirPath = Path.Combine(env.ContentRootPath, "GatewaySettingsLogs");
            var zipFilePath = Path.Combine(tmpDirPath, zipName);

            // 一時フォルダの作成
            if (Directory.Exists(tmpDirPath))
            {
                Directory.Delete(tmpDirPath, true);
            }
            Directory.CreateDirectory(tmpDirPath);
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }

            // ログファイルのコピー
            var logFilePaths = Directory.GetFiles(logPath, "*.log");
            // When no .log files exist, the handler redirects with a TempData warning instead of
            // returning an empty archive.
            if (logFilePaths.Length == 0)
            {
                var msg = "ログをダウンロードできません。ダウンロードするログがありません。";
                TempData["DownloadLogFileMessage"] = msg;
                Logger.LogWarning(msg);
                return Redirect("/GatewaySettings/");
            }

            // The logs are copied before zipping, so the archive is built from these copies rather
            // than from the live files.
            foreach (string logFile in logFilePaths)
            {
                System.IO.File.Copy(logFile, Path.Combine(tmpDirPath, Path.GetFileName(logFile)), true);
            }
            // The list is read again from the staging folder, and the *.log pattern keeps the zip
            // file itself out of the archive.
            logFilePaths = Directory.GetFiles(tmpDirPath, "*.log");

            // The archive must be disposed before the file is returned, because the zip's central
            // directory is only written out when the using block ends.
            using (ZipArchive archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
            {
                foreach (string logFile in logFilePaths)
                {
                    var fileName = Path.GetFileName(logFile);
                    var entry = archive.CreateEntryFromFile(logFile, fileName);
                }
            }

            // The header sets the download name. PhysicalFileResult needs an absolute path, which
            // the ContentRootPath-based staging folder supplies.
            Response.Headers.Append("Content-Disposition", "attachment;filename=" + zipName);

            return new PhysicalFileResult(Path.Combine(tmpDirPath, zipName), "application/zip");
        }

        /// <summary>
        /// Backs up the server certificate and private key as .bak files, replacing any older
        /// backups. It then runs a batch script to create new ones and logs the script's output.
        /// </summary>
        public IActionResult OnPostRegenerateCertificate()
        {
            // 既存ファイルをリネーム
            var derPath = Path.Combine(ownDir, "cert_field_gateway.der");
            var pemPath = Path.Combine(ownDir, "private_key_field_gateway.pem");
            // Move is given true as its overwrite argument, so only the most recent pair of
            // backups is kept.
            if (System.IO.File.Exists(derPath))
            {
                System.IO.File.Move(derPath, derPath + ".bak", true);
            }
            if (System.IO.File.Exists(pemPath))
            {
                System.IO.File.Move(pemPath, pemPath + ".bak", true);
            }
            // スクリプト実行
            System.Net.IPAddress ipAddr = Dns.GetHostAddresses(Dns.GetHostName()).Where(ip => ip.AddressFamily == AddressFamily.InterNetwork).First();
            // The script gets the host name, the user's domain name and the host's first IPv4
            // address, and First throws if the host has none.
            var command = "cmd.exe";
            var arguments = "/c batches\\create_demo_store.bat -c " + Dns.GetHostName() + " " + Environment.UserDomainName + " " + ipAddr?.ToString();
            ProcessStartInfo psInfo = new ProcessStartInfo(command, arguments);
            // The working directory is the parent of the PKI directory, and the relative
            // batches\create_demo_store.bat path is resolved against it.
            psInfo.WorkingDirectory = Path.Combine(Configuration.PkiDirectory, "..\\");
            // Standard output is redirected so that it can be read and logged after the script
            // finishes.
            psInfo.RedirectStandardOutput = true;
            psInfo.Verb = "RunAs";

            Process ps = Process.Start(psInfo);
            // 出力を読み終えてから終了を待つ(パイプが一杯になるとスクリプトが止まるため)
            var msg = ps.StandardOutput.ReadToEnd();
            ps.WaitForExit();

            TempData["ServerCertificateMessage"] = "証明書を再生成しました。有効期限が変更されていることを確認してください。";

            ps.Close();

            // The success message is set no matter what the script printed or returned. Only the
            // log shows the script's actual output.
            Logger.LogInformation(msg);

            return Redirect("/GatewaySettings/");
        }

        /// <summary>
        /// Works like OnGetDownloadSettingLogs, except that Configuration.GatewayLogDirectory is
        /// used exactly as configured rather than combined with ContentRootPath.
        /// </summary>
        public IActionResult OnGetDownloadGatewayLogs()
        {
            string zipName = "FieldGatewayLogs.zip";
            var logPath = Configuration.GatewayLogDirectory;
            var tmpDirPath = Path.Combine(env.ContentRootPath, "Gatewaylogs");
            var zipFilePath = Path.Combine(tmpDirPath, zipName);

            // 一時フォルダの作成
            if (Directory.Exists(tmpDirPath))
            {
                Directory.Delete(tmpDirPath, true);
            }
            Directory.CreateDirectory(tmpDirPath);
            if (!Directory.Exists(logPath))
            {
                Directory.CreateDirectory(logPath);
            }

            // ログファイルのコピー
            var logFilePaths = Directory.GetFiles(logPath, "*.log");
            if (logFilePaths.Length == 0)
            {
                var msg = "ログをダウンロードできません。ダウンロードするログがありません。";
                TempData["DownloadLogFileMessage"] = msg;
                Logger.LogWarning(msg);
                return Redirect("/GatewaySettings/");
            }

            foreach (string logFile in logFilePaths)
            {
                System.IO.File.Copy(logFile, Path.Combine(tmpDirPath, Path.GetFileName(logFile)), true);
            }
            logFilePaths = Directory.GetFiles(tmpDirPath, "*.log");

            using (ZipArchive archive = ZipFile.Open(zipFilePath, ZipArchiveMode.Create))
            {
                foreach (string logFile in logFilePaths)
                {
                    var fileName = Path.GetFileName(logFile);
                    var entry = archive.CreateEntryFromFile(logFile, fileName);
                }
            }

            Response.Headers.Append("Content-Disposition", "attachment;filename=" + zipName);

            return new PhysicalFileResult(Path.Combine(tmpDirPath, zipName), "application/zip");
        }

        /// <summary>
        /// Sets the Description of one certificate's CertificateSetting row. The filename argument
        /// has the form "store$name", for example "client_certs$gw.der", which gives store
        /// client_certs and name gw.der.
        /// </summary>
        public IActionResult OnGetUpdateCertDescription(string filename, string comment)
        {
            // A value without "$" makes the [1] index throw IndexOutOfRangeException, and a name
            // that itself contains "$" is cut off at that character.
            var type = filename.Split("$")[0];
            var name = filename.Split("$")[1];
            var nameList = new List<string>();
            // Only client_certs, user_certs and ca_certs are accepted. Any other store key throws
            // NotImplementedException, and the listed folders must exist.
            switch (type)
            {
                case "client_certs":
                    nameList.AddRange(Directory.GetFiles(clientTrusted).ToList());
                    nameList.AddRange(Directory.GetFiles(clientRevoke).ToList());
                    nameList.AddRange(Directory.GetFiles(clientRejected).ToList());
                    break;
                case "user_certs":
                    nameList.AddRange(Directory.GetFiles(userTrusted).ToList());
                    nameList.AddRange(Directory.GetFiles(userRevoke).ToList());
                    nameList.AddRange(Directory.GetFiles(userRejected).ToList());
                    break;
                case "ca_certs":
                    nameList.AddRange(Directory.GetFiles(caTrusted).ToList());
                    nameList.AddRange(Directory.GetFiles(caRevoke).ToList());
                    break;
                default:
                    throw new NotImplementedException();
            }
            foreach (var filePath in nameList)
            {
                if (Path.GetFileName(filePath) != name)
                {
                    continue;
                }
                // AsEnumerable loads every CertificateSetting row and matches them in memory,
                // because Path.Combine and Path.GetFullPath run on the client side. A row matches
                // when its folder and file name combine to the file's full path.
                var ext = DbContext.CertificateSettings.AsEnumerable()
                    .FirstOrDefault(s => Path.Combine(s.FilePath, s.FileName) == Path.GetFullPath(filePath));
                if (ext != null)
                {
                    ext.Description = comment;
                    DbContext.SaveChanges();
                    break;
                }
            }
            // The result is empty whether or not a row was updated, so the caller gets no sign
            // that nothing matched.
            return new EmptyResult();
        }

        /// <summary>
        /// Returns every AddressSpaces row as JSON, with no ordering applied in the query.
        /// </summary>
        public JsonResult OnGetImportFile()
        {
            return new JsonResult(DbContext.AddressSpaces);
        }

        /// <summary>
        /// Removes several imports in one call. The names are separated by commas, so a file name
        /// containing a comma cannot be removed this way.
        /// </summary>
        public JsonResult OnGetRemoveImportFile(string filename)
        {
            // Each name is handled on its own. The file is deleted first, then the row, and a name
            // with no row is only logged. A name that resolves outside the address-space folder
            // throws partway through, leaving earlier names already removed.
            var fullnames = filename.Split(",");
            foreach (var fullname in fullnames)
            {
                // xmlファイルを削除
                RemoveAddressSpace(fullname);

                // インポート先のフォルダにあるファイルを削除
                var db = DbContext.AddressSpaces.FirstOrDefault(s => s.FileName == fullname);
                if (db != null)
                {
                    DbContext.AddressSpaces.Remove(db);
                    DbContext.SaveChanges();
                } else
                {
                    Logger.LogWarning("対象のアドレス空間のファイルがデータベースから発見できませんでした。ファイル名={0}", fullname);
                }
            }

            // Returns the remaining rows so that the client can redraw its list.
            return new JsonResult(DbContext.AddressSpaces);
        }
        /// <summary>
        /// Deletes every imported XML file along with its row. Remove only marks each entity as
        /// deleted, so the loop keeps running and a single SaveChanges commits all the removals.
        /// </summary>
        public JsonResult OnGetRemoveAllImportFile()
        {
            foreach (var fi in DbContext.AddressSpaces)
            {
                if (fi != null)
                {
                    RemoveAddressSpace(fi.FileName);
                    DbContext.AddressSpaces.Remove(fi);
                }
            }

            DbContext.SaveChanges();
            return new JsonResult(DbContext.AddressSpaces);
        }
        /// <summary>
        /// Returns one property of a certificate's CertificateSetting row as JSON, looked up by
        /// file name across all eight store folders.
        /// </summary>
        public IActionResult OnGetExtCertInfo(string fileName, string member)
        {
            // すべてのディレクトリから検索
            var s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(userTrusted));
            // The folders are searched in a fixed order: user trusted, rejected and crl, then
            // client trusted, crl and rejected, then CA certs and crl. If the same file name is
            // registered in several folders, the first one in that order wins.
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(userRejected));
            }
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(userRevoke));
            }
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(clientTrusted));
            }
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(clientRevoke));
            }
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(clientRejected));
            }
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(caTrusted));
            }
            if (s == null)
            {
                s = DbContext.CertificateSettings.FirstOrDefault(s => s.FileName == fileName && s.FilePath == Path.GetFullPath(caRevoke));
            }

            // A file that is on disk but was never registered gets a JSON null here, the same
            // result as an unknown member.
            if (s == null)
            {
                // settingに登録されていない証明書の場合はnullを返す
                return new JsonResult(null);
            }

            // The member name must exactly match a public property of the row, case included. For
            // example, "Description" returns the comment text, while "description" returns null.
            var p = s.GetType().GetProperties().FirstOrDefault(p => p.Name == member);
            if (p != null)
            {
                return new JsonResult(p.GetValue(s));
            }

            return new JsonResult(null);
        }
        /// <summary>
        /// Deletes every file in the existing user folders and then removes all rows whose FilePath
        /// is one of those folders. Folders that do not exist are skipped, not created.
        /// </summary>
        public IActionResult OnGetRemoveAllUserCertificates()
        {
            var fireNameList = new List<string>();
            if (Directory.Exists(userTrusted))
            {
                fireNameList.AddRange(Directory.GetFiles(userTrusted).ToList());
            }
            if (Directory.Exists(userRejected))
            {
                fireNameList.AddRange(Directory.GetFiles(userRejected).ToList());
            }
            if (Directory.Exists(userRevoke))
            {
                fireNameList.AddRange(Directory.GetFiles(userRevoke).ToList());
            }
            foreach (string fileName in fireNameList) {
                System.IO.File.Delete(fileName);
            }

            // The folder paths are made absolute so that they match the FilePath values written by
            // CreateCertificateExtInfo and ReadCertificate.
            DbContext.CertificateSettings.RemoveRange(DbContext.CertificateSettings.Where(e => e.FilePath == Path.GetFullPath(userTrusted)));
            DbContext.CertificateSettings.RemoveRange(DbContext.CertificateSettings.Where(e => e.FilePath == Path.GetFullPath(userRejected)));
            DbContext.CertificateSettings.RemoveRange(DbContext.CertificateSettings.Where(e => e.FilePath == Path.GetFullPath(userRevoke)));

            DbContext.SaveChanges();
            return Redirect("/GatewaySettings/");
        }
        /// <summary>
        /// Works like OnGetRemoveAllUserCertificates for the CA certs and crl folders.
        /// </summary>
        public IActionResult OnGetRemoveAllCaCertificates()
        {
            var fireNameList = new List<string>();
            if (Directory.Exists(caTrusted))
            {
                fireNameList.AddRange(Directory.GetFiles(caTrusted).ToList());
            }
            if (Directory.Exists(caRevoke))
            {
                fireNameList.AddRange(Directory.GetFiles(caRevoke).ToList());
            }
            foreach (string fileName in fireNameList)
            {
                System.IO.File.Delete(fileName);
            }

            DbContext.CertificateSettings.RemoveRange(DbContext.CertificateSettings.Where(e => e.FilePath == Path.GetFullPath(caTrusted)));
            DbContext.CertificateSettings.RemoveRange(DbContext.CertificateSettings.Where(e => e.FilePath == Path.GetFullPath(caRevoke)));

            DbContext.SaveChanges();
            return Redirect("/GatewaySettings/");
        }
        /// <summary>
        /// Moves one address-space entry to a new position in the import order and returns the rows
        /// in their new state as JSON.
        /// </summary>
        public JsonResult OnGetUpdateAddressSpace(int overIndex, string filename)
        {
            UpdateImportFile(overIndex, filename);
            return new JsonResult(DbContext.AddressSpaces);
        }

        /// <summary>
        /// Moves a client certificate from trusted to rejected and then points its row at the
        /// rejected folder. The file moves first, so if File.Move throws (missing source or
        /// existing target), the row is left unchanged.
        /// </summary>
        public IActionResult OnGetMoveRejectedClientCert(string name)
        {
            var nameTrusted = CombineInDirectory(clientTrusted, name);
            var nameRejected = CombineInDirectory(clientRejected, name);
            System.IO.File.Move(nameTrusted, nameRejected);
            ModifyCertificateExtInfo(Path.GetFullPath(clientTrusted), Path.GetFullPath(clientRejected), name);
            TempData["ClientCertificateMessage"] = name + "を失効しました。この証明書を使用する暗号化通信は使用できません。";

            return Redirect("/GatewaySettings/#ClientCertsTitle");
        }

        /// <summary>
        /// Always inserts a new row without checking for one that already exists, and saves it
        /// right away.
        /// </summary>
        private void CreateCertificateExtInfo(string filePath, string fileName)
        {
            DbContext.CertificateSettings.Add(new CertificateSetting()
            {
                FilePath = filePath,
                FileName = fileName
            });
            DbContext.SaveChanges();
        }

        /// <summary>
        /// Changes only the folder of a row that is looked up by its old folder and file name. If
        /// no row matches, nothing happens and no error is raised.
        /// </summary>
        private void ModifyCertificateExtInfo(string sourceDirectory, string targetDirectory, string fileName)
        {
            var c = DbContext.CertificateSettings.FirstOrDefault(s => s.FilePath == sourceDirectory && s.FileName == fileName);
            if (c != null)
            {
                c.FilePath = targetDirectory;
                c.FileName = fileName;
                DbContext.SaveChanges();
            }
        }

        /// <summary>
        /// Joins a folder and a user-supplied name, and throws ArgumentException if the result
        /// would lie outside that folder. Every handler that takes a file name from the request or
        /// an upload calls it first.
        /// </summary>
        private static string CombineInDirectory(string directory, string name)
        {
            var combined = Path.Combine(directory, name);
            // An empty folder is treated as the current directory, so the check still has an
            // absolute base to compare against.
            var baseDir = Path.GetFullPath(string.IsNullOrEmpty(directory) ? "." : directory);
            // The trailing separator stops sibling folders from passing the check. For example, a
            // base of /pki/trusted must not accept /pki/trustedX/a.der.
            var prefix = Path.EndsInDirectorySeparator(baseDir) ? baseDir : baseDir + Path.DirectorySeparatorChar;
            // Comparing full paths catches ".." segments and rooted names. With the folder
            // /pki/trusted, the name "../own/key.pem" resolves to /pki/own/key.pem and throws. The
            // comparison ignores case.
            if (!Path.GetFullPath(combined).StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("ファイル名が不正です。", nameof(name));
            }
            return combined;
        }

        /// <summary>
        /// Deletes the row that matches the folder and file name, if there is one. A missing row is
        /// not an error.
        /// </summary>
        private void RemoveCertificateExtInfo(string filePath, string fileName)
        {
            var c = DbContext.CertificateSettings.FirstOrDefault(s => s.FilePath == filePath && s.FileName == fileName);
            if (c != null)
            {
                DbContext.CertificateSettings.Remove(c);
                DbContext.SaveChanges();
            }
        }

        /// <summary>
        /// The reverse of OnGetMoveRejectedClientCert: the file goes from rejected back to trusted,
        /// and then the row's folder is updated.
        /// </summary>
        public IActionResult OnGetMoveTrustedClientCert(string name)
        {
            var nameRejected = CombineInDirectory(clientRejected, name);
            var nameTrusted = CombineInDirectory(clientTrusted, name);
            System.IO.File.Move(nameRejected, nameTrusted);
            ModifyCertificateExtInfo(Path.GetFullPath(clientRejected), Path.GetFullPath(clientTrusted), name);
            TempData["ClientCertificateMessage"] = name + "を信頼しました。この証明書を使用する暗号化通信が使用できます。";

            return Redirect("/GatewaySettings/#ClientCertsTitle");
        }

        /// <summary>
        /// Deletes the file and then its row. The user and CA remove handlers below repeat this
        /// pattern for their own folders and TempData keys.
        /// </summary>
        public IActionResult OnGetRemoveTrustedClientCert(string name)
        {
            var fileNameTrusted = CombineInDirectory(clientTrusted, name);
            // File.Delete does not throw when the file is missing, so stale list entries are still
            // cleared from the database.
            System.IO.File.Delete(fileNameTrusted);
            RemoveCertificateExtInfo(Path.GetFullPath(clientTrusted), name);
            TempData["ClientCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#ClientCertsTitle");
        }

        public IActionResult OnGetRemoveRejectedClientCert(string name)
        {
            var fileNameRejected = CombineInDirectory(clientRejected, name);
            System.IO.File.Delete(fileNameRejected);
            RemoveCertificateExtInfo(Path.GetFullPath(clientRejected), name);
            TempData["ClientCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#ClientCertsTitle");
        }

        /// <summary>
        /// Unlike the other remove handlers, this one checks that the file exists before deleting
        /// it. The row is removed either way.
        /// </summary>
        public IActionResult OnGetRemoveRevokedClientCert(string name)
        {
            var fileNameRevoked = CombineInDirectory(clientRevoke, name);
            if (System.IO.File.Exists(fileNameRevoked))
            {
                System.IO.File.Delete(fileNameRevoked);
            }
            RemoveCertificateExtInfo(Path.GetFullPath(clientRevoke), name);
            TempData["ClientCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#ClientCertsTitle");
        }

        /// <summary>
        /// Moves a user certificate from trusted to rejected, on the same terms as the client
        /// version above.
        /// </summary>
        public IActionResult OnGetMoveRejectedUserCert(string name)
        {
            var nameTrusted = CombineInDirectory(userTrusted, name);
            var nameRejected = CombineInDirectory(userRejected, name);
            System.IO.File.Move(nameTrusted, nameRejected);
            ModifyCertificateExtInfo(Path.GetFullPath(userTrusted), Path.GetFullPath(userRejected), name);
            TempData["UserCertificateMessage"] = name + "を失効しました。この証明書を使用する暗号化通信は使用できません。";

            return Redirect("/GatewaySettings/#UserCertsTitle");
        }

        public IActionResult OnGetMoveTrustedUserCert(string name)
        {
            var nameRejected = CombineInDirectory(userRejected, name);
            var nameTrusted = CombineInDirectory(userTrusted, name);
            System.IO.File.Move(nameRejected, nameTrusted);
            ModifyCertificateExtInfo(Path.GetFullPath(userRejected), Path.GetFullPath(userTrusted), name);
            TempData["UserCertificateMessage"] = name + "を信頼しました。この証明書を使用する暗号化通信が使用できます。";

            return Redirect("/GatewaySettings/#UserCertsTitle");
        }

        public IActionResult OnGetRemoveTrustedUserCert(string name)
        {
            var fileNameTrusted = CombineInDirectory(userTrusted, name);
            System.IO.File.Delete(fileNameTrusted);
            RemoveCertificateExtInfo(Path.GetFullPath(userTrusted), name);
            TempData["UserCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#UserCertsTitle");
        }

        public IActionResult OnGetRemoveRejectedUserCert(string name)
        {
            var fileNameRejected = CombineInDirectory(userRejected, name);
            System.IO.File.Delete(fileNameRejected);
            RemoveCertificateExtInfo(Path.GetFullPath(userRejected), name);
            TempData["UserCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#UserCertsTitle");
        }

        /// <summary>
        /// For CA certificates, the crl folder plays the part of the rejected folder, so a revoked
        /// CA certificate is moved from certs into crl.
        /// </summary>
        public IActionResult OnGetMoveRevokeCaCert(string name)
        {
            var nameTrusted = CombineInDirectory(caTrusted, name);
            var nameRevoke = CombineInDirectory(caRevoke, name);
            System.IO.File.Move(nameTrusted, nameRevoke);
            ModifyCertificateExtInfo(Path.GetFullPath(caTrusted), Path.GetFullPath(caRevoke), name);
            TempData["CaCertificateMessage"] = name + "を失効しました。この証明書を使用する暗号化通信は使用できません。";

            return Redirect("/GatewaySettings/#CaCertsTitle");
        }

        /// <summary>
        /// Moves a CA certificate from crl back to certs and updates its row to match.
        /// </summary>
        public IActionResult OnGetMoveTrustedCaCert(string name)
        {
            var nameRevoke = CombineInDirectory(caRevoke, name);
            var nameTrusted = CombineInDirectory(caTrusted, name);
            System.IO.File.Move(nameRevoke, nameTrusted);
            ModifyCertificateExtInfo(Path.GetFullPath(caRevoke), Path.GetFullPath(caTrusted), name);
            TempData["CaCertificateMessage"] = name + "を信頼しました。この証明書を使用する暗号化通信が使用できます。";

            return Redirect("/GatewaySettings/#CaCertsTitle");
        }

        /// <summary>
        /// Deletes a CA certificate from the certs folder and removes its row.
        /// </summary>
        public IActionResult OnGetRemoveTrustedCaCert(string name)
        {
            var fileNameTrusted = CombineInDirectory(caTrusted, name);
            System.IO.File.Delete(fileNameTrusted);
            RemoveCertificateExtInfo(Path.GetFullPath(caTrusted), name);
            TempData["CaCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#CaCertsTitle");
        }

        public IActionResult OnGetRemoveRevokeCaCert(string name)
        {
            var fileNameRevoked = CombineInDirectory(caRevoke, name);
            System.IO.File.Delete(fileNameRevoked);
            RemoveCertificateExtInfo(Path.GetFullPath(caRevoke), name);
            TempData["CaCertificateMessage"] = name + "を削除しました。";

            return Redirect("/GatewaySettings/#CaCertsTitle");
        }

        // ExternalProcess

        public IActionResult OnGetDataExternalProcesses()
        {
            // The external-process handlers here only forward their arguments to etGrid and return
            // whatever it returns.
            return etGrid.OnGetData();
        }
        public IActionResult OnGetCreateExternalProcesses()
        {
            return etGrid.OnGetCreate();
        }
        public IActionResult OnGetDeleteExternalProcesses(int id)
        {
            return etGrid.OnGetDelete(id);
        }
        public IActionResult OnGetUpdateExternalProcesses(int id, string field, string newValue)
        {
            return etGrid.OnGetUpdate(id, field, newValue);
        }

        public IActionResult OnGetDeleteAllExternalProcesses()
        {
            return etGrid.OnGetDeleteAll();
        }
        /// <summary>
        /// After the CSV import the page always redirects, and whatever result the grid produced is
        /// discarded.
        /// </summary>
        public IActionResult OnPostImportExternalProcessesCsv()
        {
            etGrid.OnPostImportCsv(ImportExProcsFile);

            return Redirect("/GatewaySettings/");
        }

        /// <summary>
        /// Deletes the XML file only if it exists, and sets the message only in that case. During a
        /// multi-file removal, each deletion overwrites TempData, so only the last message is kept.
        /// </summary>
        private void RemoveAddressSpace(string filename)
        {
            var xmlPath = CombineInDirectory(Configuration.AddressSpaceDirectory, filename);
            if (System.IO.File.Exists(xmlPath))
            {
                System.IO.File.Delete(xmlPath);
                // This message replaces any earlier AddressSpaceFileMessage in the same request.
                TempData["AddressSpaceFileMessage"] = filename + "を削除しました。";
            }
        }

        /// <summary>
        /// Writes the bound XML upload into Configuration.AddressSpaceDirectory, overwriting a file
        /// of the same name. It returns the joined path, not a full path, and that path is stored
        /// as FilePath.
        /// </summary>
        private string SaveAddressSpace()
        {
            var distPath = CombineInDirectory(Configuration.AddressSpaceDirectory, AddressSpaceXmlFile.FileName);

            // 同一名のインポートファイルが存在した場合は上書き
            bool duplication = System.IO.File.Exists(distPath);
            if (duplication)
            {
                System.IO.File.Delete(distPath);
            }

            // The file is deleted first, before this OpenOrCreate stream writes it, so no old
            // bytes remain after a shorter upload.
            using (var fs = new FileStream(distPath, FileMode.OpenOrCreate))
            {
                AddressSpaceXmlFile.CopyTo(fs);
            }

            if (duplication)
            {
                TempData["AddressSpaceFileMessage"] = "同一名のアドレス空間XMLファイル(" + AddressSpaceXmlFile.FileName + ")がありました。上書き登録しました。";
            }
            else
            {
                TempData["AddressSpaceFileMessage"] = AddressSpaceXmlFile.FileName + "を登録しました。";
            }

            // The null-forgiving operator has no effect at run time, since distPath is always
            // assigned above.
            return distPath!;
        }

        /// <summary>
        /// Sets the import order by rebuilding the whole table: every row is removed and then
        /// inserted again in the new sequence, all within one SaveChanges call.
        /// </summary>
        private void UpdateImportFile(int overIndex, string filename)
        {
            // The list is read before RemoveRange, so the in-memory list still holds every entry
            // after the rows are marked for deletion.
            var current = DbContext.AddressSpaces.ToList();
            DbContext.AddressSpaces.RemoveRange(current);

            // First throws InvalidOperationException when no entry has that file name. Nothing has
            // been saved at that point, so the table stays as it was.
            var s = current.First(s => s.FileName == filename);
            current.Remove(s);
            // For example, with entries [a, b, c], moving c to overIndex 0 gives [c, a, b]. An
            // overIndex greater than the count throws before anything is saved.
            current.Insert(overIndex, s);

            // New objects are built without the original keys, so they are inserted as new rows
            // and are not confused with the tracked entities that were marked for deletion.
            var news = current.Select(s => new AddressSpace()
            {
                FileName = s.FileName,
                FilePath = s.FilePath,
                Register = s.Register,
                Generate = s.Generate
            });

            DbContext.AddressSpaces.AddRange(news);
            DbContext.SaveChanges();
            TempData["AddressSpaceFileMessage"] = "アドレス空間XMLファイルのインポート順序を入れ替えました。";
        }

        /// <summary>
        /// Loads the general settings and the license for the GET view. Licenses stays empty when
        /// the file is missing or fails to load, and TempData then carries the reason.
        /// </summary>
        private void LoadLicense()
        {
            // First throws if the settings table is empty, so at least one GatewaySetting row must
            // exist before the page can be shown.
            Current = DbContext.GatewaySettings.OrderBy(g => g.Id).First();

            var lisence = new License();
            if (!System.IO.File.Exists(Configuration.LicensePath))
            {
                var msg = "ライセンスが未登録です。";
                TempData["UpdateLicenseMessage"] = msg;
                Logger.LogInformation(msg);
            }
            else
            {
                // Load reports success as a boolean, and only a successful load adds the license
                // to the list the page shows.
                var isSuccess = lisence.Load(Configuration.LicensePath);
                if (isSuccess)
                {
                    // 成功の場合のみ
                    Licenses.Add(lisence);
                }
                else
                {
                    TempData["UpdateLicenseMessage"] = "ライセンスファイルが読み込めません。正しいライセンスではない可能性があります。ライセンスファイルを更新してください。";
                }
            }
        }

        /// <summary>
        /// The server certificate has a fixed file name in the own folder and an empty status. If
        /// the file is missing, ReadCertificate catches and logs the error, and ServerCerts stays
        /// empty.
        /// </summary>
        private void LoadServerCerts()
        {
            var derPath = Path.Combine(ownDir, "cert_field_gateway.der");
            var ckdCert = ReadCertificate(new string[] { derPath }, string.Empty);
            ServerCerts.AddRange(ckdCert);
        }

        /// <summary>
        /// Client certificates are listed in the order trusted, rejected, revoked, and this order
        /// is also their display order.
        /// </summary>
        private void LoadClientCerts()
        {
            LoadCerts(clientTrusted, clientRejected, clientRevoke, ClientCerts);
        }

        private void LoadUserCerts()
        {
            LoadCerts(userTrusted, userRejected, userRevoke, UserCerts);
        }

        /// <summary>
        /// The CA store has no rejected folder, so the three-argument overload marks its second
        /// folder as Revoked.
        /// </summary>
        private void LoadCaCerts()
        {
            LoadCerts(caTrusted, caRevoke, CaCerts);
        }

        /// <summary>
        /// Creates each folder before listing it, so Directory.GetFiles never fails on a new
        /// install. Trusted files are added first, then the revoked ones.
        /// </summary>
        private void LoadCerts(string trusted, string revoke, List<Certificate> certs)
        {
            if (!Directory.Exists(trusted))
            {
                Directory.CreateDirectory(trusted);
            }
            var trustedFiles = Directory.GetFiles(trusted);
            var trustedCerts = ReadCertificate(trustedFiles, "Trusted");
            certs.AddRange(trustedCerts);

            if (!Directory.Exists(revoke))
            {
                Directory.CreateDirectory(revoke);
            }
            var rejectedFiles = Directory.GetFiles(revoke);
            var rejectedCerts = ReadCertificate(rejectedFiles, "Revoked");
            certs.AddRange(rejectedCerts);
        }

        /// <summary>
        /// Creates any of the three folders that are missing, then appends the trusted, rejected
        /// and revoked certificates to certs in that order, each tagged with its status.
        /// </summary>
        private void LoadCerts(string trusted, string rejected, string revoked, List<Certificate> certs)
        {
            if (!Directory.Exists(trusted))
            {
                Directory.CreateDirectory(trusted);
            }
            if (!Directory.Exists(rejected))
            {
                Directory.CreateDirectory(rejected);
            }
            if (!Directory.Exists(revoked))
            {
                Directory.CreateDirectory(revoked);
            }

            var trustedFiles = Directory.GetFiles(trusted);
            var trustedCerts = ReadCertificate(trustedFiles, "Trusted");
            certs.AddRange(trustedCerts);

            var rejectedFiles = Directory.GetFiles(rejected);
            var rejectedCerts = ReadCertificate(rejectedFiles, "Rejected");
            certs.AddRange(rejectedCerts);

            var revokedFiles = Directory.GetFiles(revoked);
            var revokedCerts = ReadCertificate(revokedFiles, "Revoked");
            certs.AddRange(revokedCerts);
        }

        /// <summary>
        /// Reads each file as an X509 certificate and builds a display entry from it. Any file
        /// without a CertificateSetting row gets one, so files placed on disk outside this page are
        /// registered on the next GET.
        /// </summary>
        private List<Certificate> ReadCertificate(string[] files, string status)
        {
            var certs = new List<Certificate>();

            foreach (var file in files)
            {
                byte[]? bin = null;
                try
                {
                    // The whole file is read into memory, and the certificate is then built from
                    // those bytes instead of from the path.
                    using (FileStream reader = new FileStream(file, FileMode.Open, FileAccess.Read))
                    {
                        bin = new byte[reader.Length];
                        reader.Read(bin, 0, bin.Length);
                    }

                    // X509Certificate here is the alias for X509Certificate2 declared at the top.
                    // A file that is not a certificate throws here and is skipped.
                    var cert = new X509Certificate(bin);
                    var cert2 = new Certificate
                    {
                        FileName = Path.GetFileName(file),
                        Issuer = cert.Issuer,
                        Register = cert.NotBefore,
                        Expiry = cert.NotAfter,
                        Status = status
                    };

                    // ファイル収納先の情報を関連テーブルに登録
                    var e = DbContext.CertificateSettings.FirstOrDefault(s =>
                        s.FileName == Path.GetFileName(file)
                        && s.FilePath == Path.GetDirectoryName(Path.GetFullPath(file)));
                    // A new row is saved right away and has no description. An existing row only
                    // passes its Description through to the display entry.
                    if (e == null)
                    {
                        DbContext.CertificateSettings.Add(new CertificateSetting()
                        {
                            FilePath = Path.GetDirectoryName(Path.GetFullPath(file)),
                            FileName = Path.GetFileName(file)
                        });
                        DbContext.SaveChanges();
                    }
                    else
                    {
                        cert2.Description = e.Description;
                    }
                    certs.Add(cert2);
                }
                catch (Exception ex)
                {
                    // Any failure is logged with the exception message and the loop moves on, so
                    // one bad file never hides the others in the list.
                    Logger.LogError("証明書の読込に失敗しました。詳細:" + ex.Message);
                }
            }

            return certs;
        }
    }
}
