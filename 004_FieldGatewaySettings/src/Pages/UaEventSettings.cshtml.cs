/*
 * Lists the configured data sources for an Administrator-only OPC UA event settings page and
 * checks every stored event setting for errors. Two GET handlers return the same JSON list of
 * source names. The list is built from the PLC, Modbus, CSV and OPC UA setting tables, and each
 * name gets a prefix for its kind. DisplayMessages overrides the base page's check: it reads every
 * UaEventSetting row and adds one danger message for each rule a row breaks.
 */
namespace FieldGatewaySettings.Pages;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Options;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using FieldGatewaySettings.Data;
using NLog;

[Authorize(Roles = "Administrator")]
public class UaEventSettingsModel : SettingsModel<UaEventSettingsModel, UaEventSetting>
{
    public UaEventSettingsModel(ILogger<UaEventSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options) : base(logger, dbContext, options)
    {
    }

    /// <summary>
    /// Razor Pages sends a GET with handler=TriggerSource here, and the list comes back serialized
    /// as a JSON array of strings.
    /// </summary>
    public IActionResult OnGetTriggerSource()
    {
        return new JsonResult(GetTriggerSources());
    }

    public IActionResult OnGetDataSource()
    {
        return new JsonResult(GetDataSources());
    }

    /// <summary>
    /// Entries come in a fixed order: PLC-MC, PLC-FINS, MODBUS, CSV, then OPCUA, each as prefix
    /// plus Identifier, for example "MODBUS." followed by the row's Identifier. The lists of both
    /// handlers are built the same way.
    /// </summary>
    private List<string> GetTriggerSources()
    {
        List<string> ret = new();
        // The Count check is a separate database query. An empty table would add nothing even
        // without it.
        if (DbContext.PlcSettings.Count() > 0)
        {
            // PLC rows whose Protocol matches neither of the two strings are left out of the list.
            ret.AddRange(DbContext.PlcSettings.Where(p => p.Protocol == "MCプロトコル").Select(p => "PLC-MC." + p.Identifier).ToList());
        }
        if (DbContext.PlcSettings.Count() > 0)
        {
            ret.AddRange(DbContext.PlcSettings.Where(p => p.Protocol == "FINSプロトコル").Select(p => "PLC-FINS." + p.Identifier).ToList());
        }
        if (DbContext.ModbusSettings.Count() > 0)
        {
            ret.AddRange(DbContext.ModbusSettings.Select(p => "MODBUS." + p.Identifier));
        }
        if (DbContext.CsvSettings.Count() > 0)
        {
            // AsEnumerable loads every CSV row into memory before filtering. The exact GetType
            // comparison drops rows whose runtime type is derived from CsvSetting.
            ret.AddRange(DbContext.CsvSettings.AsEnumerable().Where(s => s.GetType() == typeof(CsvSetting)).Select(p => "CSV." + p.Identifier.ToString()));
        }
        if (DbContext.OpcUaSettings.Count() > 0)
        {
            ret.AddRange(DbContext.OpcUaSettings.Select(p => "OPCUA." + p.Identifier));
        }

        return ret;
    }

    private List<string> GetDataSources()
    {
        List<string> ret = new();
        if (DbContext.PlcSettings.Count() > 0)
        {
            ret.AddRange(DbContext.PlcSettings.Where(p => p.Protocol == "MCプロトコル").Select(p => "PLC-MC." + p.Identifier).ToList());
        }
        if (DbContext.PlcSettings.Count() > 0)
        {
            ret.AddRange(DbContext.PlcSettings.Where(p => p.Protocol == "FINSプロトコル").Select(p => "PLC-FINS." + p.Identifier).ToList());
        }
        if (DbContext.ModbusSettings.Count() > 0)
        {
            ret.AddRange(DbContext.ModbusSettings.Select(p => "MODBUS." + p.Identifier));
        }
        if (DbContext.CsvSettings.Count() > 0)
        {
            ret.AddRange(DbContext.CsvSettings.AsEnumerable().Where(s => s.GetType() == typeof(CsvSetting)).Select(p => "CSV." + p.Identifier.ToString()));
        }
        if (DbContext.OpcUaSettings.Count() > 0)
        {
            ret.AddRange(DbContext.OpcUaSettings.Select(p => "OPCUA." + p.Identifier));
        }

        return ret;
    }

    /// <summary>
    /// Returns true when any row breaks any rule. Checking does not stop at the first failure, so
    /// one row can add several messages. For example, an empty BrowsePath adds both the "empty"
    /// message and the "must start with Types/EventTypes/" message.
    /// </summary>
    protected override bool DisplayMessages()
    {
        var error = false;
        var query = DbContext.UaEventSettings.AsEnumerable();
        foreach (var app in query)
        {
            if (string.IsNullOrEmpty(app.BrowsePath))
            {
                AddDangerMessage("ブラウズパスを空にすることはできません。識別子：" + app.Identifier.ToString());
                error = true;
            }
            if (string.IsNullOrEmpty(app.Parent))
            {
                AddDangerMessage("所属を空にすることはできません。識別子：" + app.Identifier.ToString());
                error = true;
            }
            if (string.IsNullOrEmpty(app.TriggerValue))
            {
                AddDangerMessage("トリガー値を空にすることはできません。識別子：" + app.Identifier.ToString());
                error = true;
            }
            // A null BrowsePath is reported here as well, as an empty one is. Seventeen is the length
            // of "Types/EventTypes/", so shorter paths fail before Substring can go out of range.
            if (app.BrowsePath == null || app.BrowsePath.Length < 17 || !app.BrowsePath.Substring(0, 17).Equals("Types/EventTypes/"))
            {
                AddDangerMessage("ブラウズパスは\"Types/EventTypes/\"で開始する必要があります。識別子：" + app.Identifier.ToString());
                error = true;
            }
            // A non-empty DataSource must start with "Objects/". A value shorter than eight
            // characters fails the length test, so Substring never runs on it.
            if (!string.IsNullOrEmpty(app.DataSource))
            {
                if (app.DataSource.Length < 8 || !app.DataSource.Substring(0, 8).Equals("Objects/"))
                {
                    AddDangerMessage("データソースは\"Objects/\"で開始する必要があります。識別子：" + app.Identifier.ToString());
                    error = true;
                }
            }
            else
            {
                // When there is no DataSource, a FixedValue is required in its place.
                if (string.IsNullOrEmpty(app.FixedValue))
                {
                    AddDangerMessage("データソースを指定しない場合、固定値に値を設定してください。識別子：" + app.Identifier.ToString());
                    error = true;
                }
            }
            // A null TriggerSource is reported as an empty one is. Eight is the length of "Objects/".
            if (app.TriggerSource == null || app.TriggerSource.Length < 8 || !app.TriggerSource.Substring(0, 8).Equals("Objects/"))
            {
                AddDangerMessage("トリガーソースは\"Objects/\"で開始する必要があります。識別子：" + app.Identifier.ToString());
                error = true;
            }
            // A Duration of exactly zero is also rejected.
            if (app.Duration <= 0)
            {
                AddDangerMessage("監視周期に0s以下の値は指定できません。識別子：" + app.Identifier.ToString());
                error = true;
            }
        }

        return error;
    }
}
