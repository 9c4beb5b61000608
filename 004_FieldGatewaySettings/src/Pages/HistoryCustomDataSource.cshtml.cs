using FieldGatewaySettings.Data;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc.RazorPages;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Options;

namespace FieldGatewaySettings.Pages
{
    /// <summary>
    /// 独自ヒストリデータソース設定画面クラス
    /// </summary>
    [Authorize(Roles = "Administrator")]
    public class HistoryCustomDataSourceModel : SettingsModel<HistoryCustomDataSourceModel, HistoryCustomDataSourceSetting>
    {
        /// <summary>
        /// 独自ヒストリデータソース設定画面クラスのコンストラクタです。
        /// </summary>
        /// <param name="logger">ロガー</param>
        /// <param name="dbContext">データベース</param>
        /// <param name="options">オプション設定</param>
        public HistoryCustomDataSourceModel(ILogger<HistoryCustomDataSourceModel> logger, ApplicationDbContext dbContext, IOptions<AppConfiguration> options)
            : base(logger, dbContext, options)
        {
        }
    }
}
