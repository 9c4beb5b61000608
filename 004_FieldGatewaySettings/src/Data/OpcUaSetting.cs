using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// OPC UAサーバー接続
    /// </summary>
    public class OpcUaSetting : Setting
    {
        [Display(Name = "エンドポイント")]
        public string EndPoint { get; set; } = "opc.tcp://";

        [Display(Name = "ブラウズパス")]
        public string BrowsePath { get; set; } = "Objects/";

        [Display(Name = "セキュリティモード")]
        public string SecurityMode { get; set; } = "None";

        [Display(Name = "セキュリティポリシー")]
        public string SecurityPolicy { get; set; } = "None";
    }
}
