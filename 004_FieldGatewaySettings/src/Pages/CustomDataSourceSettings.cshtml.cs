using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Pages
{
  /// <summary>
  /// カスタム　データ　送信元　設定を処理するコードビハインドです
  /// </summary>
  [Authorize(Roles = "Administrator")]
  public class CustomDataSourceModel : SettingsModel<CustomDataSourceModel, CustomDataSourceSetting>
  {
    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="logger">ロガー</param>
    /// <param name="dbContext">データベースコンテキスト</param>
    /// <param name="options">アプリケーション設定</param>
    public CustomDataSourceModel(ILogger<CustomDataSourceModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options) : base(logger, dbContext, options)
    {
    }
  }
}
