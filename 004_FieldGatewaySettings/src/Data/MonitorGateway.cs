namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 一覧に表示するGatewayの状態
    /// </summary>
    public class MonitorGateway
    {
        public int? Id { get; set; }

        public string Host { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string EndPoint { get; set; }

        /// <summary>
        /// 稼働中、停止中、停止要求中、取得失敗
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// 稼働期限、またはライセンスの状態
        /// </summary>
        public string Expiry { get; set; }
    }
}
