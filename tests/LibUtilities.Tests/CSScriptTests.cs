using System;
using System.Collections.Generic;
using System.IO;
using LibUtilities;
using Xunit;

namespace LibUtilities.Tests
{
    public class CSScriptTests : IDisposable
    {
        private const string Source = @"
public static class Script
{
    static int calls;
    public static void Init() { calls = 100; }
    public static object Read(List<Input> inputs, ref List<Output> outputs)
    {
        foreach (var input in inputs) { outputs.Add(new Output { Value = input.BrowsePath + ""="" + input.Value }); }
        return inputs.Count == 0 ? -1 : ++calls;
    }
    public static object Write(List<Input> inputs, ref List<Output> outputs)
    {
        outputs.Add(new Output { Value = ""written"" });
        return -1;
    }
    public static object Execute(LibUtilities.MethodInfo methodInfo, List<Arguments> inputArguments, ref List<Arguments> outputArguments)
    {
        outputArguments.Add(new Arguments { Name = methodInfo.ParentBrowsePath, Value = inputArguments[0].Value });
        return ""done"";
    }
    public static object HistoricalRead(HistoricalInput historicalInput, ref List<HistoricalOutput> historicalOutputs)
    {
        historicalOutputs.Add(new HistoricalOutput { Value = historicalInput.BrowsePath, Timestamp = historicalInput.StartTime });
        return historicalInput.BrowsePath == null ? -1 : 0;
    }
    public static object HistoricalWrite(HistoricalInput historicalInput, ref List<HistoricalOutput> historicalOutputs)
    {
        return historicalOutputs.Count;
    }
    public static object HistoricalDelete(HistoricalInput historicalInput, int maxLimit)
    {
        return maxLimit == 0 ? -1 : maxLimit;
    }
}
";

        private const MethodType AllMethods = MethodType.Read | MethodType.Write | MethodType.Execute
            | MethodType.HistoricalRead | MethodType.HistoricalWrite | MethodType.HistoricalDelete;

        private readonly string path = Path.GetTempFileName();
        private readonly RecordingLogger logger = new RecordingLogger();

        public void Dispose()
        {
            File.Delete(path);
        }

        private CSScript Compile(string source, MethodType methodType)
        {
            File.WriteAllText(path, source);
            return new CSScript(path, logger, null, methodType);
        }

        [Fact]
        public void RunsEachMethodThroughTheScriptAfterInit()
        {
            var script = Compile(Source, AllMethods);
            var outputs = new List<Output>();

            var read = script.Read(new List<Input> { new Input { BrowsePath = "Objects/A", Value = 5 } }, ref outputs);
            var written = script.Write(new List<Input>(), ref outputs);

            var outArguments = new List<Arguments>();
            var executed = script.Execute(new MethodInfo { ParentBrowsePath = "Objects/M" }, new List<Arguments> { new Arguments { Value = 7 } }, ref outArguments);

            var historicalOutputs = new List<HistoricalOutput>();
            var start = new DateTime(2024, 1, 2);
            var historicalRead = script.HistoricalRead(new HistoricalInput { BrowsePath = "Objects/H", StartTime = start }, ref historicalOutputs);
            var historicalWrite = script.HistoricalWrite(new HistoricalInput(), ref historicalOutputs);
            var historicalDelete = script.HistoricalDelete(new HistoricalInput(), 3);

            Assert.Equal(101, read);
            Assert.Equal(-1, written);
            Assert.Equal(new object[] { "Objects/A=5", "written" }, outputs.ConvertAll(o => o.Value));
            Assert.Equal("done", executed);
            Assert.Equal("Objects/M", outArguments[0].Name);
            Assert.Equal(7, outArguments[0].Value);
            Assert.Equal(0, historicalRead);
            Assert.Equal(start, historicalOutputs[0].Timestamp);
            Assert.Equal(1, historicalWrite);
            Assert.Equal(3, historicalDelete);
            Assert.Empty(logger.Errors);
        }

        [Fact]
        public void MinusOneFromReadOrHistoricalCallsGivesNull()
        {
            var script = Compile(Source, AllMethods);
            var outputs = new List<Output>();
            var historicalOutputs = new List<HistoricalOutput>();

            Assert.Null(script.Read(new List<Input>(), ref outputs));
            Assert.Null(script.HistoricalRead(new HistoricalInput(), ref historicalOutputs));
            Assert.Null(script.HistoricalDelete(new HistoricalInput(), 0));
            Assert.Empty(logger.Errors);
        }

        [Fact]
        public void MethodWhoseFlagWasLeftOutIsLoggedAndGivesNull()
        {
            var script = Compile(Source, MethodType.Read);
            var outputs = new List<Output>();

            Assert.Null(script.Write(new List<Input>(), ref outputs));
            Assert.Empty(outputs);
            Assert.Contains(logger.Errors, e => e.StartsWith("Write Exception") && e.Contains("executeMethod"));
        }

        [Fact]
        public void ScriptThatDoesNotCompileIsLoggedAndEveryCallGivesNull()
        {
            var script = Compile(Source.Replace("++calls", "++undefined"), MethodType.Read);
            var outputs = new List<Output>();

            Assert.Contains(logger.Errors, e => e.StartsWith("Init Exception") && e.Contains("undefined"));
            Assert.Null(script.Read(new List<Input> { new Input() }, ref outputs));
            Assert.Contains(logger.Errors, e => e.StartsWith("Read Exception"));
        }

        [Fact]
        public void ListsThatTheScriptReplacesReachTheCaller()
        {
            var script = Compile(@"
public static class Script
{
    public static void Init() { }
    public static object Read(List<Input> inputs, ref List<Output> outputs)
    {
        outputs = new List<Output> { new Output { Value = ""new"" } };
        return 0;
    }
    public static object Execute(LibUtilities.MethodInfo methodInfo, List<Arguments> inputArguments, ref List<Arguments> outputArguments)
    {
        outputArguments = new List<Arguments> { new Arguments { Value = ""new"" } };
        return 0;
    }
}", MethodType.Read | MethodType.Execute);
            var outputs = new List<Output>();
            var outArguments = new List<Arguments>();

            script.Read(new List<Input>(), ref outputs);
            script.Execute(new MethodInfo(), new List<Arguments>(), ref outArguments);

            Assert.Equal("new", Assert.Single(outputs).Value);
            Assert.Equal("new", Assert.Single(outArguments).Value);
        }

        [Fact]
        public void DefaultLoggerWritesAnErrorHoldingBraces()
        {
            File.WriteAllText(path, Source.Replace("calls = 100;", "throw new Exception(\"{calls}\");"));
            var outputs = new List<Output>();

            var script = new CSScript(path);

            Assert.Equal(1, script.Read(new List<Input> { new Input() }, ref outputs));
        }

        private class RecordingLogger : IScriptLogger
        {
            public List<string> Errors { get; } = new List<string>();

            public void Debug(string format, params object[] args) { }

            public void Info(string format, params object[] args) { }

            public void Warning(string format, params object[] args) { }

            public void Error(string format, params object[] args)
            {
                Errors.Add(format);
            }
        }
    }
}
