/*
 * Holds the parameters of an event entry, all tagged with the DataTable target. The defaults place
 * events under Types/EventTypes/ beneath Objects/Server, and the source, trigger and fixed values
 * start as empty strings rather than null.
 */
using FieldGatewaySettings.Data;
using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    public class UaEventSetting : Setting
    {
        [Display(Name = "履歴保存数")]
        [Parameter(Target = "DataTable")]
        public uint HistoryMax { get; set; }

        [Display(Name = "ブラウズパス")]
        [Parameter(Target = "DataTable")]
        public string BrowsePath { get; set; } = "Types/EventTypes/";

        [Display(Name = "所属")]
        [Parameter(Target = "DataTable")]
        public string Parent { get; set; } = "Objects/Server";

        [Display(Name = "データソース")]
        [Parameter(Target = "DataTable")]
        public string DataSource { get; set; } = string.Empty;

        [Display(Name = "トリガソース")]
        [Parameter(Target = "DataTable")]
        public string TriggerSource { get; set; } = string.Empty;

        [Display(Name = "トリガー値")]
        [Parameter(Target = "DataTable")]
        public string TriggerValue { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to 10, and its label gives the unit as seconds, while HistoryMax defaults to 0.
        /// </summary>
        [Display(Name = "マスク期間(s)")]
        [Parameter(Target = "DataTable")]
        public uint Duration { get; set; } = 10;

        [Display(Name = "固定値")]
        [Parameter(Target = "DataTable")]
        public string FixedValue { get; set; } = string.Empty;
    }
}
