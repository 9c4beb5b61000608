/*
 * Plain data types shared by the host and scripts: Input and Output for read and write calls,
 * their historical subclasses for time-range calls, and MethodInfo and Arguments for execute
 * calls. ScriptGlobals is the globals type whose public fields the compiled script reads and
 * writes by name.
 */
using System;
using System.Collections.Generic;

namespace LibUtilities
{
    public class Output
    {
        public object Value { get; set; }
        public uint StatusCode { get; set; }
        /// <summary>
        /// Stays DateTime.MinValue unless a script sets it.
        /// </summary>
        public DateTime Timestamp { get; set; } = DateTime.MinValue;
    }

    public class HistoricalOutput : Output
    {
    }

    public class Input
    {
        /// <summary>
        /// Starts as an empty list, so scripts can add to it without a null check unless a caller
        /// assigns null.
        /// </summary>
        public List<string> Parameters { get; set; } = new List<string>();
        public string BrowsePath { get; set; }
        public object Value { get; set; }
    }

    public class HistoricalInput : Input
    {
        public DateTime StartTime { get; set; } = DateTime.MinValue;
        public DateTime EndTime { get; set; } = DateTime.MinValue;
    }

    public class MethodInfo
    {
        public List<string> Parameters { get; set; } = new List<string>();
        public string ParentBrowsePath { get; set; }
    }

    /// <summary>
    /// 引数情報
    /// </summary>
    public class Arguments
    {
        /// <summary>
        /// 引数名
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 引数値
        /// </summary>
        public object Value { get; set; }
    }

    /// <summary>
    /// CSScript reuses one instance across calls, so every field keeps its last value until a later
    /// call overwrites it.
    /// </summary>
    public class ScriptGlobals
    {
        public List<Input> inputs;
        public List<Output> outputs;

        public List<Arguments> inputArguments;
        public List<Arguments> outputArguments;

        public HistoricalInput historicalInput;
        public List<HistoricalOutput> historicalOutputs;
        public Output output;
        public int historicalWriteResult;

        public int maxLimit;
        public MethodInfo methodInfo;    //関数情報
        public string executeMethod;
        public static IScriptLogger Logger { get; set; }              //ログ
        public static IScriptDataManager DataManager { get; set; }    //データ授受
    }
}
