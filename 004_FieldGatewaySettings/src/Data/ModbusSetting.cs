using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// Modbus接続
    /// </summary>
    public class ModbusSetting : Setting
    {
        [Display(Name = "IPアドレス")]
        public string IpAddress { get; set; } = string.Empty;

        [Display(Name = "ポート番号")]
        public int Port { get; set; } = 502;

        [Display(Name = "アドレス")]
        public int ReadAddress { get; set; }

        [Display(Name = "レジスタ種別")]
        public string RegisterType { get; set; } = "HoldingRegisters";
    }
}
