/*
 * Validates every stored Modbus setting when messages are displayed, adds a danger message for
 * each failed check, and returns true if there was any. The rows are read straight from the
 * database, so the checks see the saved values.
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
    /// Modbus設定画面クラス
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class ModbusSettingsModel : SettingsModel<ModbusSettingsModel, ModbusSetting>
    {
        /// <summary>
        /// Allowed register types. Matching is exact and case-sensitive, so coiloutputs fails.
        /// </summary>
        private readonly List<string> registerTypes = new List<string>()
        {
            "CoilOutputs", "DigitalInputs", "AnalogInputs", "HoldingRegisters"
        };

        /// <summary>
        /// Modbus設定画面クラスのコンストラクタです。
        /// </summary>
        /// <param name="logger">ロガー</param>
        /// <param name="dbContext">データベース</param>
        /// <param name="options">オプション設定</param>
        public ModbusSettingsModel(ILogger<ModbusSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options)
            : base(logger, dbContext, options)
        {
        }

        /// <summary>
        /// メッセージを表示します。
        /// </summary>
        protected override bool DisplayMessages()
        {
            var result = false;

            // An empty IP address ends the checks for that row. Otherwise the address, port, read
            // address and register type are each checked on their own, so one row can produce up
            // to four messages.
            foreach (var setting in DbContext.ModbusSettings.AsEnumerable())
            {
                // IPアドレス
                if (string.IsNullOrEmpty(setting.IpAddress))
                {
                    this.AddDangerMessage($"IPアドレスを空にすることはできません。識別子：{setting.Identifier}");
                    result = true;
                }
                else
                {
                    try
                    {
                        var parsed = System.Net.IPAddress.TryParse(setting.IpAddress, out _);
                        if (!parsed)
                        {
                            this.AddDangerMessage($"IPアドレスが解釈できません。値を見直してください。識別子：{setting.Identifier}");
                            result = true;
                        }
                    }
                    catch (FormatException)
                    {
                        this.AddDangerMessage($"IPアドレスが解釈できません。値を見直してください。識別子：{setting.Identifier}");
                        result = true;
                    }

                    // ポート番号
                    if (setting.Port < 0 || 65535 < setting.Port)
                    {
                        // The range is inclusive, so 0 and 65535 are both accepted.
                        this.AddDangerMessage($"ポート番号は0～65535の間で設定する必要があります。識別子：{setting.Identifier}");
                        result = true;
                    }

                    // アドレス
                    if(setting.ReadAddress < 0)
                    {
                        // Only negative read addresses are rejected; no upper bound is checked.
                        this.AddDangerMessage($"アドレスは0以上の整数である必要があります。識別子：{setting.Identifier}");
                        result = true;
                    }

                    // レジスタ種別
                    if (!registerTypes.Contains(setting.RegisterType))
                    {
                        this.AddDangerMessage($"レジスタ種別の設定が意図していない値になっています。設定値を確認してください。識別子：{setting.Identifier}");
                        result = true;
                    }
                }
            }

            return result;
        }
    }
}
