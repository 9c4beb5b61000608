/*
 * Validates the stored FTP client rows for the FTP client settings page, which otherwise relies on
 * the shared settings grid. Each row must have an IP address, filter pattern, remote folder and
 * local folder. When all four are present, the address must parse, the remote folder must end with
 * / and the local folder with a backslash, and each failed check adds its own message.
 */
using System.Linq.Expressions;
using System.Net;
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Pages
{
  /// <summary>
  /// FTPクライアント設定を処理するコードビハインドです
  /// </summary>
  [Authorize(Roles = "Administrator")]
  public class FtpClientSettingsModel : SettingsModel<FtpClientSettingsModel, FtpClientSetting>
  {
    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="logger">ロガー</param>
    /// <param name="dbContext">データベースコンテキスト</param>
    /// <param name="options">アプリ設定</param>
    public FtpClientSettingsModel(ILogger<FtpClientSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options) : base(logger, dbContext, options)
    {
    }

    /// <summary>
    /// メッセージを表示するかどうかを判定します
    /// </summary>
    /// <returns>true=メッセージを表示する、false=表示しない</returns>
    protected override bool DisplayMessages()
    {
      var hasErros = false;
      // Every row in ClientSettings is checked, with no exact-type filter. These same rows supply
      // the FTPCLIENT. names that the CSV and file-transfer pages accept.
      foreach (var setting in DbContext.ClientSettings.AsEnumerable())
      {
        // Only the first empty required field is reported. The later checks need all four fields,
        // which keeps the Last() calls off empty strings.
        if (string.IsNullOrEmpty(setting.IpAddress))
        {
          AddDangerMessage("IPアドレスを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.Pattern))
        {
          AddDangerMessage("フィルタリングを空にすることはできません。フィルタリングをかけたくないときは*を入力してください。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.TargetDirectory))
        {
          AddDangerMessage("接続先フォルダを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else if (string.IsNullOrEmpty(setting.LocalDirectory))
        {
          AddDangerMessage("ローカルフォルダを空にすることはできません。識別子：" + setting.Identifier.ToString());
          hasErros = true;
        }
        else
        {
          // IPアドレスが正しいかをチェック
          try
          {
            // IPAddress.TryParse accepts both IPv4 and IPv6 text and reports failure through its
            // return value.
            var ret = IPAddress.TryParse(setting.IpAddress, out var address);
            if (!ret)
            {
              AddDangerMessage("IPアドレスが解釈できません。値を見直してください。識別子：" + setting.Identifier.ToString());
              hasErros = true;
            }
          }
          catch (FormatException)
          {
            AddDangerMessage("IPアドレスが解釈できません。値を見直してください。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }

          // 対象ディレクトリの末尾が/か
          if (setting.TargetDirectory.Last() != '/')
          {
            AddDangerMessage("接続先フォルダの末尾が/ではありません。末尾を/に設定してください。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
          // ローカルフォルダの末尾が¥かをチェック
          if (setting.LocalDirectory.Last() != '\\')
          {
            AddDangerMessage("ローカルフォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + setting.Identifier.ToString());
            hasErros = true;
          }
        }
      }
      return hasErros;
    }
  }
}
