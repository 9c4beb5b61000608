/*
 * Provides an administrator-only page that manages FTP server settings and user accounts, keeping
 * database rows in step with PowerShell scripts run through ScriptRunner. The constructor loads
 * the settings row with Id 1 and checks its root directory. It sets a flag that DisplayMessages
 * later turns into an alert, because the constructor cannot show messages itself. The create,
 * update and delete handlers each run a script first and touch the database only when the script
 * succeeds, and they return the settings table as JSON. Row 1 is protected from deletion.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using FieldGatewaySettings.Data;
using FieldGatewaySettings.Scripts;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// ASP.NET Core authorization lets only users in the Administrator role reach any handler of
    /// this page model.
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class FtpServerSettingsModel : SettingsModel<FtpServerSettingsModel, FtpServerSetting>
    {
        /// <summary>
        /// Snapshot of the settings row with Id 1, read once in the constructor. It is the only row
        /// that OnGet and OnGetMyServer return.
        /// </summary>
        private readonly FtpServerSetting myServer;
        private readonly IWebHostEnvironment env;

        /// <summary>
        /// Records a drive or directory failure found in the constructor so that DisplayMessages
        /// can report it later in the request.
        /// </summary>
        private bool isDriveUnavailable = false;

        // DataSource
        public IList<FtpServerSetting> MyServer { get; set; }

        public FtpServerSettingsModel(ILogger<FtpServerSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options, IWebHostEnvironment env) : base(logger, dbContext, options)
        {
            // This sits outside the try block, so a missing Id 1 row makes First throw
            // InvalidOperationException and the page cannot be built.
            this.myServer = dbContext.ServerSettings.First(s => s.Id == 1);
            this.env = env;

            try
            {
                // GetPathRoot turns a path such as "D:\ftp" into "D:\". A null or unusable path
                // makes GetPathRoot or DriveInfo throw, and the catch below handles it.
                var driveRoot = System.IO.Path.GetPathRoot(myServer.LocalDirectory);
                var info = new System.IO.DriveInfo(driveRoot);

                // ルートディレクトリが利用不可の場合
                if (!info.IsReady)
                {
                    isDriveUnavailable = true; // エラーフラグONだけしておく
                    logger.LogWarning("FTPサーバーのルートディレクトリのドライブが利用不可です: " + myServer.LocalDirectory);

                    // 警報バーは HTML レンダリング後にしか表示できないため、ここでは何もしない
                    return;
                }

                // ルートディレクトリが無い場合
                if (!System.IO.Directory.Exists(myServer.LocalDirectory))
                {
                    // ディレクトリだけ生成
                    System.IO.Directory.CreateDirectory(myServer.LocalDirectory);

                    // 警報バーは HTML レンダリング後にしか表示できないため、ここでは何もしない
                    logger.LogInformation("FTPサーバーのルートディレクトリを新規生成しました。");
                }
            }
            catch (Exception e)
            {
                // エラーが起きたらフラグだけつけておく
                isDriveUnavailable = true;
                logger.LogWarning("FTPサーバーのルートディレクトリの初期化に失敗しました: " + e.Message);
            }
        }

        /// <summary>
        /// Model Bind済みのGETリクエストが来た時
        /// </summary>
        public IActionResult OnGet()
        {
            // The single settings row is wrapped in a list so the page's data source has the same
            // collection shape as the JSON handlers.
            MyServer = new List<FtpServerSetting>();
            MyServer.Add(myServer);
            return Page();
        }

        /// <summary>
        /// CRUD用GETリクエスト(myServer)
        /// </summary>
        public IActionResult OnGetMyServer()
        {
            MyServer = new List<FtpServerSetting>();
            MyServer.Add(myServer);
            return new JsonResult(MyServer);
        }

        /// <summary>
        /// 1件ユーザー情報を削除するGETリクエスト
        /// </summary>
        public override JsonResult OnGetDelete(int id)
        {
            var returnJson = string.Empty;

            // ユーザーまで削除できないように
            if (id == 1)
            {
                AddWarningMessage("FTPサーバーの基本ユーザー情報情報です。削除できません。");
                // Returns the whole ServerSettings table, so the caller receives an unchanged list
                // in place of the deleted row.
                return new JsonResult(DbContext.ServerSettings);
            }

            var ftpUser = DbContext.ServerSettings.FirstOrDefault(s => s.Id == id);
            if (ftpUser == null)
            {
                AddWarningMessage("ユーザー情報が存在しません。");
                return new JsonResult(DbContext.ServerSettings);
            }

            // The user name is the script's only argument. The database row is removed only after
            // this script call has been handled.
            var delRes = RunScript("RemoveFtpUser.ps1", ftpUser.User, out string stdout);
            if (delRes)
            {
                AddInfoMessage($"FTPサーバーのユーザーを削除しました。ユーザー名={ftpUser.User}");
            }
            else
            {
                AddDangerMessage($"FTPサーバーのユーザーが削除できませんでした。ユーザー名={ftpUser.User}, 詳細：{stdout}");
                // アカウントが残っている間は設定も残す(ユーザー名の無い設定にはアカウントが無いので消す)
                if (!string.IsNullOrEmpty(ftpUser.User))
                {
                    // When the script fails and the row has a user name, the row is kept. A row
                    // with an empty name falls through and is deleted.
                    return new JsonResult(DbContext.ServerSettings);
                }
            }

            return base.OnGetDelete(id);
        }

        /// <summary>
        /// ユーザー情報が一括で削除されるGETリクエスト
        /// </summary>
        public override JsonResult OnGetDeleteAll()
        {
            // 管理ユーザー(id=1)以外のユーザーを削除するように
            var nonAdmin = DbContext.ServerSettings.Where(s => s.Id != 1).Select(s => (int)s.Id).AsEnumerable();
            // Row 1 is filtered out of the id list, so a bulk delete always leaves the base
            // settings row in place.
            return base.OnGetDeleteRange(nonAdmin);
        }

        public override JsonResult OnGetCreate()
        {
            // The row with the highest Id is then treated as the one just created and is given its
            // account name and password.
            base.OnGetCreate();

            // ユーザー名でユーザー作成
            var ftpUser = DbContext.ServerSettings.OrderBy(s => s.Id).Last();
            // The name comes from the Id, for example Id 7 gives "USER7".
            ftpUser.User = "USER" + ftpUser.Id.ToString();
            // Twelve random bytes encode to a 16-character Base64 password. Twelve is a multiple
            // of three, so there is no padding.
            ftpUser.Password = Convert.ToBase64String(System.Security.Cryptography.RandomNumberGenerator.GetBytes(12));
            // Name and password are passed as one space-separated argument string.
            var userCreationRes = RunScript("AddFtpUser.ps1", ftpUser.User + " " + ftpUser.Password, out string stdout);
            if (userCreationRes)
            {
                AddInfoMessage("FTPサーバーのユーザーを新規追加しました。");
                // The name and password are saved only when the script succeeds.
                DbContext.SaveChanges();
            }
            else
            {
                AddDangerMessage($"FTPサーバーのユーザーの新規追加に失敗しました。詳細：{stdout}");
            }

            return new JsonResult(DbContext.ServerSettings);
        }

        /// <summary>
        /// Field names are matched exactly. When a special handler returns false, the current data
        /// is returned and the base update is skipped. On success, control falls through so the
        /// base update also stores the new value.
        /// </summary>
        public override JsonResult OnGetUpdate(int id, string field, string? newValue)
        {
            // ルートディレクトリは別途独自の処理を追加
            if (field == "localDirectory")
            {
                if (!ChangeRootDirectory(id, newValue))
                {
                    return OnGetData();
                }
            }
            else if (field == "user")
            {
                if (!ChangeUser(id, newValue))
                {
                    return OnGetData();
                }
            }
            else if (field == "password")
            {
                if (!ChangePassword(id, newValue))
                {
                    return OnGetData();
                }
            }

            return base.OnGetUpdate(id, field, newValue);
        }

        protected override bool DisplayMessages()
        {
            // The checks run against the first row of ServerSettings.
            var ftpSetting = DbContext.ServerSettings.First();

            // ページ表示時、各設定値にエラーが無いかチェックする
            if (isDriveUnavailable)
            {
                AddDangerMessage("FTPサーバーのルートディレクトリのドライブが利用不可です。設定を見直してください。フォルダパス: " + ftpSetting.LocalDirectory);
            }

            // ルートディレクトリのパスにスラッシュが混じっている場合
            if (ftpSetting.LocalDirectory.Contains("/"))
            {
                // A forward slash anywhere in the stored path produces this alert.
                AddDangerMessage("ルートディレクトリのパスに\"/\"を含む場合、FTPサーバーが正しく動作しません。設定を見直してください。");
            }

            // 警報表示
            return base.DisplayMessages();
        }

        /// <summary>
        /// ルートディレクトリを変更する
        /// </summary>
        private bool ChangeRootDirectory(int id, string? newPath)
        {
            var retVal = true;
            var stdout = string.Empty;

            try
            {
                // ドライブチェック
                var driveRoot = System.IO.Path.GetPathRoot(newPath);
                // DriveInfo needs the drive root, not the full path. IsReady is false, for
                // example, for a drive letter with no media.
                var info = new System.IO.DriveInfo(driveRoot);
                if (!info.IsReady)
                {
                    AddDangerMessage("指定されたドライブが利用不可です: " + driveRoot);
                    Logger.LogWarning("ドライブが利用不可: " + newPath);
                    return false;
                }

                // パスチェック
                if (!System.IO.Directory.Exists(newPath))
                {
                    // ディレクトリだけ生成
                    System.IO.Directory.CreateDirectory(newPath);
                    AddInfoMessage($"FTPサーバーのルートディレクトリを新規生成しました。フォルダパス：{newPath}");
                }
                
                // すでにドライブが存在する場合
                var success = RunScript("ChangeRootDirectory.ps1", newPath, out stdout);
                if (success)
                {
                    // FTPサーバーの設定を変更
                    var ftpSetting = DbContext.ServerSettings.First(s => s.Id == id);
                    ftpSetting.LocalDirectory = newPath;
                    // The new path is stored only after the script succeeds, so the database and
                    // server stay aligned on failure.
                    DbContext.SaveChanges();

                    AddInfoMessage($"FTPサーバーのルートディレクトリを変更しました。フォルダパス：{newPath}");
                }
                else
                {
                    // エラーを警報画面に表示
                    AddDangerMessage($"FTPサーバーのルートディレクトリを変更できませんでした。詳細：{stdout}");
                    retVal = false;
                }
            }
            catch (Exception e)
            {
                AddDangerMessage("FTPサーバーのルートディレクトリを生成できませんでした。入力パスを確認してください。フォルダパス：" + newPath);
                // Exceptions are logged only at Debug level, while the user sees only the generic
                // alert with the path.
                Logger.LogDebug("Message={0}, StackTrace={1}", e.Message, e.StackTrace);
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// ユーザー名を変更する
        /// </summary>
        private bool ChangeUser(int id, string? userName)
        {
            // ユーザー名が無ければエラー
            if (string.IsNullOrEmpty(userName))
            {
                // An empty or null name is rejected before any script runs.
                AddDangerMessage("ユーザー名を空にすることはできません。");
                return false;
            }

            // すでにそのユーザー名が存在する場合はエラー
            var userNames = RunScript("GetAllLocalUsers.ps1", null, out string stdout);
            if (!userNames)
            {
                AddDangerMessage($"FTPサーバーのユーザー名取得に失敗しました。詳細：{stdout}");
                return false;
            }
            // The script output is split into one name per line, and each line must equal userName
            // exactly to count as taken.
            var users = stdout.Split(Environment.NewLine);
            if (users.Count(l => l == userName) > 0)
            {
                AddDangerMessage("ユーザー名 [" + userName + "] は既にアプリケーションもしくはOSで使用されているため、使用できません。");
                return false;
            }

            var ftpUser = DbContext.ServerSettings.FirstOrDefault(s => s.Id == id);
            if (ftpUser == null)
            {
                AddWarningMessage("ユーザー情報が存在しません。");
                return false;
            }

            // ユーザーの削除
            var delUser = RunScript("RemoveFtpUser.ps1", ftpUser.User, out stdout);
            if (!delUser)
            {
                AddDangerMessage($"FTPサーバーのユーザー一時削除に失敗しました。詳細：{stdout}");
                return false;
            }

            // ユーザーの再作成
            var crUser = RunScript("AddFtpUser.ps1", userName + " " + ftpUser.Password, out stdout);
            if (!crUser)
            {
                // 元のユーザーを作り直す
                RunScript("AddFtpUser.ps1", ftpUser.User + " " + ftpUser.Password, out _);
                AddDangerMessage($"FTPサーバーのユーザー再作成に失敗しました。詳細：{stdout}");
                return false;
            }

            AddInfoMessage($"FTPサーバーのユーザー名を変更しました。{ftpUser.User} => {userName}");
            return true;
        }

        /// <summary>
        /// ユーザーパスワードの変更
        /// </summary>
        private bool ChangePassword(int id, string? newPassword)
        {
            // A password change follows the same remove-and-recreate sequence as a rename, keeping
            // the current user name.
            var ftpUser = DbContext.ServerSettings.FirstOrDefault(s => s.Id == id);
            if (ftpUser == null)
            {
                AddWarningMessage("ユーザー情報が存在しません。");
                return false;
            }

            // ユーザーの削除
            var delUser = RunScript("RemoveFtpUser.ps1", ftpUser.User, out string stdout);
            if (!delUser)
            {
                AddDangerMessage($"FTPサーバーのユーザー一時削除に失敗しました。詳細：{stdout}");
                return false;
            }

            // ユーザーの再作成
            var crUser = RunScript("AddFtpUser.ps1", ftpUser.User + " " + newPassword, out stdout);
            if (!crUser)
            {
                // 元のパスワードでユーザーを作り直す
                RunScript("AddFtpUser.ps1", ftpUser.User + " " + ftpUser.Password, out _);
                AddDangerMessage($"FTPサーバーのユーザー再作成に失敗しました。詳細：{stdout}");
                return false;
            }

            AddInfoMessage($"FTPサーバーのユーザーパスワードを変更しました。{ftpUser.Password} => {newPassword}");
            return true;
        }

        private bool RunScript(string scriptName, string? args, out string stdout)
        {
            // A new ScriptRunner is created for each call, rooted at the application's content
            // root path. Its success flag and output are passed back unchanged.
            var runner = new ScriptRunner(env.ContentRootPath);
            return runner.Run(scriptName, args, out stdout);
        }
    }
}
