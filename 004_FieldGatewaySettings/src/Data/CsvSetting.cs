using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 監視フォルダのCSVファイルの読込
    /// </summary>
    public class CsvSetting : FileTransferSetting
    {
        [Display(Name = "日時フォーマット")]
        public string DateTimeFormat { get; set; } = "*";

        [Display(Name = "読込行")]
        public string ReadRows { get; set; } = "*";

        [Display(Name = "列番号")]
        public int Colmun { get; set; } = 1;
    }
}
