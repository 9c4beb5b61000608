using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 四則演算
    /// </summary>
    public class ArithmeticSetting : Setting
    {
        /// <summary>
        /// 計算モード(累積計算または再計算)
        /// </summary>
        [Display(Name = "計算モード")]
        public string Mode { get; set; } = string.Empty;
    }
}
