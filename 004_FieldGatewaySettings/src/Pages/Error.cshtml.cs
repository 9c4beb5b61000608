/*
 * Shows the error page with an identifier for the failed request. The response is marked so it is
 * never cached or stored, and the page skips antiforgery validation.
 */
using System.Diagnostics;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;

namespace FieldGatewaySettings.Pages
{
  /// <summary>
  /// エラー画面を処理するコードビハインドです
  /// </summary>
  [ResponseCache(Duration = 0, Location = ResponseCacheLocation.None, NoStore = true)]
  [IgnoreAntiforgeryToken]
  public class ErrorModel : PageModel
  {
    private readonly ILogger<ErrorModel> _logger;

    /// <summary>
    /// リクエストID
    /// </summary>
    public string RequestId { get; set; }

    /// <summary>
    /// リクエストIDを見せるかどうか
    /// </summary>
    public bool ShowRequestId => !string.IsNullOrEmpty(RequestId);

    /// <summary>
    /// コンストラクター
    /// </summary>
    public ErrorModel(ILogger<ErrorModel> logger)
    {
      _logger = logger;
    }

    /// <summary>
    /// ページ読み込みイベント
    /// </summary>
    public void OnGet()
    {
      // Uses the current diagnostic Activity id if there is one, otherwise the ASP.NET Core trace
      // identifier. ShowRequestId hides the identifier when the result is empty.
      RequestId = Activity.Current?.Id ?? HttpContext.TraceIdentifier;
    }
  }
}
