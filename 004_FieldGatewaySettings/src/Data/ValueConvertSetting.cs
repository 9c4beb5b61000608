/*
 * Holds a before/after value pair and a fallback for conversion; it has no Parameter targets, and
 * it overrides Identifier to start at 1000.
 */
using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    public class ValueConvertSetting : Setting
    {
        [Display(Name = "変換前の値")]
        public string? Previous { get; set; }

        [Display(Name = "変換後の値")]
        public string? Following { get; set; }

        [Display(Name = "デフォルト値")]
        public string DefaultValue { get; set; } = string.Empty;

        [Display(Name = "識別子")]
        public override int Identifier { get; set; } = 1000;
    }
}
