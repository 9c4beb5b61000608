/*
 * Validates every stored OPC UA setting when messages are displayed, adds danger messages for rows
 * that fail, and returns true if any row failed.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;
using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// OPC UA設定画面クラス
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class OpcUaSettingsModel : SettingsModel<OpcUaSettingsModel, OpcUaSetting>
    {
        /// <summary>
        /// The allowed security modes, and the policies below, are matched exactly and
        /// case-sensitively against the stored strings.
        /// </summary>
        private readonly List<string> securityMode = new List<string>()
        {
            "None", "Sign", "SignAndEncrypt"
        };

        private readonly List<string> securityPolicy = new List<string>()
        {
            "None", "Basic128Rsa15", "Basic256", "Basic256Sha256", "Aes128_Sha256_RsaOaep", "Aes256_Sha256_RsaPss"
        };

        /// <summary>
        /// OPC UA設定画面クラスのコンストラクタです。
        /// </summary>
        /// <param name="logger">ロガー</param>
        /// <param name="dbContext">データベース</param>
        /// <param name="options">オプション設定</param>
        public OpcUaSettingsModel(ILogger<OpcUaSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options)
            : base(logger, dbContext, options)
        {
        }

        /// <summary>
        /// メッセージを表示します。
        /// </summary>
        protected override bool DisplayMessages()
        {
            var result = false;

            // Empty endpoint, empty browse path and wrong endpoint scheme form an else-if chain
            // that gives at most one message. Only a row that passes all three has its mode and
            // policy checked, each separately, so it can get two messages.
            foreach (var setting in DbContext.OpcUaSettings.AsEnumerable())
            {
                // エンドポイントの確認
                if (string.IsNullOrEmpty(setting.EndPoint))
                {
                    this.AddDangerMessage($"エンドポイントを空にすることはできません。識別子：{setting.Identifier}");
                    result = true;
                }
                // ブラウズパスの確認
                else if (string.IsNullOrEmpty(setting.BrowsePath))
                {
                    this.AddDangerMessage($"ブラウズパスを空にすることはできません。識別子：{setting.Identifier}");
                    result = true;
                }
                else if (setting.EndPoint.Length < 10 || !setting.EndPoint.Substring(0, 10).Equals("opc.tcp://"))
                {
                    this.AddDangerMessage($"エンドポイントは\"opc.tcp://\"で開始する必要があります。識別子：{setting.Identifier}");
                    result = true;
                }
                else
                {
                    // セキュリティモードの確認
                    if (!securityMode.Contains(setting.SecurityMode))
                    {
                        // An empty or null SecurityMode is not in the list and fails here.
                        this.AddDangerMessage($"セキュリティモードが存在しません。設定値を確認してください。識別子：{setting.Identifier}");
                        result = true;
                    }

                    // セキュリティポリシーの確認
                    if (!securityPolicy.Contains(setting.SecurityPolicy))
                    {
                        this.AddDangerMessage($"セキュリティポリシーが存在しません。設定値を確認してください。識別子：{setting.Identifier}");
                        result = true;
                    }
                }
            }

            return result;
        }
    }
}
