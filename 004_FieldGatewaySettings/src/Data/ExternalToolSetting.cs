using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// Gatewayと一緒に起動する外部ツール
    /// </summary>
    public class ExternalToolSetting : Setting
    {
        [Display(Name = "ファイルパス")]
        public string FilePath { get; set; } = string.Empty;

        [Display(Name = "引数")]
        public string Parameters { get; set; } = string.Empty;

        /// <summary>
        /// ログの最大保存容量(MB)
        /// </summary>
        [Display(Name = "ログの最大保存容量(MB)")]
        public uint LogSize { get; set; } = 10;
    }
}
