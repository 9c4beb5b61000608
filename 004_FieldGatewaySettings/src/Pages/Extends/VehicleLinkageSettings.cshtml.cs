/*
 * Backs an administrator-only settings page for vehicle linkage, keeping database rows in step
 * with the Display-attributed properties of Applicaion and managing files under
 * Configuration.ExVehicleLinkageDirectory. OnGet first renames old Property values, then adds a
 * row for each displayed property that has no row yet, then looks for the uploaded tracking file
 * for the view. JSON handlers serve the settings grid, check typed updates and CSV imports against
 * each row's stored Type, and list, remove or reorder NodeId-Stage mapping files. Form posts store
 * mapping and tracking files on disk, and a download handler zips the *.log files found there.
 */
using FieldGatewaySettings.Data;
using FieldGatewaySettings.Data.Extends.VehicleLinkage;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.IO.Compression;
using System.Reflection;

namespace FieldGatewaySettings.Pages.Extends
{
    /// <summary>
    /// Every handler here, including the JSON and download handlers, requires the Administrator
    /// role.
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class VehicleLinkageSettingsModel : SettingsModel<VehicleLinkageSettingsModel, VehicleLinkageSetting>
    {
        /// <summary>
        /// Bound from the multipart post and read by OnPostNodeIdStageFile and SaveNodeIdStageFile.
        /// </summary>
        [BindProperty]
        public IFormFile NodeIdStageFile { get; set; }
        [BindProperty]
        public IFormFile TrackingFile { get; set; }

        /// <summary>
        /// Filled by LoadTrackingFile during OnGet with at most one entry, for the view to show.
        /// </summary>
        public List<CsvMappingFile> TrackingFiles { get; set; } = new();

        /// <summary>
        /// Only OnGetDownloadLogs uses this, for ContentRootPath, where the zip is staged.
        /// </summary>
        private IHostEnvironment env;

        public VehicleLinkageSettingsModel
            (
                ILogger<VehicleLinkageSettingsModel> logger,
                ApplicationDbContext dbContext,
                IOptions<AppConfiguration> options,
                IHostEnvironment env
            )
            : base(logger, dbContext, options)
        {
            // ディレクトリがなかったら作ります。
            if (!Directory.Exists(Configuration.ExVehicleLinkageDirectory))
            {
                // Created up front so that DirectoryInfo.GetFiles and the file writes in the
                // handlers do not fail on a missing directory.
                Directory.CreateDirectory(Configuration.ExVehicleLinkageDirectory);
            }
            this.env = env;
        }


        /// <summary>
        /// Seeds missing rows from the default values of a new Applicaion, so the grid always has a
        /// row for every displayed property.
        /// </summary>
        public void OnGet()
        {
            // 設定値を初期化
            Applicaion application = new Applicaion();
            // プロパティ名でソート
            var props = application.GetType().GetProperties().OrderBy(p => p.Name);
            // 設定値のIdentifier採番のための次の番号
            int i = Settings.Count() > 0 ? DbContext.VehicleLinkageSettings.Max(s => s.Identifier) + 1 : 1;

            // Runs and saves before seeding, so renamed rows are already in place when the missing
            // rows are counted.
            PrivateMigrations();

            // DBに不足しているプロパティを追加する
            foreach (PropertyInfo prop in props)
            {
                // Properties without a DisplayAttribute never get a row.
                var attr = prop.GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault() as DisplayAttribute;
                if (attr != null)
                {
                    // Enumerating the DbSet queries the database, so rows added earlier in this
                    // loop but not yet saved are not counted; two properties with the same display
                    // Name would each get a row.
                    IEnumerable<VehicleLinkageSetting> settings = DbContext.VehicleLinkageSettings.AsEnumerable();

                    // Rows are matched by display Name, not by property name, so changing a
                    // Display Name leads to a new row while the old one stays.
                    int c = settings.Count(s => s.Name == attr.Name);
                    if (c == 0)
                    {
                        // DBにないので新規レコードを作ります。
                        VehicleLinkageSetting newSetting = new VehicleLinkageSetting();
                        // Takes the current number, then advances it for the next new row.
                        newSetting.Identifier = i++;
                        newSetting.Name = attr.Name;
                        newSetting.Property = prop.Name;
                        newSetting.Type = prop.PropertyType.ToString();
                        // Stores the property's default value as text; a null default becomes an
                        // empty string.
                        newSetting.Value = prop.GetValue(application) != null ? prop.GetValue(application).ToString() : string.Empty;

                        // The first matching substring decides the category, case-insensitively,
                        // e.g. a name containing both "Mqtt" and "Ftp" becomes "MQTT" because MQTT
                        // is checked first.
                        var hasMQTT = prop.Name.ToUpper().Contains("MQTT") ? "MQTT" :
                            prop.Name.ToUpper().Contains("INSPECT") ? "Inspect" :
                            prop.Name.ToUpper().Contains("QUTE") ? "QUTE" :
                            prop.Name.ToUpper().Contains("FTP") ? "FTP" :
                            prop.Name.ToUpper().Contains("SURVEY") ? "監視ログ" :
                            "General";
                        newSetting.Category = hasMQTT;

                        // パスのシーケンスを置換
                        if (newSetting.Value.Contains("|InstallDirectory|"))
                        {
                            // 絶対的パスに置き換える
                            newSetting.Value = newSetting.Value.Replace("|InstallDirectory|", Path.GetFullPath(Configuration.ExVehicleLinkageDirectory));
                        }

                        // Only marked as added here; the single SaveChanges after the loop writes
                        // every new row.
                        DbContext.VehicleLinkageSettings.Add(newSetting);
                    }
                }
            }

            // 整合性保存
            DbContext.SaveChanges();

            // Must run on every GET, since TrackingFiles is not kept between requests.
            LoadTrackingFile();
        }

        /// <summary>
        /// 過去のプロパティ名を現行のプロパティ名に書き換える
        /// </summary>
        private void PrivateMigrations()
        {
            // Entities from this enumeration are tracked, so changing Property marks them modified
            // for the SaveChanges at the end; each rename affects only the first matching row.
            IEnumerable<VehicleLinkageSetting> settings = DbContext.VehicleLinkageSettings.AsEnumerable();

            // VehicleNodeVinならVehicleIdentificationNumber
            var s = settings.FirstOrDefault(n => n.Property == "VehicleNodeVin");
            if (s != null)
                s.Property = "VehicleIdentificationNumber";

            // VehicleVehicleTypeならVehicleType
            s = settings.FirstOrDefault(n => n.Property == "VehicleNodeVehicleType");
            if (s != null)
                s.Property = "VehicleType";

            // VehicleNodeColorならColor
            s = settings.FirstOrDefault(n => n.Property == "VehicleNodeColor");
            if (s != null)
                s.Property = "Color";

            // VehicleNodeControlKeyならControlKey
            s = settings.FirstOrDefault(n => n.Property == "VehicleNodeControlKey");
            if (s != null)
                s.Property = "ControlKey";

            // VehicleNode2ToneMaskingNumberならTwoToneMaskingNumber
            s = settings.FirstOrDefault(n => n.Property == "VehicleNode2ToneMaskingNumber");
            if (s != null)
                s.Property = "TwoToneMaskingNumber";

            // SurveyFile
            s = settings.FirstOrDefault(n => n.Property == "SurveyFile");
            // Aligns an existing SurveyFile row with the category OnGet gives to new names
            // containing SURVEY.
            if (s != null)
                s.Category = "監視ログ";

            // 整合性保存
            DbContext.SaveChanges();
        }

        /// <summary>
        /// JSON形式でNodeId-Stage対応表データを取り出す
        /// </summary>
        /// <returns></returns>
        public JsonResult OnGetNodeIdStageFile()
        {
            // No ordering is applied, so the list comes back in the order the database returns;
            // UpdateNodeIdStageFile rewrites the rows to set that order.
            var result = new JsonResult(
                    DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings
            );
            return result;
        }

        /// <summary>
        /// NodeId-Stage対応表を削除する
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public JsonResult OnGetRemoveNodeIdStageFile(string filename)
        {
            // With no name given, nothing is removed and the current list is returned.
            if (string.IsNullOrEmpty(filename))
            {
                return new JsonResult(
                        DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings
                );
            }

            // Accepts a comma-separated list, e.g. "a.csv,b.csv" removes both.
            var array = filename.Split(',');

            foreach (var item in array)
            {
                // The file is removed from disk before the row is looked up, so it can disappear
                // even when no row exists for it.
                RemoveNodeIdStageFile(item);
                var setting = DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings
                    .FirstOrDefault(s => s.FileName == item);
                if (setting != null)
                {
                    DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings.Remove(setting);
                    // DBを更新してデータベースを更新する
                    DbContext.SaveChanges();
                }
                else
                {
                    // Logged when no row matches; the loop goes on with the next name.
                    Logger.LogWarning("対象のアドレス空間のファイルがデータベースから発見できませんでした。ファイル名={0}", item);
                }
            }


            var result = new JsonResult(
                    DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings
            );
            return result;
        }

        /// <summary>
        /// NodeId-Stage対応表をアップロードする
        /// </summary>
        /// <returns></returns>
        public IActionResult OnPostNodeIdStageFile()
        {

            // The files other than the uploaded name are counted, so a 33rd file is refused and a
            // file that overwrites one of 32 is still taken.
            if (DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings.Count(s => s.FileName != NodeIdStageFile.FileName) >= 32)
            {
                // TempData outlives the redirect; SaveNodeIdStageFile, RemoveNodeIdStageFile and
                // UpdateNodeIdStageFile use the same key, so a later message replaces an earlier
                // one.
                TempData["NodeIdStageFileMessge"] = "NodeId-Stage対応表の最大登録数は32です。";
                Logger.LogInformation("NodeId-Stage対応表の最大登録数は32です。", Array.Empty<object>());
                // Redirects back to the page so that a refresh does not repost the upload.
                return Redirect("/Extends/VehicleLinkageSettings");
            }

            // 同一名のファイルがあったら上書きします。
            var path = SaveNodeIdStageFile();

            // ファイル情報から作成日時を取得します。
            FileInfo info = new FileInfo(path);

            // 該当するNodeIdStage対応表情報を検索する
            var setting = DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings
                    .FirstOrDefault(s => s.FileName == NodeIdStageFile.FileName);

            // Looks rows up by the uploaded name as given, while the disk path uses only
            // Path.GetFileName of it.
            if (setting == null) // 無かったら
            {
                // 新規データを登録する
                Logger.LogDebug("新規にNodeId-Stage対応表を登録します。{0}", NodeIdStageFile.FileName);
                // Register records the upload time, Generate the file-system creation time of the
                // saved file.
                DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings.Add(
                        new CsvMappingFile()
                        {
                            FileName = NodeIdStageFile.FileName,
                            FilePath = path,
                            Register = DateTime.Now,
                            Generate = info.CreationTime
                        });
            }
            else // 存在していたら
            {
                // 上書き更新をする
                Logger.LogDebug("NodeId-Stage対応表を上書します。{0}", NodeIdStageFile.FileName);
                setting.FileName = NodeIdStageFile.FileName;
                setting.FilePath = path;
                setting.Register = DateTime.Now;
                setting.Generate = info.CreationTime;
            }

            // DBを更新してデータベースを更新する
            DbContext.SaveChanges();

            // The result message was already put into TempData by SaveNodeIdStageFile.
            return Redirect("/Extends/VehicleLinkageSettings");
        }

        /// <summary>
        /// NodeId-Stage対応表を更新する
        /// </summary>
        /// <param name="overIndex"></param>
        /// <param name="filename"></param>
        /// <returns></returns>
        public JsonResult OnGetUpdateNodeIdStageFile(int overIndex, string filename)
        {
            // Reorders, then returns the rewritten list so the client can redraw it.
            UpdateNodeIdStageFile(overIndex, filename);
            var result = new JsonResult(
                    DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings
            );

            return result;
        }

        /// <summary>
        /// トラッキングPLC対応表を更新する
        /// </summary>
        /// <returns></returns>
        public IActionResult OnPostImportTrackingFile()
        {
            // まず古いものがあったら消しとく
            var directoryInfo = new DirectoryInfo(Configuration.ExVehicleLinkageDirectory);
            // Only one tracking file is expected, found by the "TrackingFile_" prefix; it is
            // deleted before the new one is written.
            var info = directoryInfo
                .GetFiles()
                .FirstOrDefault(i => i.Name.Contains("TrackingFile_"));

            // 古いファイルを消す
            if (info != null)
                System.IO.File.Delete(Path.Combine(Configuration.ExVehicleLinkageDirectory, info.Name));

            // 新しいファイル名
            var newFileName = @"TrackingFile_" + Path.GetFileName(this.TrackingFile.FileName);
            // Path.GetFileName drops any client-side directories, and the prefix lets
            // LoadTrackingFile find the file again.
            var fullPath = Path.Combine(Configuration.ExVehicleLinkageDirectory, newFileName);

            // 指定ディレクトリにね
            if (System.IO.File.Exists(fullPath))
                System.IO.File.Delete(fullPath);

            // OpenOrCreate does not truncate, so the deletion just above is what keeps a shorter
            // upload from leaving trailing bytes of older content.
            using (FileStream stream = new FileStream(fullPath, FileMode.OpenOrCreate))
            {
                TrackingFile.CopyTo(stream);
            }

            var message = $"トラッキングPLC設定ファイルを更新しました。";
            // Shown after the redirect below, through TempData.
            TempData["UpdateTrackingFileMessage"] = message;
            Logger.LogInformation(message);

            return Redirect("/Extends/VehicleLinkageSettings");
        }


        /// <summary>
        /// 値をJSON形式で取得する
        /// </summary>
        /// <returns></returns>
        public override JsonResult OnGetData()
        {
            // 設定情報
            List<VehicleLinkageSetting> settings =
                DbContext.VehicleLinkageSettings
                .AsEnumerable()
                .OrderBy(s => s.Identifier)
                .ToList();

            /* 非表示のプロパティを除外する */
            var application = new Applicaion();
            // Reflection over Applicaion decides which rows are hidden; only the returned list is
            // filtered, and the database keeps every row.
            var properties = application.GetType().GetProperties();

            foreach (var property in properties)
            {
                // Properties whose Display GroupName is "Hidden" are left out of the grid.
                if (property.GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault() is DisplayAttribute display
                    && display.GroupName == "Hidden")
                {
                    // First throws InvalidOperationException when no row has this Property, e.g.
                    // before OnGet has seeded the table.
                    var remove = settings
                        .First(r => r.Property == property.Name);
                    settings.Remove(remove);
                }
            }

            // JSONに変換
            var result = new JsonResult(settings);
            return result;
        }


        /// <summary>
        /// Writes newValue only if it converts to the row's stored Type, then returns the whole
        /// grid either way.
        /// </summary>
        public override JsonResult OnGetUpdate(int id, string field, string newValue)
        {
            // 更新前の値を取得
            var setting = DbContext.VehicleLinkageSettings
                .First(s => s.Id == id);

            // The converted value is used only to test that conversion works; the text itself is
            // what base.OnGetUpdate stores.
            object o = default;
            try
            {
                // 安全のため変換できる型なのか、変換してから書き込みする
                o = TypeDescriptor.GetConverter(System.Type.GetType(setting.Type)).ConvertFromString(newValue);
            }
            catch
            {
                // コンソール
                base.AddDangerMessage($"設定できない値が指定されました。無視します。識別子={setting.Identifier}");

                // Returns the unchanged data so the grid shows the stored value again.
                return OnGetData();
            }

            base.OnGetUpdate(id, field, newValue);

            return OnGetData();
        }

        /// <summary>
        /// CSVから手動で設定する
        /// </summary>
        /// <returns></returns>
        public override IActionResult OnPostImportCsv()
        {
            // Turns false on any failed row, but rows that passed are still saved; it only decides
            // whether the success message is shown.
            bool isSuccess = true;
            using (Stream s = ImportCsvFile.OpenReadStream())
            using (StreamReader reader = new StreamReader(s))
            {
                // ヘッダ行を無視
                var headerLine = reader.ReadLine();
                // An empty file ends the import with no message and no changes.
                if (headerLine == null)
                    return Redirect("/Extends/VehicleLinkageSettings");

                // ヘッダーに設定する文字列を知る
                List<string> separated = headerLine.Replace("\"", "").Split(",").ToList();

                // データ行を順番に処理する
                int line = 1;
                for (; ; )
                {
                    /* 区切り文字を読み取る */
                    string rowLine = reader.ReadLine();
                    if (rowLine == null)
                    {
                        break;
                    }
                    // Quotes are stripped and the row is split on commas; columns 0, 1, 3, 4 and 5
                    // hold Identifier, Name, Property, Value and Description, and column 2 is not
                    // read.
                    string[] row = rowLine.Replace("\"", string.Empty).Split(',');

                    // A short row stops the whole import, but rows accepted before it are still
                    // saved below.
                    if (row.Length < 6)
                    {
                        AddDangerMessage("インポートに失敗しました。ファイルに必要な列数が定義記述されていません。フォーマットを確認してください。");
                        isSuccess = false;
                        break;
                    }

                    VehicleLinkageSetting setting = null;
                    line++;


                    // A lookup that throws, e.g. on a non-numeric identifier, skips the row.
                    try
                    {
                        // 識別子と名前とプロパティ名が一致するものを取り出す
                        setting = DbContext.VehicleLinkageSettings
                             .FirstOrDefault(s =>
                                 s.Identifier == int.Parse(row[0])
                                 && s.Name == row[1].ToString()
                                 && s.Property == row[3].ToString()
                                 );
                    }
                    catch
                    {
                        AddDangerMessage($"インポートに失敗しました。識別子・名前、変数名を確認してください。行数：{line}");
                        isSuccess = false;
                        continue;
                    }

                    // 無い場合は設定を捨てる
                    if (setting == null)
                    {
                        // Identifier, Name and Property must all match one row; otherwise the row
                        // is skipped and the loop goes on.
                        AddDangerMessage($"インポートに失敗しました。識別子・名前、変数名を確認してください。行数：{line}");
                        isSuccess = false;
                    }
                    else // 更新する
                    {
                        // Same conversion check as OnGetUpdate, so only values that convert to the
                        // stored Type are written.
                        try
                        {
                            // 確認すべき型
                            // 他の型をインポートしないようにします。
                            var confirmType = System.Type.GetType(setting.Type);
                            // 型変換できるかどうか確認する
                            var newValue = TypeDescriptor
                                   .GetConverter(confirmType)
                                   .ConvertFromString(row[4]);
                        }
                        catch
                        {
                            AddDangerMessage($"インポートに失敗しました。設定値に使用できない値が記述されています。行数：{line}");
                            isSuccess = false;
                            continue;
                        }

                        // 設定値は無条件でそのまま文字列を代入できますから、保存してくだされ
                        setting.Value = row[4].ToString();
                        setting.Description = row[5].ToString();
                    }
                }

                // DBに保存
                DbContext.SaveChanges();
            }

            // Success is reported only when every row passed.
            if (isSuccess)
                AddInfoMessage("インポートに成功しました。");

            return Redirect("/Extends/VehicleLinkageSettings");
        }

        /// <summary>
        /// ログファイルをダウンロードします。
        /// </summary>
        /// <returns></returns>
        public IActionResult OnGetDownloadLogs()
        {
            // zip名称
            string zipFileName = "VehicleLinkageLog.zip";
            // ログのフォルダが存在するかどうか確認する
            string logDicrectory = Path.Combine(Configuration.ExVehicleLinkageDirectory, "log");

            // ダウンロードを作る場所
            string newFileDirectory = Path.Combine(env.ContentRootPath, "VehicleLinkageLogs");
            // zipファイルの場所
            string zipFileFullPath = Path.Combine(newFileDirectory, zipFileName);

            // 一緒にダウンロードディレクトリとダウンロードファイルを消す
            if (Directory.Exists(newFileDirectory))
                Directory.Delete(newFileDirectory, true);

            // The staging directory is wiped and recreated each call, since ZipArchiveMode.Create
            // cannot open an existing zip file.
            Directory.CreateDirectory(newFileDirectory);

            // logファイルがなかったら作ります。
            if (!Directory.Exists(logDicrectory))
            {
                // Created when missing, so GetFiles below does not throw and an empty folder leads
                // to the message instead.
                Directory.CreateDirectory(logDicrectory);
            }

            // Only *.log files directly in the log folder are taken; subfolders are not searched.
            var logs = Directory.GetFiles(logDicrectory, "*.log");
            if (logs.Length == 0)
            {
                string message = "ログをダウンロードできません。ダウンロードするログがありません。";
                TempData["DownloadLogFileMessage"] = message;
                Logger.LogWarning(message);
                return Redirect("/Extends/VehicleLinkageSettings");
            }

            // ダウンロードセットアップディレクトリにコピーする
            foreach (var log in logs)
            {
                // The logs are copied into the staging directory, and the zip is built from these
                // copies.
                System.IO.File.Copy(log, Path.Combine(newFileDirectory, Path.GetFileName(log)), true);
            }

            // コピーしたログファイルを取得する
            logs = Directory.GetFiles(newFileDirectory, "*.log");

            // ログファイルを圧縮する
            using (var zip = ZipFile.Open(zipFileFullPath, ZipArchiveMode.Create))
            {
                foreach (var file in logs)
                {
                    // ファイル名だけ抜き出す
                    var fileName = Path.GetFileName(file);
                    // Entries use bare file names, so the archive has no folders.
                    var entry = zip.CreateEntryFromFile(file, fileName);
                }
            }

            // ファイル名をヘッダに添付しておく
            Response.Headers.Append("Content-Disposition", $"attachment;filename=" + zipFileName);

            // そしてダウンロードせよ。
            return new PhysicalFileResult(Path.Combine(newFileDirectory, zipFileName), "application/zip");
        }


        /// <summary>
        /// Writes the upload into the linkage directory under its bare file name, replacing a file
        /// of the same name, sets the result message and returns the full path.
        /// </summary>
        private string SaveNodeIdStageFile()
        {
            // 保存用のパスを作成する
            var path = Path.Combine(Configuration.ExVehicleLinkageDirectory, Path.GetFileName(NodeIdStageFile.FileName));

            // 既に保存用のパスに同一名のファイルがあるか知りたい
            var existed = System.IO.File.Exists(path);

            // あったら上書きなので削除
            if (existed)
                System.IO.File.Delete(path);

            // 保存
            using (FileStream stream = new FileStream(path, FileMode.OpenOrCreate))
            {
                // The file was deleted above when it existed, so OpenOrCreate always starts from
                // an empty file.
                NodeIdStageFile.CopyTo(stream);
            }

            // 保存結果に応じてメッセージを切り替える
            if (existed)
                TempData["NodeIdStageFileMessge"] = @"同一名のNodeIdStage対応ファイル(" + NodeIdStageFile.FileName + ")がありました。上書き登録しました。";
            else
                TempData["NodeIdStageFileMessge"] = NodeIdStageFile.FileName + "を登録しました。";

            // The caller stores this path in FilePath and reads the creation time from it.
            return path;
        }

        /// <summary>
        /// NodeId-Stage対応表を削除する
        /// </summary>
        /// <param name="filename"></param>
        private void RemoveNodeIdStageFile(string filename)
        {
            // The name comes from the request, so the combined path is checked before anything is
            // deleted.
            var path = Path.Combine(Configuration.ExVehicleLinkageDirectory, filename);

            // A name such as "..\x.csv" or an absolute path resolves outside the directory and is
            // only logged.
            if (!IsInsideDirectory(Configuration.ExVehicleLinkageDirectory, path))
            {
                Logger.LogWarning("対象ディレクトリ外のファイルは削除できません。ファイル名={0}", filename);
                return;
            }

            // A file that does not exist is skipped without a message.
            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
                TempData["NodeIdStageFileMessge"] = filename + "を削除しました。";
            }
        }

