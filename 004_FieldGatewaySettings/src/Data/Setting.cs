using System.ComponentModel.DataAnnotations;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// すべての設定の基底クラス
    /// </summary>
    public abstract class Setting
    {
        [Display(Name = "ID")]
        public int? Id { get; set; }

        [Display(Name = "識別子")]
        public virtual int Identifier { get; set; } = 1;

        [Display(Name = "名前")]
        public string Name { get; set; } = string.Empty;

        [Display(Name = "説明")]
        public string Description { get; set; } = string.Empty;
    }
}
