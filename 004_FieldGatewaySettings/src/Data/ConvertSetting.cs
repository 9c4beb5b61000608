using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// データ変換プリセット
    /// </summary>
    public class ConvertSetting : Setting
    {
        /// <summary>
        /// 変換の識別子を:で区切った並び(例: "1:2:3")
        /// </summary>
        [Display(Name = "変換フィルタリング")]
        public string Filters { get; set; } = string.Empty;
    }
}
