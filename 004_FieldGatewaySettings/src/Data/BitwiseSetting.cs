namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// ビット演算
    /// </summary>
    public class BitwiseSetting : Setting
    {
    }
}