        /// <summary>
        /// Takes the path relative to the full base path, e.g. base C:\data: C:\data\a.csv gives
        /// "a.csv" and true, C:\other\a.csv gives "..\other\a.csv" and false, the base itself gives
        /// "." and false, and another drive gives a rooted path and false.
        /// </summary>
        private static bool IsInsideDirectory(string baseDirectory, string path)
        {
            var fullBase = Path.GetFullPath(baseDirectory);
            var relative = Path.GetRelativePath(fullBase, Path.GetFullPath(path));
            return relative != "."
                && relative != ".."
                && !relative.StartsWith(".." + Path.DirectorySeparatorChar)
                && !relative.StartsWith(".." + Path.AltDirectorySeparatorChar)
                && !Path.IsPathRooted(relative);
        }

        /// <summary>
        /// Sets the order by deleting every row and adding copies in the new order, e.g. [a,b,c]
        /// with filename c and overIndex 0 becomes [c,a,b].
        /// </summary>
        private void UpdateNodeIdStageFile(int overIndex, string filename)
        {
            // いったん削除して
            List<CsvMappingFile> settings = DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings.ToList();

            // Only marks the rows as deleted; if First or Insert below throws, SaveChanges is
            // never reached and nothing changes.
            DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings.RemoveRange(settings);

            // 指定されたファイルを指定位置に移動する
            CsvMappingFile file = settings.First(s => s.FileName == filename);
            settings.Remove(file);
            // After the removal, overIndex must lie from 0 to Count, or Insert throws
            // ArgumentOutOfRangeException.
            settings.Insert(overIndex, file);

            // New objects are needed because the loaded ones are tracked as deleted; only these
            // four fields are copied, and any other column takes the value given to a new row.
            IEnumerable<CsvMappingFile> newSettings = settings.Select(s =>
                new CsvMappingFile
                {
                    FileName = s.FileName,
                    FilePath = s.FilePath,
                    Register = s.Register,
                    Generate = s.Generate,
                });

            // Rows are written in list order, which is the order this method sets.
            DbContext.VehicleLinkageSettings_NodeIdStageFilesSettings.AddRange(newSettings);
            // DBを更新
            DbContext.SaveChanges();

            TempData["NodeIdStageFileMessge"] = "NodeId-Stage対応表のインポート順序を入れ替えました。";
        }

