namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 独自データソース
    /// </summary>
    public class CustomDataSourceSetting : Setting
    {
    }
}
