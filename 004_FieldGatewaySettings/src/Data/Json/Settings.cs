/*
 * Maps the settings JSON file onto properties and reads or writes it. Load builds and returns a
 * separate instance instead of filling the one it is called on, so callers must keep its return
 * value. Save converts the object into a JObject and hands it to the overload, which creates the
 * folder and writes the text with retries. That overload also accepts any JObject the caller has
 * prepared.
 */
namespace FieldGatewaySettings.Data.Json
{
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    public class Settings
    {
        /// <summary>
        /// The JSON key is one flat name that contains dots, not a nested path.
        /// </summary>
        [JsonProperty("HistoricalIfId.ODBC.1.Connection")]
        public string HistoricalIfODBCConnection { get; set; }

        [JsonProperty("EventHistoricalIfId")]
        public string EventHistoricalIfId { get; set; }

        [JsonProperty("DllPath")]
        public string DllPath { get; set; }

        [JsonProperty("DllEntry")]
        public string DllEntry { get; set; }

        [JsonProperty("FilePath")]
        public string FilePath { get; set; }

        [JsonProperty("UserStorePath")]
        public string UserStorePath { get; set; }

        // Settingの読み込み
        public Settings Load(string path)
        {
            // A missing file is not an error; the caller gets null strings and empty lists.
            if (!File.Exists(path))
            {
                return new Settings();  //空のインスタンスを返す
            }

            Settings instance;
            var attempts = 0;

            // Retries every 500 ms, ten times at most, until the read and parse succeed; the last
            // failure, such as a malformed or locked file, is thrown to the caller.
            while (true)
            {
                try
                {
                    using (var reader = new StreamReader(path))
                    {
                        // The break is inside the using block, so the reader is disposed before
                        // the loop exits.
                        instance = JsonConvert.DeserializeObject<Settings>(reader.ReadToEnd());
                        break;
                    }
                }
                catch (Exception) when (++attempts < 10)
                {                   
                    Thread.Sleep(500);
                }
            }

            return instance;
        }

        // Settingの書き出し
        public void Save(string path)
        {
            // Newtonsoft's default null handling writes unset strings as null, unlike
            // DataTable.Save, which omits them.
            string json = JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
            var jObject = JObject.Parse(json);
            Save(path, jObject);
        }

        public void Save(string path, JObject jObject)
        {
            //ディレクトリが存在しない場合は作成する
            var dir = System.IO.Path.GetDirectoryName(path);
            // This check runs once, outside the retry loop, so a failure to create the folder is
            // thrown at once without retries.
            if (!string.IsNullOrEmpty(dir) && !System.IO.Directory.Exists(dir))
            {
                System.IO.Directory.CreateDirectory(dir);
            }

            bool success = false;
            var attempts = 0;
            while (success == false)
            {
                try
                {
                    // Passing false overwrites the file, and JObject.ToString emits indented JSON,
                    // so each attempt replaces the whole file.
                    using (var writer = new StreamWriter(path, false))
                    {
                        writer.Write(jObject.ToString());
                    }
                }
                catch (Exception) when (++attempts < 10)
                {
                    // Retries every 500 ms, ten times at most; the last failure is thrown to the
                    // caller.
                    Thread.Sleep(500);
                    continue;
                }

                success = true;
            }
        }

        [JsonProperty("AddressSpace")]
        public List<string> AddressSpace { get; set; } = new List<string>();

        [JsonProperty("XMLImportFile")]
        public List<string> XMLImportFile { get; set; } = new List<string>();

        [JsonProperty("XMLCreateFile")]
        public List<string> XMLCreateFile { get; set; } = new List<string>();

        [JsonProperty("BASEImportFile")]
        public List<string> BASEImportFile { get; set; } = new List<string>();

        [JsonProperty("JSONCreateFile")]
        public List<string> JSONCreateFile { get; set; } = new List<string>();

        [JsonProperty("DataTableFile")]
        public List<string> DataTableFile { get; set; } = new List<string>();

        [JsonProperty("DataIfId")]
        public List<string> DataIfId { get; set; } = new List<string>();

        [JsonProperty("HistoricalIfId")]
        public List<string> HistoricalIfId { get; set; } = new List<string>();
    }
}
