/*
 * Describes a spreadsheet source with a file path, sheet name and starting cell, each labelled for
 * display and tagged with a Parameter target; the constructor narrows the inherited Pattern to
 * .xlsx files.
 */
using FieldGatewaySettings.Data;
using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    public class SpreadSheetSetting : FileTransferSetting
    {
        [Display(Name = "ファイルパス")]
        [Parameter(Target = "Settings")]
        public string FilePath { get; set; } = "c:\\";

        [Display(Name = "シート名")]
        [Parameter(Target = "DataTable")]
        public string SheetName { get; set; } = "Sheet1";

        [Display(Name = "読込セル")]
        [Parameter(Target = "DataTable")]
        public string Cell { get; set; } = "A1";

        public SpreadSheetSetting()
        {
            Pattern = "*.xlsx";
        }
    }
}
