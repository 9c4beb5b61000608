/*
 * Validates the allocation settings stored in the database for an administrator-only Razor page,
 * and serves the allowed source names to the page as JSON. Each source list is built from other
 * settings tables as a prefix plus an identifier, such as "MODBUS.5". The JSON handlers and
 * DisplayMessages use the same lists, so the choices offered to the page match what validation
 * accepts. DisplayMessages also checks that CSV-backed allocations sharing a filter pattern use
 * the same monitoring period. The data, trigger and history lists are cached in fields for the
 * life of the page model instance, while the conversion list is rebuilt on every call.
 */
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace FieldGatewaySettings.Pages
{
    [Authorize(Roles = "Administrator")]
    public class AllocationSettingsModel : SettingsModel<AllocationSettingsModel, AllocationSetting>
    {
        /// <summary>
        /// These are lazily filled caches. Each getter adds a placeholder entry first, so the Count
        /// == 0 test is true only on the first call, and later calls on the same instance reuse the
        /// list without querying again.
        /// </summary>
        private List<string> dataSources = new List<string>();
        private List<string> triggerSources = new List<string>();
        private List<string> historyDataSources = new List<string>();
        public AllocationSettingsModel(
            ILogger<AllocationSettingsModel> logger,
            ApplicationDbContext dbContext,
            IHostEnvironment env,
            IOptions<AppConfiguration> options) : base(logger, dbContext, options)
        {
        }
        /// <summary>
        /// These named handlers follow the Razor Pages OnGet{Handler} convention. A GET with
        /// handler=DataSource (and likewise TriggerSource, ConvertSource or HistoryDataSource)
        /// receives the list as a JSON array.
        /// </summary>
        public IActionResult OnGetDataSource()
        {
            return new JsonResult(GetDataSources());
        }
        public IActionResult OnGetTriggerSource()
        {
            return new JsonResult(GetTriggerSources());
        }
        public IActionResult OnGetConvertSource()
        {
            return new JsonResult(GetConvertSources());
        }
        public IActionResult OnGetHistoryDataSource()
        {
            return new JsonResult(GetHistoryDataSources());
        }
        /// <summary>
        /// Adds a danger message for each invalid reference or value in every allocation setting,
        /// and returns true when any per-item check failed.
        /// </summary>
        protected override bool DisplayMessages()
        {
            var hasError = false;
            foreach (var item in DbContext.AllocationSettings.AsEnumerable())
            {
                if(string.IsNullOrEmpty(item.BrowsePath))
                {
                    AddDangerMessage("ブラウズパスを空にすることはできません。識別子：" + item.Identifier.ToString());
                    hasError = true;
                    // An empty browse path skips the remaining checks for that item, so it gets
                    // only this one message.
                    continue;
                }
                // The data, trigger and conversion lists each contain an empty string, so an
                // allocation with an empty source passes these three checks.
                if (GetDataSources().Count((s) => s == item.DataSource) == 0)
                {
                    AddDangerMessage("指定されたデータソースが存在しません。設定値を確認してください。識別子：" + item.Identifier.ToString());
                    hasError = true;
                }
                if (GetTriggerSources().Count((s) => s == item.TriggerSource) == 0)
                {
                    AddDangerMessage("指定されたトリガーソースが存在しません。設定値を確認してください。識別子：" + item.Identifier.ToString());
                    hasError = true;
                }
                if(GetConvertSources().Contains(item.ConvertSource) == false)
                {
                    AddDangerMessage("指定されたデータ変換プリセットが存在しません。設定値を確認してください。識別子：" + item.Identifier.ToString());
                    hasError = true;
                }
                // A period of 100 is rejected and 101 is accepted.
                if (item.Duration <= 100)
                {
                    AddDangerMessage("監視周期に100ms以下の値は指定できません。識別子：" + item.Identifier.ToString());
                    hasError = true;
                }
                // The history list starts with "DEFAULT" rather than an empty string, so an empty
                // history source is reported.
                if (GetHistoryDataSources().Count((s) => s == item.HistoryDataSource) == 0)
                {
                    AddDangerMessage("指定された履歴ソースが存在しません。設定値を確認してください。識別子：" + item.Identifier.ToString());
                    hasError = true;
                }
            }
            // CSV settings are grouped by filter pattern, and the allocations that read from CSV
            // settings in the same group must share one monitoring period.
            var csvGroups = DbContext.CsvSettings.AsEnumerable().GroupBy((s) => s.Pattern);
            if(csvGroups.Count() > 0)
            {
                //CSV設定があればCSVの一覧を作成する
                Dictionary<string, List<AllocationSetting>> groups = new Dictionary<string, List<AllocationSetting>> ();
                var csvAllocs = DbContext.AllocationSettings.AsEnumerable().Where((s) => s.DataSource.Contains("CSV"));
                if(csvAllocs.Count() > 0)
                {
                    foreach (var group in csvGroups)
                    {
                        // GroupBy yields distinct keys, so this Add never meets a duplicate key.
                        groups.Add(group.Key, new List<AllocationSetting>());
                        foreach (var alloc in csvAllocs)
                        {
                            // The part after the first dot of the data source is compared with the
                            // CSV setting's identifier, so "CSV.3" matches the setting whose
                            // Identifier prints as "3". The Contains check keeps an allocation
                            // from being added twice to the same group.
                            var match = group.FirstOrDefault((s) => s.Identifier.ToString() == alloc.DataSource.Split('.')[1]);
                            if (match != null && groups[group.Key].Contains(alloc) == false)
                                groups[group.Key].Add(alloc);
                        }
                    }
                }
                foreach (var group in groups)
                {
                    var ap = from t in @group.Value select t.Duration;
                    // For example, two allocations in one group with periods 500 and 1000 give two
                    // distinct values, so each allocation in that group gets a message.
                    if (ap.Distinct().Count() > 1)
                    {
                        foreach (var item in group.Value)
                        {
                            AddDangerMessage("同一のフィルタパターンですが、異なる監視周期のCSV設定があります。設定値を見直してください。識別子:" + item.Identifier.ToString());
                        }
                    }
                }
            }
            return hasError;
        }
        /// <summary>
        /// Builds the accepted data source names once. The list starts with an empty entry,
        /// followed by the MC and FINS PLC settings, then the Modbus, file transfer, CSV,
        /// spreadsheet, OPC UA and custom settings.
        /// </summary>
        private List<string> GetDataSources()
        {
            if (dataSources.Count == 0)
            {
                dataSources.Add("");
                // PLC settings with any other protocol string appear in neither PLC list.
                if (DbContext.PlcSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.PlcSettings.Where((p) => p.Protocol == "MCプロトコル").Select((p) => "PLC-MC." + p.Identifier).ToList());
                }
                if (DbContext.PlcSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.PlcSettings.Where((p) => p.Protocol == "FINSプロトコル").Select((p) => "PLC-FINS." + p.Identifier).ToList());
                }
                if (DbContext.ModbusSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.ModbusSettings.Select((p) => "MODBUS." + p.Identifier).ToList());
                }
                if (DbContext.FileTransferSettings.Count() > 0)
                {
                    // The exact-type test keeps only rows whose runtime type is
                    // FileTransferSetting itself, so instances of derived types are not offered.
                    // The CSV and spreadsheet lists filter the same way.
                    dataSources.AddRange(DbContext.FileTransferSettings.AsEnumerable().Where((s) => s.GetType() == typeof(FileTransferSetting)).Select((p) => "FILE." + p.Identifier.ToString()));
                }
                if (DbContext.CsvSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.CsvSettings.AsEnumerable().Where((s) => s.GetType() == typeof(CsvSetting)).Select((p) => "CSV." + p.Identifier.ToString()));
                }
                if (DbContext.SpreadSheetSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.SpreadSheetSettings.AsEnumerable().Where((s) => s.GetType() == typeof(SpreadSheetSetting)).Select((p) => "SpreadSheet." + p.Identifier.ToString()));
                }
                if (DbContext.OpcUaSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.OpcUaSettings.Select((p) => "OPCUA." + p.Identifier).ToList());
                }
                if (DbContext.CustomDataSourceSettings.Count() > 0)
                {
                    dataSources.AddRange(DbContext.CustomDataSourceSettings.AsEnumerable().Select((p) => "CUSTOM." + p.Identifier.ToString()));
                }
            }
            return dataSources;
        }
        /// <summary>
        /// After the empty entry, only PLC settings using the MC or FINS protocol can act as
        /// triggers.
        /// </summary>
        private List<string> GetTriggerSources()
        {
            if (triggerSources.Count == 0)
            {
                triggerSources.Add("");
                triggerSources.AddRange(DbContext.PlcSettings.Where((p) => p.Protocol == "MCプロトコル").Select((p)=> "PLC-MC." + p.Identifier).ToList());
                triggerSources.AddRange(DbContext.PlcSettings.Where((p) => p.Protocol == "FINSプロトコル").Select((p) => "PLC-FINS." + p.Identifier).ToList());
            }
            return triggerSources;
        }
        /// <summary>
        /// This list is not cached, so DisplayMessages queries ConvertSettings once per allocation.
        /// </summary>
        private List<string> GetConvertSources()
        {
            List<string> convertSources = new List<string>();
            convertSources.Add("");
            convertSources.AddRange(DbContext.ConvertSettings.Select((p) => "CONVERT." + p.Identifier).ToList());
            return convertSources;
        }
        /// <summary>
        /// Custom history sources share the "CUSTOM." prefix with custom data sources, but they
        /// come from a separate table.
        /// </summary>
        private List<string> GetHistoryDataSources()
        {
            if (historyDataSources.Count == 0)
            {
                historyDataSources.Add("DEFAULT");
                if (DbContext.HistoryCustomDataSourceSettings.Count() > 0)
                {
                    historyDataSources.AddRange(DbContext.HistoryCustomDataSourceSettings.AsEnumerable().Select((p) => "CUSTOM." + p.Identifier.ToString()));
                }
            }
            return historyDataSources;
        }
    }
}
