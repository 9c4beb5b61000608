using System;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 設定値の出力先("Settings"または"DataTable")
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ParameterAttribute : Attribute
    {
        public string Target { get; set; }
    }
}
