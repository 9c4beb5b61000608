using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// C#スクリプトで実行するメソッド
    /// </summary>
    public class MethodSetting : Setting
    {
        [Display(Name = "ブラウズパス")]
        public string BrowsePath { get; set; } = "Objects/";

        [Display(Name = "スクリプトファイルパス")]
        public string FilePath { get; set; } = string.Empty;
    }
}
