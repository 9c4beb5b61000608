using System;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 画面に表示する証明書の情報
    /// </summary>
    public class Certificate
    {
        public string FileName { get; set; }

        public string Issuer { get; set; }

        public DateTime Register { get; set; }

        public DateTime Expiry { get; set; }

        /// <summary>
        /// Trusted、Rejected、Revoked
        /// </summary>
        public string Status { get; set; }

        public string Description { get; set; }
    }
}
