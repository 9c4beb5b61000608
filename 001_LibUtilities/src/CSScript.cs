/*
 * Compiles a C# script file with Roslyn once, then reruns it for each Read, Write, Execute or
 * historical call, picking the script's entry point by a string field on one shared ScriptGlobals
 * object. Initialize adds an if/else chain after the user source. The chain calls Script.Init,
 * Script.Read and the like, which the user source must supply, with one branch for each flag set
 * in the MethodType given. It then runs the chain once with "init". Each public method fills the
 * globals, sets executeMethod, blocks on RunAsync and copies back any list the script replaced
 * through a ref parameter. Exceptions are logged through the IScriptLogger and turned into a null
 * result.
 */
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Linq;

// MethodInfo式で使用するメソッド情報
using MethodInfo = LibUtilities.MethodInfo;
using System.Text;

namespace LibUtilities
{
    public class CSScript
    {
        /// <summary>
        /// Compiled once in Initialize and rerun by every call. If Initialize fails it stays null,
        /// so each later call throws inside its try and returns null.
        /// </summary>
        private Microsoft.CodeAnalysis.Scripting.Script<object> script;
        /// <summary>
        /// One globals object is reused by all calls on this instance. Fields set by an earlier
        /// call keep their values, and each call overwrites shared fields before running, so two
        /// calls on one instance must not overlap.
        /// </summary>
        private ScriptGlobals scriptGrobal;
        private IScriptLogger scriptLogger;
        private IScriptDataManager scriptDataManager;


        /// <summary>
        /// Uses console logging, no data manager and only the read entry. Any other method reaches
        /// the generated else branch, and its ArgumentException is logged and gives null.
        /// </summary>
        public CSScript(string filePath) : this(filePath, new DefaultScriptLogger(), null, MethodType.Read)
        {
        }

        public CSScript(string filePath, IScriptLogger logger, IScriptDataManager dataManager, MethodType methodType)
        {
            scriptLogger = logger;
            scriptDataManager = dataManager;
            scriptGrobal = new ScriptGlobals();
            // Logger and DataManager are static on ScriptGlobals, so constructing another CSScript
            // replaces them for every script already created.
            ScriptGlobals.Logger = scriptLogger;
            ScriptGlobals.DataManager = scriptDataManager;
            // Runs after the statics are assigned, so the script's Init already sees this
            // instance's logger and data manager.
            Initialize(filePath, methodType);
        }

