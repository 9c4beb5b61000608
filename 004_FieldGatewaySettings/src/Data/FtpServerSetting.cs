using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// FTPサーバー(Id 1はサーバー自身、それ以外はFTPユーザー)
    /// </summary>
    public class FtpServerSetting : Setting
    {
        [Display(Name = "ルートディレクトリ")]
        public string LocalDirectory { get; set; } = string.Empty;

        [Display(Name = "ユーザー名")]
        public string User { get; set; } = string.Empty;

        [Display(Name = "パスワード")]
        public string Password { get; set; } = string.Empty;
    }
}
