/*
 * Serves the spreadsheet settings grid to administrators. OnGetDataSource gives the browser the
 * client choices, built from the stored client settings. DisplayMessages checks each stored
 * spreadsheet setting for required fields, folder paths ending in a backslash, a client from that
 * same list, a cell range within one column and a removal value of at least 1. Validation is
 * triggered from the SettingsModel handlers after loads and edits, and each problem is reported
 * through AddDangerMessage with the setting's Identifier.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace FieldGatewaySettings.Pages
{
    [Authorize(Roles = "Administrator")]
    public class SpreadSheetSettingsModel : SettingsModel<SpreadSheetSettingsModel, SpreadSheetSetting>
    {

        public SpreadSheetSettingsModel(
            Microsoft.Extensions.Logging.ILogger<SpreadSheetSettingsModel> logger,
            ApplicationDbContext dbContext,
            Microsoft.Extensions.Options.IOptions<AppConfiguration> options) : base(logger, dbContext, options) { }

        /// <summary>
        /// クライアント要素を返す
        /// </summary>
        /// <returns></returns>
        public IActionResult OnGetDataSource()
        {
            // DisplayMessages checks against the same list, so what the browser offers and what
            // passes validation stay in step.
            var data = GetClientSources();
            return new JsonResult(data);
        }

        /// <summary>
        /// 項目をリストに格納して返す
        /// </summary>
        /// <returns></returns>
        private List<string> GetClientSources()
        {
            //クライアント項目更新
            List<string> tmp = new();
            // The empty first entry is always present, so a Client equal to the empty string
            // passes the membership check in DisplayMessages.
            tmp.Add("");
            if (DbContext.ClientSettings.Count() > 0)
            {
                // Each client appears as "FTPCLIENT." followed by its Identifier, and a
                // spreadsheet setting's Client must match that form exactly.
                tmp.AddRange(DbContext.ClientSettings.Select(p => "FTPCLIENT." + p.Identifier));
            }
            return tmp;
        }

        /// <summary>
        /// 読込用のメソッドの後段処理で呼び出し、警告等を出力する
        /// </summary>
        protected override bool DisplayMessages()
        {
            // Set by any failing check; every row is checked before the result is returned.
            bool hasErrors = false;
            IEnumerable<SpreadSheetSetting> spreadSheetSettings = DbContext.SpreadSheetSettings.AsEnumerable<SpreadSheetSetting>();
            foreach (var target in spreadSheetSettings)
            {
                //値は空ならNG
                if (String.IsNullOrEmpty(target.Pattern))
                {
                    // Only the first empty field of a row is reported, in this order: pattern,
                    // target folder, backup folder, sheet name, cell. The checks in the final else
                    // run only when all five are filled.
                    AddDangerMessage("フィルタリングを空にすることはできません。フィルタリングをかけたくないときは*を入力してください。識別子：" + target.Identifier.ToString());
                    hasErrors = true;
                }
                else if (String.IsNullOrEmpty(target.TargetDirectory))
                {
                    AddDangerMessage("監視フォルダを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasErrors = true;
                }
                else if (String.IsNullOrEmpty(target.BackupDirectory))
                {
                    AddDangerMessage("バックアップフォルダを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasErrors = true;
                }
                else if (String.IsNullOrEmpty(target.SheetName))
                {
                    AddDangerMessage("シート名を空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasErrors = true;
                }
                else if (String.IsNullOrEmpty(target.Cell))
                {
                    AddDangerMessage("読込セルを空にすることはできません。識別子：" + target.Identifier.ToString());
                    hasErrors = true;
                }
                else
                {
                    //前段でも実施してるが念のために
                    if (!GetClientSources().Contains(target.Client))
                    {
                        AddDangerMessage("指定されたクライアントが存在しません。設定値を確認してください。識別子：" + target.Identifier.ToString());
                        hasErrors = true;
                    }

                    //末尾が\になってないとNG
                    if (target.TargetDirectory.Last() != '\\')
                    {
                        // TargetDirectory is non-empty here, so Last() always has a character to
                        // read. A folder ending "data" fails, one ending "data\" passes.
                        AddDangerMessage("監視フォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + target.Identifier.ToString());
                        hasErrors = true;
                    }

                    //末尾が\になってないとNG
                    if (target.BackupDirectory.Last() != '\\')
                    {
                        // Same rule and non-empty guarantee as the target folder above.
                        AddDangerMessage("バックアップフォルダの末尾が\\ではありません。末尾を\\に設定してください。識別子：" + target.Identifier.ToString());
                        hasErrors = true;
                    }

                    //:を含んでいたら、同じ大文字アルファベットのアドレスを指定していなければNG
                    if (target.Cell.Contains(":"))
                    {
                        // Only the first character on each side of ':' is compared, so "A1:A10"
                        // passes and "A1:B1" fails; ranges with columns of two letters are judged
                        // by their first letter alone. An empty side, as in "B2:", counts as another
                        // column.
                        var from = target.Cell.Split(':')[0].ToCharArray().FirstOrDefault();
                        var to = target.Cell.Split(":")[1].ToCharArray().FirstOrDefault();
                        if (from != to)
                        {
                            AddDangerMessage("複数列にまたがって範囲指定をすることはできません。識別子：" + target.Identifier.ToString());
                            hasErrors = true;
                        }
                    }

                    //1分未満の削除判定時間はオーバースペックなので 
                    if (target.Remove < 1)
                    {
                        // 0 and every negative value are refused; 1 is the smallest accepted.
                        AddDangerMessage("削除時間に1未満の値は使用できません。識別子：" + target.Identifier.ToString());
                        hasErrors = true;
                    }
                }
            }
            // True when any row raised a danger message.
            return hasErrors;
        }
    }
}