        public object Read(List<Input> inputs, ref List<Output> outputs)
        {
            try
            {
                scriptGrobal.inputs = inputs;
                scriptGrobal.outputs = outputs;
                scriptGrobal.executeMethod = "read";
                // RunAsync reruns the whole script, including the user's top-level code, and then
                // the "read" dispatch branch. Result blocks until it finishes, and script
                // exceptions arrive wrapped in an AggregateException that the catch logs.
                var source = script.RunAsync(scriptGrobal).Result;
                // The script gets outputs by ref and may swap in a new list; copying the field
                // back hands that list to the caller.
                outputs = scriptGrobal.outputs;
                // A script result of -1 means no result: a returned 0 comes back as boxed 0 and a
                // returned -1 as null. A return value that is not an int makes the cast throw,
                // which the catch turns into null.
                return (int)source.ReturnValue != -1 ? source.ReturnValue : null;
            }
            catch (Exception e)
            {
                scriptLogger.Error("Read Exception: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the script's value as is, without the -1 to null mapping used by Read.
        /// </summary>
        public object Write(List<Input> inputs, ref List<Output> outputs)
        {
            try
            {
                scriptGrobal.outputs = outputs;
                scriptGrobal.inputs = inputs;
                scriptGrobal.executeMethod = "write";
                //スクリプト情報に書き込む
                var source = script.RunAsync(scriptGrobal).Result;
                outputs = scriptGrobal.outputs;
                //スクリプトからの戻り値を返却
                return source.ReturnValue;
            }
            catch (Exception e)
            {
                scriptLogger.Error("Write Exception: " + e.ToString());
                return null;
            }
        }

        public object Execute(MethodInfo methodInfo, List<Arguments> inputArguments, ref List<Arguments> outputArguments)
        {
            try
            {
                scriptGrobal.outputArguments = outputArguments;
                scriptGrobal.inputArguments = inputArguments;
                scriptGrobal.executeMethod = "execute";
                // Execute passes argument lists and methodInfo rather than inputs and outputs,
                // which keep whatever an earlier call left in them.
                scriptGrobal.methodInfo = methodInfo;
                //スクリプト情報に書き込む
                var source = script.RunAsync(scriptGrobal).Result;
                outputArguments = scriptGrobal.outputArguments;
                //スクリプトからの戻り値を返却
                return source.ReturnValue;
            }
            catch (Exception e)
            {
                scriptLogger.Error("Exec Exception: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same flow as Read, with one HistoricalInput and a list of HistoricalOutput; -1 again
        /// maps to null.
        /// </summary>
        public object HistoricalRead(HistoricalInput historicalInput, ref List<HistoricalOutput> historicalOutputs)
        {
            try
            {
                scriptGrobal.historicalInput = historicalInput;
                scriptGrobal.historicalOutputs = historicalOutputs;
                scriptGrobal.executeMethod = "historicalRead";
                var source = script.RunAsync(scriptGrobal).Result;
                historicalOutputs = scriptGrobal.historicalOutputs;
                return (int)source.ReturnValue != -1 ? source.ReturnValue : null;
            }
            catch (Exception e)
            {
                scriptLogger.Error("Read Exception: " + e.ToString());
                return null;
            }
        }

        public object HistoricalWrite(HistoricalInput historicalinput, ref List<HistoricalOutput> historicalOutputs)
        {
            try
            {
                scriptGrobal.historicalInput = historicalinput;
                scriptGrobal.historicalOutputs = historicalOutputs;
                scriptGrobal.executeMethod = "historicalWrite";
                var source = script.RunAsync(scriptGrobal).Result;
                historicalOutputs = scriptGrobal.historicalOutputs;
                return (int)source.ReturnValue != -1 ? source.ReturnValue : null;
            }
            catch (Exception e)
            {
                scriptLogger.Error("Read Exception: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// There is no output list here: the script gets only maxLimit and the input, and its int
        /// result is returned with -1 mapped to null.
        /// </summary>
        public object HistoricalDelete(HistoricalInput historicalinput, int maxLimit)
        {
            try
            {
                scriptGrobal.maxLimit = maxLimit;
                scriptGrobal.historicalInput = historicalinput;
                scriptGrobal.executeMethod = "historicalDelete";
                var source = script.RunAsync(scriptGrobal).Result;
                return (int)source.ReturnValue != -1 ? source.ReturnValue : null;
            }
            catch (Exception e)
            {
                scriptLogger.Error("Read Exception: " + e.ToString());
                return null;
            }
        }

        /// <summary>
        /// (初期化処理)C#スクリプトを初期化する
        /// </summary>
        /// <param name="filePath">C#のソースファイルのパス</param>
        private void Initialize(string filePath, MethodType methodType)
        {
            // An unreadable file or a failed compile is only logged, so the constructor still
            // completes.
            try
            {
                //スクリプトファイルを読み込む
                string script = string.Empty;
                using (StreamReader sr = new StreamReader(filePath))
                {
                    script = sr.ReadToEnd(); //ファイルの内容をすべて取得する
                }

                //デフォルトスクリプトオプションを取得
                var scriptOption = Microsoft.CodeAnalysis.Scripting.ScriptOptions.Default;

                // スクリプトの使用可能な名前空間を追加
                scriptOption = scriptOption.WithImports(
                    "LibUtilities",
                    "Newtonsoft.Json",
                    "System",
                    "System.IO",
                    "System.Linq",
                    "System.Collections.Generic",
                    "System.Windows.Forms",
                    "System.Threading.Tasks",
                    "System.Runtime.InteropServices",
                    "EasyModbus"
                );

                // Imports only shorten names, while these references are the assemblies the script
                // compiles against. A library new to scripts needs both an import and a reference.
                scriptOption = scriptOption.WithReferences(
                    typeof(Console).Assembly,
                    typeof(Dictionary<string, string>).Assembly,
                    typeof(Newtonsoft.Json.JsonConvert).Assembly,
                    typeof(System.Collections.Generic.List<string>).Assembly,
                    typeof(System.Collections.Generic.List<Output>).Assembly,
                    typeof(System.Collections.Generic.List<Input>).Assembly,
                    typeof(LibUtilities.Input).Assembly,
                    typeof(LibUtilities.Output).Assembly,
                    typeof(System.Diagnostics.Process).Assembly,
                    typeof(System.Diagnostics.ProcessStartInfo).Assembly,
                    typeof(System.Linq.Enumerable).Assembly,
                    typeof(System.Threading.Tasks.Task).Assembly,
                    typeof(LibUtilities.MethodInfo).Assembly,
                    typeof(System.Runtime.InteropServices.Marshal).Assembly,
                    typeof(System.Windows.Forms.Form).Assembly,
                    typeof(EasyModbus.ModbusClient).Assembly //NuGetで取得したDLLのアセンブリクラスを入力しよう
                );

                scriptOption = scriptOption.WithOptimizationLevel(OptimizationLevel.Release);

                //各種Execメソッドに対して呼び出し処理を追加する
                var executionsOption = new StringBuilder();
                // For MethodType Read | Write (0x03) the generated text holds the init, read and
                // write branches, then the throwing else. A call for an entry not enabled in
                // methodType raises ArgumentException inside the script.
                executionsOption.Append("if (executeMethod == \"init\")\r\n{\r\nScript.Init();\r\n}\r\n");

                if (methodType.HasFlag(MethodType.Execute))
                {
                    executionsOption.Append("else if (executeMethod == \"execute\")\r\n{\r\nreturn Script.Execute(methodInfo, inputArguments, ref outputArguments);\r\n}");
                }
                if (methodType.HasFlag(MethodType.Read))
                {
                    executionsOption.Append("else if (executeMethod == \"read\")\r\n{\r\nreturn Script.Read(inputs, ref outputs);\r\n}\r\n");
                }
                if (methodType.HasFlag(MethodType.Write))
                {
                    executionsOption.Append("else if (executeMethod == \"write\")\r\n{\r\nreturn Script.Write(inputs, ref outputs);\r\n}\r\n");
                }
                if (methodType.HasFlag(MethodType.HistoricalRead))
                {
                    executionsOption.Append("else if (executeMethod == \"historicalRead\")\r\n{\r\nreturn Script.HistoricalRead(historicalInput, ref historicalOutputs);\r\n}\r\n");
                }
                if (methodType.HasFlag(MethodType.HistoricalWrite))
                {
                    executionsOption.Append("else if (executeMethod == \"historicalWrite\")\r\n{\r\nreturn Script.HistoricalWrite(historicalInput, ref historicalOutputs);\r\n}\r\n");
                }
                if (methodType.HasFlag(MethodType.HistoricalDelete))
                {
                    executionsOption.Append("else if (executeMethod == \"historicalDelete\")\r\n{\r\nreturn Script.HistoricalDelete(historicalInput, maxLimit);\r\n}\r\n");
                }

                // The generated code is appended on a new line after the user source. That source
                // must end cleanly, with no open block or unfinished statement.
                executionsOption.Append("else\r\n{\r\nthrow new System.ArgumentException(\"executeMethod異常\");\r\n}");


                //コンパイルしてスクリプト保存
                this.script = CSharpScript.Create(script + "\r\n" + executionsOption, scriptOption, typeof(ScriptGlobals));
                //スクリプト情報に書き込む
                scriptGrobal.executeMethod = "init";
                // Roslyn compiles the script on this first run, so compile errors surface here and
                // land in the catch below. The init branch calls Script.Init once for each
                // CSScript.
                this.script.RunAsync(this.scriptGrobal).Wait();
            }
            catch (Exception e)
            {
                scriptLogger.Error("Init Exception: " + e.ToString());
            }
        }
    }

    /// <summary>
    /// Bit flags combined with |: Read | HistoricalRead is 0x09, and Initialize uses HasFlag to
    /// emit one branch for each set bit.
    /// </summary>
    [Flags]
    public enum MethodType
    {
        Read = 0x01,
        Write = 0x02,
        Execute = 0x04,
        HistoricalRead = 0x08,
        HistoricalWrite = 0x10,
        HistoricalDelete = 0x20,
    }

    /// <summary>
    /// デフォルト ロガー
    /// ロギング機能は使わない処理方式の場合にコールされる
    /// </summary>
    class DefaultScriptLogger : IScriptLogger
    {
        public void Debug(string format, params object[] args)
        {
            // String.Format is applied only when arguments are passed. With none the text is
            // printed as is, so exception text containing braces, as CSScript passes it, is never
            // parsed as a format.
            Console.WriteLine(args?.Length > 0 ? string.Format(format, args) : format);
        }

        public void Error(string format, params object[] args)
        {
            Console.WriteLine(args?.Length > 0 ? string.Format(format, args) : format);
        }

        public void Info(string format, params object[] args)
        {
            Console.WriteLine(args?.Length > 0 ? string.Format(format, args) : format);
        }

        public void Warning(string format, params object[] args)
        {
            Console.WriteLine(args?.Length > 0 ? string.Format(format, args) : format);
        }
    }
}
