using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// ノードへのデータソースの割り当て
    /// </summary>
    public class AllocationSetting : Setting
    {
        [Display(Name = "ブラウズパス")]
        public string BrowsePath { get; set; } = "Objects/";

        [Display(Name = "データソース")]
        public string DataSource { get; set; } = string.Empty;

        [Display(Name = "トリガソース")]
        public string TriggerSource { get; set; } = string.Empty;

        [Display(Name = "データ変換プリセット")]
        public string ConvertSource { get; set; } = string.Empty;

        /// <summary>
        /// 監視周期(ms)
        /// </summary>
        [Display(Name = "監視周期(ms)")]
        public uint Duration { get; set; } = 1000;

        [Display(Name = "履歴ソース")]
        public string HistoryDataSource { get; set; } = "DEFAULT";
    }
}
