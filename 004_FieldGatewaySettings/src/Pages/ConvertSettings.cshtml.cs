/*
 * Serves the conversion-settings page. Presets are edited through the inherited settings grid, and
 * four more AgGrid instances hold the value-replacement, decimal-point, bitwise and arithmetic
 * rows that a preset's filters name by identifier. Each named handler forwards to the matching
 * grid. Every identifier edit first goes through DupulicateIdentifilers, which checks the new
 * number against all five tables, so an identifier is unique across presets and conversion rows
 * together. A preset filters edit is also run through HasMixedArithmeticMode, which looks up the
 * arithmetic mode of each listed identifier and rejects a preset that would combine more than one
 * mode.
 */
using System.Linq.Expressions;
using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Pages
{
  /// <summary>
  /// コンバート設定を処理するコードビハインドです
  /// </summary>
  [Authorize(Roles = "Administrator")]
  public class ConvertSettingsModel : SettingsModel<ConvertSettingsModel, ConvertSetting>
  {
    /// <summary>
    /// There is one grid per conversion table. Besides serving its own handlers, each grid's
    /// Settings is read by DupulicateIdentifilers to gather every identifier already in use.
    /// </summary>
    private readonly AgGrid<ConvertSettingsModel, ValueConvertSetting> valueConvertGrid;
    private readonly AgGrid<ConvertSettingsModel, MoveDecimalPointSetting> moveDecimalPointGrid;
    private readonly AgGrid<ConvertSettingsModel, BitwiseSetting> bitwiseGrid;
    private readonly AgGrid<ConvertSettingsModel, ArithmeticSetting> arithmeticGrid;

    /// <summary>
    /// コンストラクターです
    /// </summary>
    /// <param name="logger">ロガー</param>
    /// <param name="dbContext">データベースコンテキスト</param>
    /// <param name="options">アプリ設定</param>
    public ConvertSettingsModel(ILogger<ConvertSettingsModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options) : base(logger, dbContext, options)
    {
      // The grids are built here, before any handler runs, because every handler below and the
      // identifier check depend on them. All four share the page's logger and database context and
      // get this page as owner.
      valueConvertGrid = new AgGrid<ConvertSettingsModel, ValueConvertSetting>(logger, dbContext, this, "ValueConvert");
      moveDecimalPointGrid = new AgGrid<ConvertSettingsModel, MoveDecimalPointSetting>(logger, dbContext, this, "MoveDecimalPoint");
      bitwiseGrid = new AgGrid<ConvertSettingsModel, BitwiseSetting>(logger, dbContext, this, "Bitwise");
      arithmeticGrid = new AgGrid<ConvertSettingsModel, ArithmeticSetting>(logger, dbContext, this, "Arithmetic");
    }

    protected override string MessageKeyPrefix => "Preset";

    /// <summary>
    /// Model binding fills each file from the posted form field of the same name. Each import
    /// handler reads only its own property, so on that request the other three are null.
    /// </summary>
    [BindProperty]
    public IFormFile ValueConvertCsv { get; set; }
    [BindProperty]
    public IFormFile MoveDecimalPointCsv { get; set; }
    [BindProperty]
    public IFormFile BitwiseCsv { get; set; }
    [BindProperty]
    public IFormFile ArithmeticCsv { get; set; }

    /// <summary>
    /// メッセージを表示します
    /// </summary>
    /// <returns>true=メッセージを表示しました、false=表示しない</returns>
    protected override bool DisplayMessages()
    {
      // Every preset with non-blank filters is checked, and the loop keeps going after a hit. Each
      // offending preset gets its own message prefixed with its identifier, while presets with
      // blank filters are skipped.
      var hasErrors = false;

      // 混在モード検査（同一プリセット内で累積と再計算が混在 → NG）
      foreach (var preset in Settings.Where(s => !string.IsNullOrWhiteSpace(s.Filters)))
      {
        if (HasMixedArithmeticMode(preset.Filters, out var errorMessage))
        {
          AddDangerMessage($"プリセット識別子:{preset.Identifier} - {errorMessage}");
          hasErrors = true;
        }
      }

      return hasErrors;
    }


    #region Get Data

    /// <summary>
    /// ValueConvert用の値を取得するときに呼び出されます
    /// </summary>
    /// <returns>ValueConvert用の値</returns>
    public JsonResult OnGetDataValueConvert()
    {
      // Named handlers follow the Razor Pages convention OnGet{Handler}, so this one answers a GET
      // with handler=DataValueConvert. Every handler in this section is reached the same way.
      return valueConvertGrid.OnGetData();
    }

    /// <summary>
    /// 新規行を追加するときに呼び出されます
    /// </summary>
    /// <returns>追加した行</returns>
    public JsonResult OnGetCreateValueConvert()
    {
      return valueConvertGrid.OnGetCreate();
    }

    /// <summary>
    /// 行を更新するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <param name="field">更新するフィールド</param>
    /// <param name="newValue">更新値</param>
    /// <returns>更新した行</returns>
    public JsonResult OnGetUpdateValueConvert(int id, string field, string newValue)
    {
      // Only edits of the identifier field are checked here; any other field goes straight to the
      // grid.
      if (DupulicateIdentifilers(field, newValue))
      {
        // When the identifier is rejected, nothing is written and the whole value-replacement
        // table is returned in place of the updated row.
        return new JsonResult(DbContext.ValueConvertSettings);
      }
      return valueConvertGrid.OnGetUpdate(id, field, newValue);
    }

    /// <summary>
    /// 行を削除するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteValueConvert(int id)
    {
      return valueConvertGrid.OnGetDelete(id);
    }


    /// <summary>
    /// 全行を削除するときに呼び出されます
    /// </summary>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteAllValueConvert()
    {
      return valueConvertGrid.OnGetDeleteAll();
    }

    /// <summary>
    /// CSVインポートボタンを押したときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnPostImportCsvValueConvert()
    {
      // The grid processes the uploaded file. The redirect then turns the response into a GET of
      // the page, so refreshing the browser does not post the file again.
      valueConvertGrid.OnPostImportCsv(ValueConvertCsv);
      return RedirectToPage("/ConvertSettings");
    }

    /// <summary>
    /// MoveDecimalPoint用の値を取得するときに呼び出されます
    /// </summary>
    /// <returns>MoveDecimalPoint用の値</returns>
    public JsonResult OnGetDataMoveDecimalPoint()
    {
      return moveDecimalPointGrid.OnGetData();
    }

    /// <summary>
    /// 新規行を追加するときに呼び出されます
    /// </summary>
    /// <returns>追加した行</returns>
    public JsonResult OnGetCreateMoveDecimalPoint()
    {
      return moveDecimalPointGrid.OnGetCreate();
    }

    /// <summary>
    /// 行を更新するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <param name="field">更新するフィールド</param>
    /// <param name="newValue">更新値</param>
    /// <returns>更新した行</returns>
    public JsonResult OnGetUpdateMoveDecimalPoint(int id, string field, string newValue)
    {
      if (DupulicateIdentifilers(field, newValue))
      {
        // This is the same rejection path as the value-replacement handler, but it returns the
        // whole decimal-point table.
        return new JsonResult(DbContext.MoveDecimalPointSettings);
      }
      return moveDecimalPointGrid.OnGetUpdate(id, field, newValue);
    }

    /// <summary>
    /// 行を削除するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteMoveDecimalPoint(int id)
    {
      return moveDecimalPointGrid.OnGetDelete(id);
    }


    /// <summary>
    /// 全行を削除するときに呼び出されます
    /// </summary>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteAllMoveDecimalPoint()
    {
      return moveDecimalPointGrid.OnGetDeleteAll();
    }

    /// <summary>
    /// CSVインポートボタンを押したときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnPostImportCsvMoveDecimalPoint()
    {
      moveDecimalPointGrid.OnPostImportCsv(MoveDecimalPointCsv);
      return RedirectToPage("/ConvertSettings");
    }

    /// <summary>
    /// Bitwise用の値を取得するときに呼び出されます
    /// </summary>
    /// <returns>Bitwise用の値</returns>
    public JsonResult OnGetDataBitwise()
    {
      return bitwiseGrid.OnGetData();
    }

    /// <summary>
    /// 新規行を追加するときに呼び出されます
    /// </summary>
    /// <returns>追加した行</returns>
    public JsonResult OnGetCreateBitwise()
    {
      return bitwiseGrid.OnGetCreate();
    }

    /// <summary>
    /// 行を更新するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <param name="field">更新するフィールド</param>
    /// <param name="newValue">更新値</param>
    /// <returns>更新した行</returns>
    public JsonResult OnGetUpdateBitwise(int id, string field, string newValue)
    {
      if (DupulicateIdentifilers(field, newValue))
      {
        // On a rejected identifier this returns the full bitwise table and leaves the stored row
        // unchanged.
        return new JsonResult(DbContext.BitwiseSettings);
      }
      return bitwiseGrid.OnGetUpdate(id, field, newValue);
    }

    /// <summary>
    /// 行を削除するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteBitwise(int id)
    {
      return bitwiseGrid.OnGetDelete(id);
    }

    /// <summary>
    /// 全行を削除するときに呼び出されます
    /// </summary>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteAllBitwise()
    {
      return bitwiseGrid.OnGetDeleteAll();
    }

    /// <summary>
    /// CSVインポートボタンを押したときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnPostImportCsvBitwise()
    {
      bitwiseGrid.OnPostImportCsv(BitwiseCsv);
      return RedirectToPage("/ConvertSettings");
    }

    /// <summary>
    /// Arithmetic用の値を取得するときに呼び出されます
    /// </summary>
    /// <returns>Arithmetic用の値</returns>
    public JsonResult OnGetDataArithmetic()
    {
      return arithmeticGrid.OnGetData();
    }

    /// <summary>
    /// 新規行を追加するときに呼び出されます
    /// </summary>
    /// <returns>追加した行</returns>
    public JsonResult OnGetCreateArithmetic()
    {
      return arithmeticGrid.OnGetCreate();
    }

    /// <summary>
    /// 行を更新するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <param name="field">更新するフィールド</param>
    /// <param name="newValue">更新値</param>
    /// <returns>更新した行</returns>
    public JsonResult OnGetUpdateArithmetic(int id, string field, string newValue)
    {
      // A change to an arithmetic row's Mode passes through here without the mixed-mode check. A
      // mix that results from it is found only by the preset scan in DisplayMessages.
      if (DupulicateIdentifilers(field, newValue))
      {
        return new JsonResult(DbContext.ArithmeticSettings);
      }
      return arithmeticGrid.OnGetUpdate(id, field, newValue);
    }

    /// <summary>
    /// 行を削除するときに呼び出されます
    /// </summary>
    /// <param name="id">行Id</param>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteArithmetic(int id)
    {
      return arithmeticGrid.OnGetDelete(id);
    }

    /// <summary>
    /// 全行を削除するときに呼び出されます
    /// </summary>
    /// <returns>削除の成否</returns>
    public JsonResult OnGetDeleteAllArithmetic()
    {
      return arithmeticGrid.OnGetDeleteAll();
    }

    /// <summary>
    /// CSVインポートボタンを押したときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnPostImportCsvArithmetic()
    {
      arithmeticGrid.OnPostImportCsv(ArithmeticCsv);
      return RedirectToPage("/ConvertSettings");
    }

    /// <summary>
    /// 一覧を更新したときに呼び出されます
    /// </summary>
    /// <param name="id">Id</param>
    /// <param name="field">カラム名</param>
    /// <param name="newValue">更新値</param>
    /// <returns>更新結果のJSON文字列</returns>
    public override JsonResult OnGetUpdate(int id, string field, string newValue)
    {
      // This override handles edits to the preset grid itself. The identifier check runs first, so
      // a rejected identifier never reaches the filters check.
      if (DupulicateIdentifilers(field, newValue))
      {
        // Returning the current data instead of applying the update keeps the stored row
        // unchanged. No page message is added for a duplicate, only the log entry written by
        // DupulicateIdentifilers.
        return base.OnGetData();
      }

      // 四則演算の同時指定チェック (同一プリセット内の混在をブロック)
      if (field == "filters" && HasMixedArithmeticMode(newValue, out var errorMessage))
      {
        AddDangerMessage(errorMessage);

        // 編集前の値を返して画面上の値を戻す
        return base.OnGetData();
      }

      // The edit reaches the base class only when both checks pass.
      return base.OnGetUpdate(id, field, newValue);
    }


    /// <summary>
    /// プリセット説明のボタンをクリックしたときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnGetPresetMessagePartial()
    {
      // Each explanation button loads a partial view by name; these handlers read no data.
      return Partial("_PresetMessagePartial");
    }

    /// <summary>
    /// 固定値置換説明のボタンをクリックしたときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnGetValueConvertMessagePartial()
    {
      return Partial("_ValueConvertMessagePartial");
    }

    /// <summary>
    /// 小数点位置移動説明のボタンをクリックしたときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnGetMoveDecimalPointMessagePartial()
    {
      return Partial("_MoveDecimalPointMessagePartial");
    }

    /// <summary>
    /// ビット演算説明のボタンをクリックしたときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnGetBitwiseMessagePartial()
    {
      return Partial("_BitwiseMessagePartial");
    }

    /// <summary>
    /// 四則演算説明のボタンをクリックしたときに呼び出されます
    /// </summary>
    /// <returns>ページ読み込み結果</returns>
    public IActionResult OnGetArithmeticMessagePartial()
    {
      return Partial("_ArithmeticMessagePartial");
    }


    /// <summary>
    /// 四則演算の計算モードが混在(同一プリセット内に Accumulate と Recompute が両方)していないかをチェックします。
    /// 混在した場合は true を返します。単一モードのみ、モード未指定のみ、新規データからの保存の場合は false を返します。
    /// </summary>
    /// <param name="filters">変換フィルタリング(例: "1:2:3")</param>
    /// <param name="errorMessage">エラーメッセージ</param>
    /// <returns>混在があった場合true</returns>
    private bool HasMixedArithmeticMode(string filters, out string errorMessage)
    {
      // The message is cleared first, so a caller always gets an empty message whenever false is
      // returned.
      errorMessage = string.Empty;

      if (string.IsNullOrWhiteSpace(filters))
      {
        return false;
      }

      // Entries are split on both the ASCII colon and the full-width colon, trimmed, and looked up
      // one at a time in ArithmeticSettings, one query per entry. Text that is not an integer,
      // identifiers with no arithmetic row and rows with a blank Mode all drop out. Example: if
      // rows 1 and 2 have mode A and row 3 has mode B, then "1:2" gives [A] and "1：3" gives [A,
      // B]. Distinct uses default string equality, so modes that differ only in case count as
      // different.
      var modes = filters.Split(new[] { ':', '：' }, System.StringSplitOptions.RemoveEmptyEntries)
          .Select(p => p.Trim())
          .Select(profile => int.TryParse(profile, out var identifier) ? DbContext.ArithmeticSettings.FirstOrDefault(s => s.Identifier == identifier)?.Mode : null)
          .Where(mode => !string.IsNullOrWhiteSpace(mode))
          .Select(mode => mode.Trim())
          .Distinct()
          .ToArray();

      // Zero or one distinct mode means no mix. This covers filters that name only non-arithmetic
      // rows.
      if (modes.Length <= 1)
      {
        return false;
      }

      errorMessage = "四則演算の計算モードが混在しています。Modes:" + string.Join(",", modes) + "。同一プリセット内では『累積計算』または『再計算（上書き）』のどちらか一方のみ指定してください。";
      Logger.LogWarning(errorMessage);
      return true;
    }

    /// <summary>
    /// 識別子を検査して重複するかどうか調べます
    /// </summary>
    /// <param name="field">識別子かどうか確認するために使用するフィールド名</param>
    /// <param name="newValue">識別子に設定しようとしている値</param>
    /// <returns>true=重複または許容できない値</returns>
    private bool DupulicateIdentifilers(string field, string newValue)
    {
      // Any other field returns false at once, so only identifier edits can be rejected here.
      if (field == "identifier")
      {
        // The list of taken identifiers covers presets and the rows of all four conversion tables,
        // which a preset's filters name by identifier.
        var identifilers = new List<int>(Settings.Select(s => s.Identifier).ToList());
        identifilers.AddRange(valueConvertGrid.Settings.Select(s => s.Identifier).ToList());
        identifilers.AddRange(moveDecimalPointGrid.Settings.Select(s => s.Identifier).ToList());
        identifilers.AddRange(bitwiseGrid.Settings.Select(s => s.Identifier).ToList());
        identifilers.AddRange(arithmeticGrid.Settings.Select(s => s.Identifier).ToList());

        // A value that is not an integer is rejected the same way as a duplicate, but nothing is
        // logged.
        if (!int.TryParse(newValue, out var identifier))
        {
          return true;
        }

        // The edited row's own identifier is also in the list, so re-entering a row's current
        // identifier counts as taken. Example: if rows 1 and 5 exist, setting any row to 5 returns
        // true and setting it to 6 returns false.
        if (identifilers.Contains(identifier))
        {
          Logger.LogInformation("既に同じ識別子がデータベースに登録されています。識別子を変更してください。識別子={0}", newValue);
          return true;
        }
      }
      return false;
    }
    #endregion
  }
}
