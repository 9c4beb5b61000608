using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// Gatewayの設定(Id 1はこのPCのGateway、それ以外は監視するGateway)
    /// </summary>
    public class GatewaySetting : Setting
    {
        [Display(Name = "ホスト名")]
        public string Host { get; set; } = string.Empty;

        [Display(Name = "エンドポイント")]
        public string EndPoint { get; set; } = string.Empty;

        [Display(Name = "ポート番号")]
        public uint Port { get; set; } = 4840;

        [Display(Name = "作業フォルダ")]
        public string CurrentFiles { get; set; } = string.Empty;

        /// <summary>
        /// ログの最大容量(MB)
        /// </summary>
        [Display(Name = "ログの最大容量(MB)")]
        public uint MaxLogCapacity { get; set; } = 100;

        [Display(Name = "システム情報を使用する")]
        public bool UseSystem { get; set; }

        [Display(Name = "匿名ログインを許可する")]
        public bool AllowAnonymousLogin { get; set; } = true;
    }
}
