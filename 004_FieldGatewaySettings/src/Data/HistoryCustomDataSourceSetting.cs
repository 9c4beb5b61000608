namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 独自ヒストリデータソース
    /// </summary>
    public class HistoryCustomDataSourceSetting : Setting
    {
    }
}
