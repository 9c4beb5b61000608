using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// Gatewayのライセンス
    /// </summary>
    public class License
    {
        /// <summary>
        /// 承認、未登録、不正
        /// </summary>
        public string Status { get; private set; } = "未登録";

        /// <summary>
        /// 稼働期限
        /// </summary>
        public DateTime Expiry { get; private set; }

        /// <summary>
        /// ライセンスファイルを読み込みます。
        /// ライセンスの署名を検証する鍵はこのプログラムに含まれていないため、どのファイルも承認しません。
        /// </summary>
        /// <param name="path">ライセンスファイルのパス</param>
        /// <returns>true=承認、false=未登録または不正</returns>
        public bool Load(string path)
        {
            Status = File.Exists(path) ? "不正" : "未登録";
            return false;
        }

        /// <summary>
        /// このPCのMACアドレスの一覧を取得します。
        /// </summary>
        public List<string> GetPhysicalAddress()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => !string.IsNullOrEmpty(a))
                .ToList();
        }
    }
}
