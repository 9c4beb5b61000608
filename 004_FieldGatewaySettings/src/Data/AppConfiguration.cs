namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// appsettings.jsonのAppConfigurationセクション(各パス)
    /// </summary>
    public class AppConfiguration
    {
        public string GatewayPath { get; set; }

        public string RequestDirectory { get; set; }

        public string AddressSpaceDirectory { get; set; }

        public string PkiDirectory { get; set; }

        public string LicensePath { get; set; }

        public string GatewayLogDirectory { get; set; }

        public string GatewaySettingsLogDirectory { get; set; }

        public string ExVehicleLinkageDirectory { get; set; }
    }
}
