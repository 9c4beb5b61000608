/*
 * Serves the CSV-collection settings page on top of the shared settings grid. It adds a handler
 * that lists the valid client sources and a validation pass over the stored CSV rows.
 * GetClientSources builds the allowed Client values from the FTP client table. DisplayMessages
 * uses that list while checking each row's required text, folder endings, date format and numeric
 * limits, adding one message per problem it finds.
 */
using System.Linq.Expressions;
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Pages
{
  /// <summary>
  /// CSV設定を処理するコードビハインドです
  /// </summary>
  [Authorize(Roles = "Administrator")]
  public class CsvSettingsModel : SettingsModel<CsvSettingsModel, CsvSetting>
  {
    #region Constructors

    /// <summary>
    /// コンストラクターです
    /// </summary>
    /// <param name="logger">ロガー</param>
    /// <param name="dbContext">データベースコンテキスト</param>
    /// <param name="options">アプリ設定</param>
    public CsvSettingsModel(ILogger<CsvSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options) : base(logger, dbContext, options)
    {
    }

    #endregion


    #region Get

    /// <summary>
    /// 送信元クライアントを取得する場合に呼び出されます
    /// </summary>
    /// <returns>送信元クライアント</returns>
    public IActionResult OnGetDataSource()
    {
      // Answers handler=DataSource with the same list that DisplayMessages checks Client against.
      return new JsonResult(GetClientSources());
    }

    #endregion

    /// <summary>
    /// メッセージを表示するかどうかを判定します
    /// </summary>
    /// <returns>true=メッセージを表示する、false=表示しない</returns>
    protected override bool DisplayMessages()
    {
      var hasErros = false;
      // AsEnumerable loads the rows, and the exact-type test then keeps only rows whose runtime
      // type is CsvSetting itself, leaving out any derived type stored in the same set.
      foreach (var setting in DbContext.CsvSettings.AsEnumerable().Where(s => s.GetType() == typeof(CsvSetting)))
      {
        // Required fields are checked in this order, and only the first empty one is reported for
        // a row. The later checks run only when all five are present, which also keeps the Last()
        // calls below from reading an empty string.
        if (string.IsNullOrEmpty(setting.DateTimeFormat))
        {
          AddDangerMessage("日時フォーマットを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.TargetDirectory))
        {
          AddDangerMessage("監視フォルダを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.BackupDirectory))
        {
          AddDangerMessage("バックアップフォルダを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.ReadRows))
        {
          AddDangerMessage("読込行を空にすることはできません。全行指定したいときは*を入力してください。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.Pattern))
        {
          AddDangerMessage("フィルタリングを空にすることはできません。フィルタリングをかけたくないときは*を入力してください。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else
        {
          // 送信元が正しいかをチェック
          if (!GetClientSources().Contains(setting.Client))
          {
            AddDangerMessage("指定されたクライアントが存在しません。設定値を確認してください。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
          // 末尾が¥かをチェック
          if (setting.TargetDirectory.Last() != '\\')
          {
            AddDangerMessage("監視フォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
          if (setting.BackupDirectory.Last() != '\\')
          {
            AddDangerMessage("バックアップフォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
          // 書式をチェック
          if (setting.DateTimeFormat != "*")
          {
            try
            {
              // The format is checked by round trip: the current time is formatted with it, then
              // parsed back exactly under the current culture. A pattern such as yyyyMMddHHmmss
              // round-trips and passes. A pattern the formatter refuses throws FormatException,
              // and one whose output cannot be read back makes TryParseExact return false; both
              // produce the same message.
              var now = DateTime.Now;
              var nowStr = now.ToString(setting.DateTimeFormat);
              var ret = DateTime.TryParseExact(nowStr, setting.DateTimeFormat, System.Globalization.CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out DateTime dt);
              if (!ret)
              {
                AddDangerMessage("使用できるフォーマットが入力されていません。識別子：" + setting.Identifier.ToString());
                hasErros = true;
              }
            }
            catch (FormatException)
            {
              AddDangerMessage("使用できるフォーマットが入力されていません。識別子：" + setting.Identifier.ToString());
              hasErros = true;
            }
          }
          // 列0以下かどうか
          if (setting.Colmun < 1)
          {
            AddDangerMessage("列番号に1未満の指定はできません。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
          // 削除時間に0以下かどうか
          if (setting.Remove < 1)
          {
            AddDangerMessage("削除時間に1未満の値は使用できません。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
        }
      }
      return hasErros;
    }

    /// <summary>
    /// ソースクライアントの一覧を取得する
    /// </summary>
    /// <returns>ソースクライアントの一覧</returns>
    private List<string> GetClientSources()
    {
      // The blank entry comes first, so a row with an empty Client is valid. Each client row then
      // adds FTPCLIENT. followed by its identifier. Example: client identifiers 3 and 7 give ["",
      // "FTPCLIENT.3", "FTPCLIENT.7"].
      var sources = new List<string>();
      sources.Add("");
      if (DbContext.ClientSettings.Count() > 0)
      {
        sources.AddRange(DbContext.ClientSettings.Select(p => "FTPCLIENT." + p.Identifier));
      }
      return sources;
    }
  }
}