        /// <summary>
        /// Finds the single prefixed tracking file, if any, and adds one entry for the view; it
        /// does not touch the database.
        /// </summary>
        private void LoadTrackingFile()
        {
            // ディレクトリ内のトラッキングPLC対応表は一つだけなので
            // 検索して見つからなかったらファイルがアップロードされていないです。
            var directoryInfo = new DirectoryInfo(Configuration.ExVehicleLinkageDirectory);

            // ファイルの検索
            FileInfo info = directoryInfo
                .GetFiles()
                .FirstOrDefault(i => i.Name.Contains("TrackingFile_"));

            // そんなものは無い。
            if (info == null)
            {
                // No upload yet leaves TrackingFiles empty.
                Logger.LogDebug("トラッキングPLC対応表ファイルがアップロードされていません。", Array.Empty<object>());
                return;
            }

            // ドロップゾーンに表示するためのファイル情報
            var fileName = info.Name.Replace(@"TrackingFile_", string.Empty);
            var fullPath = Path.Combine(Configuration.ExVehicleLinkageDirectory, info.Name);
            FileInfo fileInfo = new FileInfo(fullPath);
            // Register holds the time of this page load, not the upload time; Generate holds the
            // file's last write time.
            CsvMappingFile csvMappingFile = new CsvMappingFile()
            {
                FileName = fileName,
                FilePath = fullPath,
                Register = DateTime.Now,
                Generate = fileInfo.LastWriteTime,
            };

            // Viewで描画する
            TrackingFiles.Add(csvMappingFile);
        }
    }
}
