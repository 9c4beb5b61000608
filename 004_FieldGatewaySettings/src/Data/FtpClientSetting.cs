using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// FTPクライアント
    /// </summary>
    public class FtpClientSetting : Setting
    {
        [Display(Name = "IPアドレス")]
        public string IpAddress { get; set; } = string.Empty;

        [Display(Name = "フィルタリング")]
        public string Pattern { get; set; } = "*";

        [Display(Name = "接続先フォルダ")]
        public string TargetDirectory { get; set; } = "/";

        [Display(Name = "ローカルフォルダ")]
        public string LocalDirectory { get; set; } = string.Empty;
    }
}
