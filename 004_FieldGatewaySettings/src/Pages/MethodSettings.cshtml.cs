/*
 * Checks every stored method setting when messages are displayed, adds a danger message for each
 * faulty row, and returns true if any row failed.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.Extensions.Options;
using Newtonsoft.Json.Linq;
using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// メソッド設定画面クラス
    /// </summary>
    public class MethodSettingsModel : SettingsModel<MethodSettingsModel, MethodSetting>
    {
        /// <summary>
        /// Kept for RequestDirectory, against which script file paths are resolved.
        /// </summary>
        private AppConfiguration options;

        /// <summary>
        /// メソッド設定画面クラスのコンストラクタです。
        /// </summary>
        /// <param name="logger">ロガー</param>
        /// <param name="dbContext">データベース</param>
        /// <param name="env">環境情報</param>
        /// <param name="options">オプション設定</param>
        public MethodSettingsModel(
            ILogger<MethodSettingsModel> logger,
            ApplicationDbContext dbContext,
            IHostEnvironment env,
            IOptions<AppConfiguration> options)
            : base(logger, dbContext, options)
        {
            this.options = options.Value;
        }

        /// <summary>
        /// メッセージを表示します。
        /// </summary>
        protected override bool DisplayMessages()
        {
            var result = false;

            // The checks form one else-if chain, so each row gets at most one message: empty
            // browse path, then empty script path, then a browse path without Objects/, and only
            // then the file existence check.
            foreach (var setting in DbContext.MethodSettings.AsEnumerable())
            {
                // ブラウズパスの確認
                if (string.IsNullOrEmpty(setting.BrowsePath))
                {
                    this.AddDangerMessage($"ブラウズパスを空にすることはできません。識別子：{setting.Identifier}");
                    result = true;
                }
                // スクリプトファイルパスの確認
                else if (string.IsNullOrEmpty(setting.FilePath))
                {
                    this.AddDangerMessage($"スクリプトファイルパスを空にすることはできません。識別子：{setting.Identifier}");
                    result = true;
                }
                else if (!setting.BrowsePath.Contains("Objects/"))
                {
                    // Contains accepts Objects/ anywhere in the path, so Root/Objects/Pump passes
                    // as well as Objects/Pump.
                    this.AddDangerMessage($"ブラウズパスはObjects/から指定する必要があります。識別子：{setting.Identifier}");
                    result = true;
                }
                else
                {
                    // A relative FilePath is joined to RequestDirectory, but Path.Combine returns
                    // FilePath unchanged when it is rooted. A path that is still relative is then
                    // checked against the process working directory.
                    var filePath = Path.Combine(options.RequestDirectory, setting.FilePath);
                    if (!System.IO.File.Exists(filePath))
                    {
                        this.AddDangerMessage($"指定されたパスにスクリプトファイルが存在しません。ファイル位置を確認してください。識別子：{setting.Identifier}");
                        result = true;
                    }
                }
            }

            return result;
        }
    }
}
