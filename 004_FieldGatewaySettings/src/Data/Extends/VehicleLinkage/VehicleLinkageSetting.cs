namespace FieldGatewaySettings.Data.Extends.VehicleLinkage
{
    /// <summary>
    /// VehicleLinkageTool2の設定ファイルデータモデルVehicleLinkageSetting.xml）
    /// </summary>
    public class VehicleLinkageSetting : Setting
    {
        /// <summary >
        /// カテゴリー
        /// </summary >
        public string Category { get; set; } = string.Empty;

        /// <summary >
        /// プロパティー
        /// </summary >
        public string Property { get; set; } = string.Empty;

        /// <summary >
        /// 値
        /// </summary >
        public string Value { get; set; } = string.Empty;

        /// <summary >
        /// 型
        /// </summary >
        public string Type { get; set; } = string.Empty;
    }
}
