/*
 * Carries a single IP address string as a plain settable property.
 */
namespace FieldGatewaySettings.Data.Json
{
    public class EndPoint
    {
        public string IpAddress { get; set; }
    }
}
