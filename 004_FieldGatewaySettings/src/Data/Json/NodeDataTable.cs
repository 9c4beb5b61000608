/*
 * Defines the object graph that is saved as the data-table JSON document. DataTable holds lists of
 * node, trigger, event and method rows, and each row maps its properties to JSON keys through
 * JsonProperty. Node rows carry filters whose Value items have subclasses that add conversion,
 * rounding or bitwise fields. DataTable.Save serializes the whole graph with Newtonsoft.Json and
 * replaces the target file, retrying when the write fails.
 */
namespace FieldGatewaySettings.Data.Json
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Root of the document; each list is written under the key in its attribute, and a list left
    /// null is omitted by Save.
    /// </summary>
    public class DataTable
    {
        [JsonProperty("NodeDataTable")]
        public List<NodeDataTable> NodeDataTable { get; set; }

        [JsonProperty("TriggerDataTable")]
        public List<TriggerDataTable> TriggerDataTable { get; set; }

        [JsonProperty("EventTable")]
        public List<EventTable> EventTable { get; set; }

        [JsonProperty("MethodTable")]
        public List<MethodTable> MethodTable { get; set; }


        public void Load(string path)
        {
            throw new NotImplementedException("このメソッドは実装していません");
        }

        /// <summary>
        /// Retries every 500 ms, ten times at most, until the write succeeds; the last failure, such
        /// as a file that stays locked or a path that can never be written, is thrown to the caller.
        /// </summary>
        public void Save(string path)
        {
            bool success = false;
            // Incremented inside the catch filter: the first failure makes it 1 and retries, and
            // the tenth makes it 10, so the filter turns false and the exception escapes; at most
            // nine 500 ms waits, 4.5 s in all, occur.
            var attempts = 0;
            while (success == false)
            {
                try
                {
                    // With Ignore, an unset TriggerSrcParams or MethodTable.Params, which have no
                    // initializer, is left out of the output instead of being written as null.
                    var settings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore, // nullの部分はjsonで「null」と入力されず容量削減
                        Formatting = Formatting.Indented,           // jsonをフォーマット
                    };
                    // Runs inside the loop, so each retry serializes the current property values;
                    // each filter item is written with the properties of its runtime type.
                    var jsonString = JsonConvert.SerializeObject(this, settings);
                    // A StreamWriter opened on a path alone replaces any existing file, so each
                    // attempt starts from an empty file.
                    using (var writer = new StreamWriter(path))
                    {
                        writer.Write(jsonString);
                        writer.Flush();
                    }
                }
                catch (Exception ex) when (++attempts < 10)
                {
                    Console.WriteLine("ファイルの書き込みに失敗しました。リトライします...");
                    Console.WriteLine("Error Write Datatable. Message={0}, StackTrace={1}", ex.Message, ex.StackTrace);
                    Thread.Sleep(500);
                    continue;
                }

                success = true;
            }
        }
    }

    public class Filter
    {
        [JsonProperty("Type")]
        public string Type { get; set; }

        [JsonProperty("Value")]
        public List<Value> Values { get; set; } = new List<Value>();
    }

    /// <summary>
    /// Item is typed object, so the JSON form depends on whatever runtime value it holds.
    /// </summary>
    public class Value
    {
        [JsonProperty("Item")]
        public object Item { get; set; }
    }

    /// <summary>
    /// Each list starts empty, so a new instance is saved with [] rather than omitting the key.
    /// </summary>
    public class ConvertValue : Value
    {
        [JsonProperty("Previous")]
        public List<string> Previous { get; set; } = new List<string>();

        [JsonProperty("Following")]
        public List<string> Following { get; set; } = new List<string>();

        [JsonProperty("DefaultValue")]
        public List<string> DefaultValue { get; set; } = new List<string>();
        
    }

    public class RoundValue : Value
    {
        [JsonProperty("ValidDigits")]
        public string ValidDigits { get; set; }

        [JsonProperty("RoundType")]
        public string RoundType { get; set; }

        [JsonProperty("Mode")]
        public string Mode { get; set; }
    }

    /// <summary>
    /// This string property named Value sits beside the inherited Item and is distinct from the
    /// base class Value.
    /// </summary>
    public class Bitwise : Value
    {
        [JsonProperty("BitwiseType")]
        public string BitwiseType { get; set; }

        [JsonProperty("Value")]
        public string Value { get; set; }
    }


    /// <summary>
    /// Cyclic and Historical are value types, so Save always writes them, as 0 when unset; Params,
    /// Filter and ParamsMap start empty.
    /// </summary>
    public class NodeDataTable
    {
        [JsonProperty("Guid")]
        public string Guid { get; set; }

        [JsonProperty("BrowsePath")]
        public string BrowsePath { get; set; }

        [JsonProperty("DataIfId")]
        public string DataIfId { get; set; }

        [JsonProperty("HistoricalIfId")]
        public string HistoricalIfId { get; set; }

        [JsonProperty("InitialValue")]
        public string InitialValue { get; set; }

        [JsonProperty("Cyclic")]
        public int Cyclic { get; set; }

        [JsonProperty("Historical")]
        public uint Historical { get; set; }

        [JsonProperty("Params")]
        public List<string> Params { get; set; } = new List<string>();

        /// <summary>
        /// JsonIgnore keeps DataSource out of the saved JSON and leaves it unset when a row is read
        /// from JSON, so it exists only in memory.
        /// </summary>
        [JsonIgnore]
        public string DataSource { get; set; }

        [JsonProperty("Filter")]
        public List<Filter> Filter { get; set; } = new List<Filter>();

        [JsonProperty("ParamsMap")]
        public Dictionary<string, string> ParamsMap { get; set; } = new Dictionary<string, string>();
    }

    public class TriggerDataTable
    {
        [JsonProperty("TriggerIfId")]
        public string TriggerIfId { get; set; }

        [JsonProperty("TriggerSrcParams")]
        public List<string> TriggerSrcParams { get; set; }

        [JsonProperty("TriggerSrcValue")]
        public string TriggerSrcValue { get; set; }

        [JsonProperty("TriggerDstBrowsePath")]
        public string TriggerDstBrowsePath { get; set; }

        [JsonProperty("TriggerDstGuid")]
        public string TriggerDstGuid { get; set; }

        [JsonIgnore]
        public string DataSource { get; set; }
    }

    public class EventTable
    {
        [JsonProperty("PublishBrowsePath")]
        public string PublishBrowsePath { get; set; }

        [JsonProperty("PublishValue")]
        public string PublishValue { get; set; }

        [JsonProperty("PublishInterval")]
        public uint PublishInterval { get; set; }

        [JsonProperty("PublishTriggerBrowsePath")]
        public string PublishTriggerBrowsePath { get; set; }

        [JsonProperty("EventBrowsePath")]
        public string EventBrowsePath { get; set; }

        [JsonProperty("Historical")]
        public uint Historical { get; set; }
    
        [JsonProperty("ParamsMap")]
        public Dictionary<string, string> ParamsMap { get; set; } = new Dictionary<string, string>();
    }

    public class MethodTable
    {
        [JsonProperty("BrowsePath")]
        public string BrowsePath { get; set; }

        [JsonProperty("Params")]
        public List<string> Params { get; set; }

        /// <summary>
        /// When Newtonsoft reads JSON that lacks MethodId, this default of CSScript remains,
        /// because only keys present in the input are assigned.
        /// </summary>
        [JsonProperty("MethodId")]
        public string MethodId { get; set; } = "CSScript";

        [JsonProperty("ParamsMap")]
        public Dictionary<string, string> ParamsMap { get; set; } = new Dictionary<string, string>();
    }
}
