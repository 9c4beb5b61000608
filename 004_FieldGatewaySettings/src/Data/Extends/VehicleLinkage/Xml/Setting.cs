using System.Xml;
using System.Xml.Serialization;


namespace FieldGatewaySettings.Data.Extends.VehicleLinkage.Xml
{
    /// <summary>
    /// 設定情報
    /// </summary>
    public class Setting
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string? Name { get; set; }

        /// <summary>
        /// 値
        /// </summary>
        public string? Value { get; set; }
    }
}
