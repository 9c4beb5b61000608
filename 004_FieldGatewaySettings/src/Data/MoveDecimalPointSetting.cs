namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 小数点位置移動
    /// </summary>
    public class MoveDecimalPointSetting : Setting
    {
    }
}
