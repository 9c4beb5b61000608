using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 証明書ファイルの収納先と説明
    /// </summary>
    public class CertificateSetting : Setting
    {
        [Display(Name = "フォルダパス")]
        public string FilePath { get; set; }

        [Display(Name = "ファイル名")]
        public string FileName { get; set; }
    }
}
