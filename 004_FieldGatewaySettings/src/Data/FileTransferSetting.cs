using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 監視フォルダのファイル転送
    /// </summary>
    public class FileTransferSetting : Setting
    {
        [Display(Name = "フィルタリング")]
        public string Pattern { get; set; } = "*";

        [Display(Name = "監視フォルダ")]
        public string TargetDirectory { get; set; } = string.Empty;

        [Display(Name = "バックアップフォルダ")]
        public string BackupDirectory { get; set; } = string.Empty;

        [Display(Name = "クライアント")]
        public string Client { get; set; } = string.Empty;

        /// <summary>
        /// 削除時間(分)
        /// </summary>
        [Display(Name = "削除時間(分)")]
        public int Remove { get; set; } = 60;
    }
}
