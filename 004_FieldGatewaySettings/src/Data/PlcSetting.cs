using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// PLC接続(MCプロトコルまたはFINSプロトコル)
    /// </summary>
    public class PlcSetting : Setting
    {
        [Display(Name = "IPアドレス")]
        public string IpAddress { get; set; } = string.Empty;

        [Display(Name = "ポート番号")]
        public int Port { get; set; } = 5000;

        [Display(Name = "動作プロトコル")]
        public string Protocol { get; set; } = "MCプロトコル";

        [Display(Name = "通信方式")]
        public string CommunicationType { get; set; } = "TCP/IP";

        [Display(Name = "対応フレーム")]
        public string Frame { get; set; } = "3Eフレーム";

        [Display(Name = "デバイス種別")]
        public string Device { get; set; } = "[D]データレジスタ";

        [Display(Name = "アドレス")]
        public string ReadAddress { get; set; } = "0";

        [Display(Name = "読込種別")]
        public string Type { get; set; } = "[INT]整数符号あり";

        [Display(Name = "読込サイズ")]
        public int Size { get; set; } = 2;

        [Display(Name = "バイトオーダー")]
        public string ByteOrder { get; set; } = "BigEndian(abcd->abcd)";
    }
}
