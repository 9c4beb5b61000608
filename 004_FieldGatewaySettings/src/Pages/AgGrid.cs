/*
 * Serves the JSON handlers of a browser data grid for one setting type, on behalf of the Razor
 * page that owns an instance. Every handler reads only rows whose runtime type is exactly
 * TSetting, because the DbSet for a base type also returns rows of derived types. Each handler
 * then returns the full filtered list so the grid can redraw from it. Identifier values are kept
 * unique within the type on create, update and CSV import. User-facing results pile up in the
 * owning page's TempData under keys that can carry a prefix, so several grids on one page keep
 * separate messages.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Text.RegularExpressions;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// TModel only types the logger category; TSetting picks both the DbSet and the exact runtime
    /// type that rows must match.
    /// </summary>
    public class AgGrid<TModel, TSetting> where TModel : PageModel where TSetting : Setting
    {
        readonly ILogger<TModel> logger;
        readonly ApplicationDbContext dbContext;
        internal readonly DbSet<TSetting> Settings;
        readonly PageModel model;
        /// <summary>
        /// Put in front of the TempData message keys; a null prefix is stored as empty, so the
        /// plain keys are used.
        /// </summary>
        readonly string messageKeyPrefix;

        // ダブルクオテーションで囲まれていないカンマ(囲まれた値の中のカンマでは区切らない)
        const string CsvSeparator = ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)";

        [BindProperty]
        public IFormFile ImportCsvFile { get; set; }

        /// <summary>
        /// model is the page whose TempData receives every message; Settings is taken from the
        /// context once and shared by all handlers.
        /// </summary>
        public AgGrid(ILogger<TModel> logger, ApplicationDbContext dbContext, PageModel model, string messageKeyPrefix = "")
        {
            this.logger = logger;
            this.dbContext = dbContext;
            this.Settings = dbContext.Set<TSetting>();
            this.model = model;
            this.messageKeyPrefix = messageKeyPrefix ?? String.Empty;
        }

        /// <summary>
        /// データを取得する
        /// </summary>
        public virtual JsonResult OnGetData()
        {
            // AsEnumerable loads the whole set into memory, and the exact type comparison then
            // drops rows of subclasses of TSetting.
            var settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// データを作成する
        /// </summary>
        public virtual JsonResult OnGetCreate()
        {
            // The new row keeps its type's default values, except for Identifier.
            var newData = (TSetting)Activator.CreateInstance(typeof(TSetting));
            // Identifier becomes the largest existing one plus one, so identifiers 3 and 7 give 8;
            // with no rows of this type the default Identifier is kept.
            if(Settings.AsEnumerable().Count(s => s.GetType() == typeof(TSetting)) > 0)
            {
                newData.Identifier = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting)).Max(s => s.Identifier) + 1;
            }
            Settings.Add(newData);
            dbContext.SaveChanges();

            // The Id logged is the largest key in the whole set after the save.
            logger.LogInformation("新しいデータを追加しました。Name={0}, id={1}", typeof(TSetting).Name, Settings.Max(s => s.Id));
            AddInfoMessage("新しいデータを追加しました。識別子：" + newData.Identifier);

            var settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// データを更新する
        /// </summary>
        public virtual JsonResult OnGetUpdate(int id, string field, string newValue)
        {
            // Looked up by primary key across the whole set, without the type filter; if no row
            // matches, nothing changes and the current list is returned.
            var target = Settings.FirstOrDefault(s => s.Id == id);
            IEnumerable<TSetting> settings;
            if (target == default)
            {
                logger.LogWarning("更新対象のデータがデータベースにありません。無視します。Name={0}, id={1}, field={2}, newValue={3}", typeof(TSetting).Name, id, field, newValue);

                settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
                return new JsonResult(settings);
            }
            PropertyInfo[] propertyInfoList = typeof(TSetting).GetProperties(BindingFlags.Public | BindingFlags.Instance);
            // The field name is matched to a public property ignoring case; First throws outside
            // the try block when no property matches.
            var propertyInfo = propertyInfoList.First(p => p.Name.ToLower() == field.ToLower());

            // A null value is turned into an empty string so that the converter always gets text.
            var s = newValue is null ? String.Empty : newValue;
            try
            {
                // The property type's converter parses the text, so "12" for an int property gives
                // 12; a parse error goes to the catch block and nothing is saved.
                var converted = TypeDescriptor.GetConverter(propertyInfo.PropertyType).ConvertFromString(s);
                // This check runs only when the field name is exactly lowercase "identifier". The
                // target row itself is in the list, so writing back its current identifier is also
                // refused.
                if (field == "identifier")
                {
                    var identifierList = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting)).Select(s => s.Identifier).ToList();
                    if (identifierList.Contains((int)converted))
                    {
                        var message = $"既に同じ識別子がデータベースに登録されています。変更を無視します。識別子：{converted}";
                        logger.LogInformation(message);
                        AddWarningMessage(message);

                        settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
                        return new JsonResult(settings);
                    }
                }
                // The entity is tracked, so this change is written by the SaveChanges call after
                // the try block.
                propertyInfo.SetValue(target, converted);
            }
            catch (Exception e)
            {
                logger.LogWarning("設定できない値が指定されました。無視します。Name={0}, id={1}, field={2}, type={3}, newValue={4}", typeof(TSetting).Name, id, field, s.GetType().ToString(), newValue);
                logger.LogDebug("Exception Message={0}, StackTrace={1}", e.Message, e.StackTrace);
                AddWarningMessage("設定できない値が入力されました。変更を無視します。識別子：" + target.Identifier + ", 値：" + newValue);

                settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
                return new JsonResult(settings);
            }
            dbContext.SaveChanges();

            logger.LogInformation("設定情報を更新しました。Name={0}, id={1}, field={2}, type={3}, newValue={4}", typeof(TSetting).Name, id, field, newValue is null ? typeof(String).ToString() : newValue.GetType().ToString(), newValue);
            AddInfoMessage("設定情報を更新しました。識別子：" + target.Identifier + ", 値：" + newValue);

            settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// データを削除する
        /// </summary>
        public virtual JsonResult OnGetDelete(int id)
        {
            // First throws when no row of this type has this id.
            var target = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting)).First(s => s.Id == id);
            Settings.Remove(target);
            dbContext.SaveChanges();

            logger.LogInformation("設定情報を削除しました。Name={0}, id={1}", typeof(TSetting).Name, id);
            AddInfoMessage("設定情報を削除しました。識別子：" + target.Identifier);

            var settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// [範囲指定]データを削除する
        /// </summary>
        public virtual JsonResult OnGetDelete(IEnumerable<int> range)
        {
            // Removes the rows of this type whose key is in range; ids with no matching row are
            // ignored.
            var target = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting)).Where(s => range.Contains(s.Id.Value));
            Settings.RemoveRange(target);
            dbContext.SaveChanges();

            logger.LogInformation("設定情報を削除しました。Name={0}", typeof(TSetting).Name);
            AddInfoMessage("すべての設定情報を削除しました。");

            var settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// 全てのデータを削除する
        /// </summary>
        public virtual JsonResult OnGetDeleteAll()
        {
            var target = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            Settings.RemoveRange(target);
            dbContext.SaveChanges();

            logger.LogInformation("すべての設定情報を削除しました。Name={0}", typeof(TSetting).Name);
            AddInfoMessage("すべての設定情報を削除しました。");

            var settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// csvファイルから設定値を取り込む
        /// </summary>
        public JsonResult OnPostImportCsv(IFormFile form)
        {
            // Set by any problem in any row; a row with only some problems can still be added, so
            // the final message is about the file as a whole.
            var isError = false;
            using (var s = form.OpenReadStream())
            using (StreamReader sr = new(s))
            {
                // Identifiers taken from earlier rows of this file, which are not in the database
                // yet, so duplicates inside the file are caught too.
                List<int> idList = new();

                var line = sr.ReadLine();
                if (line is null)
                {
                    var currentSettings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
                    return new JsonResult(currentSettings);
                }
                // Quotes are removed from the header and it is split on every comma; each name
                // must match a property's Display name.
                List<string> headers = line.Replace("\"", "").Split(",").ToList();

                while (true)
                {
                    line = sr.ReadLine();
                    if (line is null)
                    {
                        break;
                    }
                    var newData = (TSetting)Activator.CreateInstance(typeof(TSetting)); // 途中でやめたらデータベースに書かれてしまうので先にインスタンスを作る
                    PropertyInfo[] propertyInfoList = typeof(TSetting).GetProperties(BindingFlags.Public | BindingFlags.Instance);
                    var isAdd = true;
                    var dataElements = from e in Regex.Split(line, CsvSeparator) select Regex.Replace(e, @"^""|""$", string.Empty).Replace(@"""""", @""""); // CSVから値を抜き出して前後の""ダブルクオテーションと""2重ダブルクオテーションを削除
                    // CsvSeparator splits only at commas followed by an even number of quotes up
                    // to the end of the line, so 1,"a,b",x gives three fields. A row whose field
                    // count differs from the header count is skipped whole.
                    if (dataElements.Count() != headers.Count)
                    {
                        var message = $"項目数が一致しません。ヘッダー項目数={headers.Count}, データ項目数={dataElements.Count()}";
                        logger.LogWarning(message);
                        AddDangerMessage(message);
                        isError = true;
                        continue;
                    }
                    // Read again for each row; because nothing is saved until after the loop,
                    // idList covers the rows added earlier in this file.
                    var existIdList = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting)).Select(s => s.Identifier).ToList(); // DBから全ての識別子を取得
                    // Values are matched to header names by their position in the row.
                    var index = 0;
                    foreach (var csvValue in dataElements)
                    {
                        var propertyInfo = propertyInfoList.FirstOrDefault(p => p.GetCustomAttribute<DisplayAttribute>().Name == headers[index]);
                        if (propertyInfo != default)
                        {
                            try
                            {
                                var converted = TypeDescriptor.GetConverter(propertyInfo.PropertyType).ConvertFromString(csvValue);
                                if (propertyInfo.Name == "Identifier")
                                {
                                    // A duplicate identifier drops the row and stops reading its
                                    // remaining fields.
                                    if (existIdList.Contains((int)converted) || idList.Contains((int)converted))
                                    {
                                        var message = $"既に同じ識別子が登録されています。このデータはインポートできません。識別子を変更してください。識別子：{converted}";
                                        logger.LogInformation(message);
                                        AddDangerMessage(message);
                                        isAdd = false;
                                        isError = true;
                                        break;
                                    }
                                }
                                propertyInfo.SetValue(newData, converted);
                            }
                            catch (Exception)
                            {
                                var message = $"インポートできない項目です。項目名を確認してください。項目名={headers[index]}";
                                logger.LogWarning(message);
                                AddDangerMessage(message);
                                isAdd = false;
                                isError = true;
                            }
                        }
                        else
                        {
                            // A column with no matching property is reported, yet the row is still
                            // added with that property left at its default.
                            var message = $"インポートできない項目です。項目名を確認してください。項目名={headers[index]}";
                            logger.LogWarning(message);
                            AddDangerMessage(message);
                            isError = true;
                        }
                        index++;
                    }
                    if (isAdd)
                    {
                        // Add only tracks the row; the single SaveChanges below writes all
                        // accepted rows of the file at once.
                        Settings.Add(newData);
                        idList.Add(newData.Identifier);
                    }
                }
                dbContext.SaveChanges();
            }

            if (!isError)
            {
                AddInfoMessage("正常にインポートされました。");
            }
            else
            {
                AddDangerMessage("正常にインポートできなかった項目があります。CSVファイルを見直してください。");
            }

            var settings = Settings.AsEnumerable().Where(s => s.GetType() == typeof(TSetting));
            return new JsonResult(settings);
        }

        /// <summary>
        /// TempDataにエラーのメッセージを追加する
        /// </summary>
        public void AddDangerMessage(string message)
        {
            AddMessage("DangerMessage", message);
        }

        /// <summary>
        /// TempDataに情報のメッセージを追加する
        /// </summary>
        public void AddInfoMessage(string message)
        {
            AddMessage("InfoMessage", message);
        }

        /// <summary>
        /// TempDataに警告のメッセージを追加する
        /// </summary>
        public void AddWarningMessage(string message)
        {
            AddMessage("WarningMessage", message);
        }

        /// <summary>
        /// Shared by the three message helpers; the key names the message level, for example
        /// "InfoMessage", or "GridInfoMessage" with the prefix "Grid".
        /// </summary>
        void AddMessage(string key, string message)
        {
            string messageKey = String.IsNullOrWhiteSpace(this.messageKeyPrefix) ? key : this.messageKeyPrefix + key;
            if (model.TempData[messageKey] == null)
            {
                model.TempData[messageKey] = message + Environment.NewLine;
            }
            else if(model.TempData[messageKey].ToString().Length < 1024)
            {
                model.TempData[messageKey] = model.TempData[messageKey]?.ToString() + message + Environment.NewLine;
            }
            // Keep holds all TempData values for another request, so messages added during these
            // JSON calls are still there when the page itself is rendered.
            model.TempData.Keep();
        }
    }
}
