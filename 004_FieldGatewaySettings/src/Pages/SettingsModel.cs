/*
 * Base for the settings grid pages. It holds the logger, database context, app configuration and
 * the DbSet of the page's setting type. It forwards the grid handlers (load, create, update,
 * delete and CSV import) to an AgGrid helper built in the constructor. After a load, update or
 * delete, the virtual DisplayMessages runs so a derived page can validate its rows. The
 * Add*Message methods send each message both to the grid helper and to the logger.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;

namespace FieldGatewaySettings.Pages
{
    // 設定ページを管理するクラス
    public abstract class SettingsModel<TModel, TSetting> : PageModel
    where TModel : PageModel
    where TSetting : Setting
    {
        // ログ出力用
        protected readonly Microsoft.Extensions.Logging.ILogger<TModel> Logger;

        // DBとのやり取りを担当するクラス
        protected readonly ApplicationDbContext DbContext;

        // アプリケーション設定
        protected readonly AppConfiguration Configuration;

        // sqlite参照用に保持
        protected readonly DbSet<TSetting> Settings;

        // ag-gridの挙動管理
        private AgGrid<TModel, TSetting> agGrid;

        // エラーメッセージ取得用
        protected virtual string MessageKeyPrefix => string.Empty;

        /// <summary>
        /// Bound from the posted form on POST handlers. It is null when no file was sent and is
        /// passed as is to the grid helper's import.
        /// </summary>
        [BindProperty]
        public IFormFile? ImportCsvFile { get; set; } // CSVファイル

        /// <summary>
        /// The grid helper is built after the fields are set and reads MessageKeyPrefix. Because
        /// that virtual member is called during construction, an override runs before the derived
        /// constructor body and must not depend on fields the derived class sets there.
        /// </summary>
        public SettingsModel(
            Microsoft.Extensions.Logging.ILogger<TModel> logger,
            ApplicationDbContext dbContext,
            Microsoft.Extensions.Options.IOptions<AppConfiguration> options)
        {
            // 引数を各プロパティに格納
            Logger = logger;
            DbContext = dbContext;
            Configuration = options.Value;
            // DbSet for TSetting, resolved once per page instance from the shared context.
            Settings = dbContext.Set<TSetting>();

            // ag-gridの定義
            agGrid = new AgGrid<TModel, TSetting>(logger, dbContext, this, MessageKeyPrefix);
        }

        /// <summary>
        /// メッセージ表示
        /// メッセージを表示する場合は各ページで処理を記述する。
        /// </summary>
        protected virtual bool DisplayMessages() { return false; }

        /// <summary>
        /// ページを開いたときのデータ取得
        /// </summary>
        public virtual JsonResult OnGetData()
        {
            // メッセージ表示
            DisplayMessages();

            // On page load, validation messages are produced before the grid data is fetched.
            return agGrid.OnGetData();
        }

        /// <summary>
        /// 行追加ボタンが押された時の処理
        /// </summary>
        public virtual JsonResult OnGetCreate()
        {
            // Creating a row runs no validation; messages appear on the next load, edit or delete.
            return agGrid.OnGetCreate();
        }

        /// <summary>
        /// セル編集時の処理
        /// </summary>
        public virtual JsonResult OnGetUpdate(int id, string field, string newValue)
        {
            // Validation runs after the grid call returns, so it reads the rows after the edit.
            var result = agGrid.OnGetUpdate(id, field, newValue);

            // メッセージ表示
            DisplayMessages();

            return result;
        }

        /// <summary>
        /// 行削除ボタンが押された時の処理
        /// </summary>
        public virtual JsonResult OnGetDelete(int id)
        {
            var result = agGrid.OnGetDelete(id);

            // メッセージ表示
            DisplayMessages();

            return result;
        }

        /// <summary>
        /// 範囲選択の行削除ボタンが押された時の処理
        /// </summary>
        public virtual JsonResult OnGetDeleteRange(IEnumerable<int> range)
        {
            // range carries the ids of the selected rows and goes to the grid helper's overload
            // that takes a set of ids.
            var result = agGrid.OnGetDelete(range);

            // メッセージ表示
            DisplayMessages();

            return result;
        }

        /// <summary>
        /// 行全削除ボタンが押された時の処理
        /// </summary>
        public virtual JsonResult OnGetDeleteAll()
        {
            var result = agGrid.OnGetDeleteAll();

            // メッセージ表示
            DisplayMessages();

            return result;
        }

        /// <summary>
        /// CSV読込ボタンが押された時の処理
        /// </summary>
        public virtual IActionResult OnPostImportCsv()
        {
            // No validation here; the redirect below causes a fresh page load, and that load runs
            // it.
            agGrid.OnPostImportCsv(ImportCsvFile);

            //経由したページを元に飛び直すだけでメッセージ再取得の動作になる
            return Redirect(Request.Scheme + "://" + Request.Host.ToString() + Request.Path.ToString());
        }

        public IActionResult OnGetMessagePartial()
        {
            // Renders the "_MessagePartial" partial view with this page model.
            return Partial("_MessagePartial");
        }

        /// <summary>
        /// Each danger message goes to the grid helper and is logged at Error level; the info and
        /// warning variants below pair with the Information and Warning levels.
        /// </summary>
        public void AddDangerMessage(string message)
        {
            agGrid.AddDangerMessage(message);
            Logger.LogError(message);
        }

        public void AddInfoMessage(string message)
        {
            agGrid.AddInfoMessage(message);
            Logger.LogInformation(message);
        }

        public void AddWarningMessage(string message)
        {
            agGrid.AddWarningMessage(message);
            Logger.LogWarning(message);
        }
    }
}
