/*
 * Serves the file-transfer settings page on top of the shared settings grid. It uses the same
 * client-source list as the CSV page and a similar validation pass with fewer checks. Each
 * FileTransferSetting row must have a filter pattern, watched folder and backup folder, name a
 * known client, end both folders with a backslash and keep Remove at 1 or more.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Pages
{
  /// <summary>
  /// ファイル転送設定を処理するコードビハインドです
  /// </summary>
  [Authorize(Roles = "Administrator")]
  public class FileTransferSettingsModel : SettingsModel<FileTransferSettingsModel, FileTransferSetting>
  {
    #region Constructors
    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="logger">ロガー</param>
    /// <param name="dbContext">データベースコンテキスト</param>
    /// <param name="configuration">アプリ設定</param>
    public FileTransferSettingsModel(ILogger<FileTransferSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> configuration) : base(logger, dbContext, configuration)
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
      // Returns the allowed Client values: a blank entry plus FTPCLIENT.<identifier> for each FTP
      // client row.
      return new JsonResult(GetClientSources());
    }
    #endregion

    /// <summary>
    /// メッセージを表示するかどうかを判定します
    /// </summary>
    /// <returns>true=メッセージを表示する、false=表示しない</returns>
    protected override bool DisplayMessages()
    {
      var hasErrors = false;
      // Only rows whose runtime type is exactly FileTransferSetting are checked, and that filter
      // runs in memory after AsEnumerable.
      foreach (var setting in DbContext.FileTransferSettings.AsEnumerable().Where(s => s.GetType() == typeof(FileTransferSetting)))
      {
        // Only the first empty required field is reported per row. The remaining checks run only
        // when all three are set, so the Last() calls below always have a character to read.
        if (string.IsNullOrEmpty(setting.Pattern))
        {
          AddDangerMessage("フィルタリングを空にすることはできません。フィルタリングをかけたくないときは*を入力してください。識別子：" + setting.Identifier.ToString());
          hasErrors = true;
        }
        else if (string.IsNullOrEmpty(setting.TargetDirectory))
        {
          AddDangerMessage("監視フォルダを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErrors = true;
        }
        else if (string.IsNullOrEmpty(setting.BackupDirectory))
        {
          AddDangerMessage("バックアップフォルダを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErrors = true;
        }
        else
        {
          // 送信元が正しいかをチェック
          if (!GetClientSources().Contains(setting.Client))
          {
            AddDangerMessage("指定されたクライアントが存在しません。設定値を確認してください。識別子：" + setting.Identifier.ToString());
            hasErrors = true;
          }
          // 末尾が¥かをチェック
          if (setting.TargetDirectory.Last() != '\\')
          {
            AddDangerMessage("監視フォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + setting.Identifier.ToString());
            hasErrors = true;
          }
          if (setting.BackupDirectory.Last() != '\\')
          {
            AddDangerMessage("バックアップフォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + setting.Identifier.ToString());
            hasErrors = true;
          }
          // 削除時間に0以下かどうか
          if (setting.Remove < 1)
          {
            AddDangerMessage("削除時間に1未満の値は使用できません。識別子：" + setting.Identifier.ToString());
            hasErrors = true;
          }
        }
      }
      return hasErrors;
    }

    /// <summary>
    /// ソースクライアントの一覧を取得する
    /// </summary>
    /// <returns>ソースクライアントの一覧</returns>
    private List<string> GetClientSources()
    {
      var sources = new List<string>();
      // The empty entry makes an unset client valid. Example: client identifiers 2 and 4 give ["",
      // "FTPCLIENT.2", "FTPCLIENT.4"].
      sources.Add("");
      if (DbContext.ClientSettings.Count() > 0)
      {
        sources.AddRange(DbContext.ClientSettings.Select(p => "FTPCLIENT." + p.Identifier));
      }
      return sources;
    }
  }
}
