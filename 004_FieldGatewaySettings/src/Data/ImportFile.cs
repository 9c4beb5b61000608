using System;

namespace FieldGatewaySettings.Data
{
    /// <summary>
    /// 取り込んだファイルの情報
    /// </summary>
    public class ImportFile
    {
        public int Id { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        /// <summary>
        /// 登録日時
        /// </summary>
        public DateTime Register { get; set; }

        /// <summary>
        /// ファイルの作成日時
        /// </summary>
        public DateTime Generate { get; set; }
    }
}
