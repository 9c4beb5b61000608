namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// アドレス空間XMLファイル
    /// </summary>
    public class AddressSpace : ImportFile
    {
    }
}
