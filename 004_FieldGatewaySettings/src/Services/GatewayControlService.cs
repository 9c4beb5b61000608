/*
 * Runs a hosted background loop that starts and stops the FieldGateway process and a set of
 * external tools on request, plus a one-second watchdog timer that restarts them when they fail.
 * Callers use GatewayTaskQueue.Start or Stop, which put a GatewayMessage on a bounded channel and
 * block until ProcessTaskQueueAsync has handled it and set its Done event. The queue loop and the
 * timer handler both take the static @lock, so a start or stop never runs during a monitoring
 * pass. The gateway counts as healthy while its configured port is listening and the watchdog file
 * this service creates keeps disappearing within 60 seconds. External tools are restarted when
 * they exit with a non-zero code, and their output goes to a per-tool NLog logger found by file
 * name in exLoggers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using Microsoft.Extensions.Options;
using NLog;
using System.Linq;
using Microsoft.AspNetCore.Hosting;
using FieldGatewaySettings.Data;
using NLog.Targets;
using System.IO;
using System.Net.NetworkInformation;
using System.Timers;
using Timer = System.Timers.Timer;

namespace FieldGatewaySettings.Services;

/// <summary>
/// Most state is static (process list, loggers, timer, lock), so every instance of the service
/// shares it and it outlives any one instance.
/// </summary>
public class GatewayControlService : BackgroundService
{
    private readonly ILogger<GatewayControlService> logger;

    private readonly AppConfiguration configuration;

    private readonly IWebHostEnvironment env;

    private readonly IServiceScopeFactory serviceScopeFactory;

    GatewayTaskQueue taskQueue;

    private static List<Process> exProcess = new();

    /// <summary>
    /// Keyed by file name without extension (ToolName), by which output lines find their logger.
    /// </summary>
    private static Dictionary<string, Logger> exLoggers = new Dictionary<string, Logger>();

    /// <summary>
    /// When this service last created the watchdog file, kept only in memory; it starts at
    /// DateTime.MinValue, so a watchdog file found on the first tick counts as more than 60 seconds
    /// old.
    /// </summary>
    private DateTime wdCreateTime;

    /// <summary>
    /// This first timer has no Elapsed handler; InitExecProcesses replaces it with a one-second,
    /// auto-resetting timer wired to WatchDogTimer_Elapsed.
    /// </summary>
    private static Timer watchDogTimer = new Timer(1000.0);

    /// <summary>
    /// Serializes queued start and stop requests with watchdog ticks, which arrive on thread-pool
    /// threads.
    /// </summary>
    private static object @lock = new();
    private readonly IEventLogWriter eventLogWriter;

    public GatewayControlService(IWebHostEnvironment env, IOptions<AppConfiguration> option, ILogger<GatewayControlService> logger, IServiceScopeFactory serviceScopeFactory, IGatewayTaskQueue taskQueue, IEventLogWriter eventLogWriter)
    {
        // Requires the registered IGatewayTaskQueue to be a GatewayTaskQueue, otherwise
        // construction throws InvalidCastException; Start and Stop callers wait on the messages
        // this loop reads from it.
        this.taskQueue = (GatewayTaskQueue)taskQueue;
        this.logger = logger;
        this.env = env;
        this.serviceScopeFactory = serviceScopeFactory;
        this.eventLogWriter = eventLogWriter;
        configuration = option.Value;
        // Runs during construction, so the database reads, the kill of running tools and the
        // watchdog start happen when the host builds the service, before ExecuteAsync and without
        // taking @lock.
        InitExecProcesses();
    }

    protected override Task ExecuteAsync(CancellationToken stoppingToken)
    {
        logger.LogInformation($"{nameof(GatewayControlService)} is running." +
                               $"{System.Environment.NewLine}" +
                               $"{System.Environment.NewLine}Tap W to add a work item to the " +
                               $"background queue.{System.Environment.NewLine}");
        eventLogWriter.Info(7001, "GatewayControlService started.");
        // The returned task is the loop itself, which ends once stoppingToken is cancelled.
        return ProcessTaskQueueAsync(stoppingToken);
    }
    private async Task ProcessTaskQueueAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                var workItem =
                    await taskQueue.DequeueAsync(stoppingToken);
                // Anything other than a GatewayMessage is dropped, and the continue also skips the
                // one-second pause at the end of the loop.
                var gatewayWorkItem = workItem as GatewayMessage;

                if (gatewayWorkItem is null)
                {
                    continue;
                }
                // Held for the whole request so a watchdog tick cannot see a half-started or
                // half-stopped gateway and restart it.
                lock (@lock)
                {
                    try
                    {
                        // An unknown Request string does nothing, but Done is still set, so the
                        // caller is released.
                        switch (gatewayWorkItem.Request)
                        {
                            // Start runs the external tools first and then the gateway; stop
                            // reverses that order.
                            case "StartRequest":
                                ExProcessStartWork();
                                GatewayStartWork();
                                break;

                            case "StopRequest":
                                GatewayStopWork();
                                ExProcessStopWork();

                                break;
                        }
                    }
                    finally
                    {
                        // Releases the caller blocked in GatewayTaskQueue.Start or Stop, also when
                        // a step throws; the catch below logs the failure.
                        gatewayWorkItem.Done.Set();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Prevent throwing if the dequeue is cancelled
            }
            catch (Exception ex)
            {
                // A failing step lands here after Done was already set; the loop then goes on to
                // the next request.
                logger.LogError(
                      ex,
                      "Error occurred executing task work item.");
                eventLogWriter.Error(8001, "GatewayControlService task loop failed: " + ex.Message);
            }
            // Blocks the current thread for one second after each handled message or error before
            // the next dequeue.
            System.Threading.Thread.Sleep(1000);
        }

    }

    // Override StopAsync to add more logic.
    public async override Task StopAsync(
           CancellationToken stoppingToken)
    {
        logger.LogInformation(
            $"{nameof(GatewayControlService)} is stopping.");

        // base.StopAsync cancels stoppingToken and waits for the loop to end; the watchdog timer,
        // the gateway and the external tools are not stopped here.
        await base.StopAsync(stoppingToken);
    }

    /// <summary>
    /// Called by StartRequest and by the watchdog when it restarts the gateway. Starts FieldGateway
    /// unless a process of that name is running with its port listening; a running process whose
    /// port is closed is killed and started again.
    /// </summary>
    private void GatewayStartWork()
    {
        var proc = Process.GetProcessesByName("FieldGateway").FirstOrDefault();
        using (var scope = serviceScopeFactory.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<FieldGatewaySettings.Data.ApplicationDbContext>();
            // Reads the settings row with Id 1; if it is missing, First throws and no gateway is
            // started.
            var item = context.GatewaySettings.First(s => s.Id == 1);
            if (proc != null)
            {
                var ports = NetworkHelper.EnumerateActivePorts();
                // The port is matched against every active TCP listener on the machine, whatever
                // local address it is bound to.
                if (!ports.Contains((int)item.Port))
                {
                    logger.LogWarning("FieldGatewayプロセスは存在しますが、エンドポイントがオープンされていません。異常状態と判断して再起動します。ポート番号：" + item.Port.ToString());
                    eventLogWriter.Warning(7002, "Gateway endpoint is closed while process exists. Restarting FieldGateway.");
                    // taskkill ends the gateway and its child processes; the one-second sleep
                    // gives them time to go before the new start.
                    KillProcess(proc);


                    proc = null;
                    System.Threading.Thread.Sleep(1000);

                }
            }

        }
        if (proc == null)
        {

            // GatewayPath is resolved by MapContentRootPath, and the working directory is the
            // folder of the executable.
            var path = env.MapContentRootPath(configuration.GatewayPath);
            logger.LogDebug("path={0}", path);
            proc = new Process();
            proc.StartInfo.FileName = @path;
            proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(@path);
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;
            proc.StartInfo.Verb = "RunAs";
            /// ウォッチドッグタイマのリセット
            proc.Start();
            // The watchdog is started only when this method launched the gateway; finding it
            // already running with an open port leaves the timer as it was.
            watchDogTimer.Start();
            logger.LogInformation("FieldGatewayを開始しました。");
            eventLogWriter.Info(7001, "FieldGateway process started by GatewayControlService.");
        }
        else
        {
            logger.LogInformation("FieldGatewayは起動中です。");
        }

    }
    /// <summary>
    /// Asks the gateway to stop by creating the request file, waits up to ten seconds for it to
    /// exit, and kills it if it has not.
    /// </summary>
    private void GatewayStopWork()
    {
        var reqFilename = Path.Combine(configuration.RequestDirectory, "gateway.stop.req");
        var watchdogFilename = Path.Combine(configuration.RequestDirectory, "gateway.watchdog");
        var proc = Process.GetProcessesByName("FieldGateway").FirstOrDefault();
        // Stopped first, also when the gateway is not running at this moment, so the watchdog
        // cannot restart the gateway while it is shutting down or after the stop.
        watchDogTimer.Stop();
        logger.LogInformation("ウォッチドッグタイマを停止しました。");
        if (proc != null)
        {
            // An existing request file is left in place, and only the wait below is repeated.
            if (!File.Exists(reqFilename))
            {
                using (File.Create(reqFilename)) { logger.LogInformation("FieldGatewayに停止要求を発行しました。"); };
            }
            // Waits 10000 ms; WaitForExit returns false if the process is still running after
            // that.
            if (proc.WaitForExit(10000))
            {
                logger.LogInformation("FieldGatewayを停止しました。");
            }
            else
            {
                // Process.Kill ends only this process, unlike KillProcess, which also ends its
                // child processes through taskkill.
                proc.Kill();
                logger.LogInformation("FieldGatewayが停止要求を終了できません。強制終了します。");
                eventLogWriter.Warning(7001, "FieldGateway stop request timed out. Process was forcefully terminated.");
            }
        }
        else
        {
            logger.LogInformation("FieldGatewayは停止中です。");
        }
        // Both files are removed whether or not the gateway was running, so a later watchdog tick
        // creates the file again and restarts its 60-second count.
        File.Delete(reqFilename);
        File.Delete(watchdogFilename);
        proc = null;
    }
    /// <summary>
    /// One watchdog pass over the gateway: a missing process is started; otherwise the watchdog
    /// file decides. A tick that finds no file creates it and notes the time. If the file this
    /// service created still exists more than 60 seconds later, the gateway is killed and started
    /// again. The same rule holds whether the port is listening or not; only the log text, event ID
    /// and kill method differ.
    /// </summary>
    private void GatewayMonitorWork()
    {
        var proc = Process.GetProcessesByName("FieldGateway").FirstOrDefault();
        //一時ファイルの削除
        var reqFilename = Path.Combine(configuration.RequestDirectory, "gateway.stop.req");
        var watchdogFilename = Path.Combine(configuration.RequestDirectory, "gateway.watchdog");
        if (proc == null)
        {
            logger.LogWarning("FieldGatewayのダウンを検知しました。再起動します...");
            eventLogWriter.Warning(7001, "FieldGateway process down detected. Restart requested.");
            // Stale files go first, so the new gateway starts with no stop request pending and a
            // fresh watchdog count.
            File.Delete(reqFilename);
            File.Delete(watchdogFilename);
            GatewayStartWork();
            return;
        }
        using (var scope = serviceScopeFactory.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<FieldGatewaySettings.Data.ApplicationDbContext>();
            var item = context.GatewaySettings.First(s => s.Id == 1);

            /// ポートのオープン状態をチェック
            var ports = NetworkHelper.EnumerateActivePorts();
            if (ports.Contains((int)item.Port))
            {
                if (File.Exists(watchdogFilename))
                {
                    /// ポートがオープンされている場合は、ウォッチドッグファイルの更新時刻をチェック。60秒以上経過してたら再起動。
                    var elapseSec = (DateTime.Now - wdCreateTime).TotalSeconds;
                    // Example: the file is created at t=0; ticks up to t=60 see at most 60 seconds
                    // and wait, and the tick at about t=61 restarts. If the file was gone in
                    // between, a tick recreates it and the count starts over.
                    if (elapseSec > 60)
                    {
                        logger.LogWarning("FieldGatewayが動作していない可能性があります。再起動します。経過時間(秒)" + elapseSec.ToString());
                        eventLogWriter.Warning(7001, "FieldGateway watchdog timeout detected. Process restart requested.");
                        // Only the gateway process itself is killed here, while the closed-port
                        // branch below uses taskkill on the whole tree.
                        proc.Kill();
                        proc = null;
                        File.Delete(reqFilename);
                        File.Delete(watchdogFilename);

                        GatewayStartWork();
                        return;
                    }
                }
                else
                {
                    // The empty using disposes the FileStream at once, so the file exists but is
                    // not held open.
                    using (File.Create(watchdogFilename)) ;
                    wdCreateTime = DateTime.Now;
                }
            }
            else
            {
                if (File.Exists(watchdogFilename))
                {
                    var elapseSec = (DateTime.Now - wdCreateTime).TotalSeconds;
                    if (elapseSec > 60)
                    {
                        logger.LogWarning("FieldGatewayのエンドポイントがオープンされません。異常状態と判断して再起動します。経過時間(秒)" + elapseSec.ToString() + ", ポート番号：" + item.Port.ToString());
                        eventLogWriter.Warning(7002, "FieldGateway endpoint open timeout detected. Restart requested.");
                        KillProcess(proc);

                        proc = null;
                        File.Delete(reqFilename);
                        File.Delete(watchdogFilename);
                        GatewayStartWork();
                        return;
                    }
                }
                else
                {
                    using (File.Create(watchdogFilename)) ;
                    wdCreateTime = DateTime.Now; ;
                    logger.LogWarning("FieldGatewayが起動中ですが、エンドポイントがまだオープンされていません。起動完了を待機します。ポート番号：" + item.Port.ToString());
                }

            }
        }

    }
    /// <summary>
    /// プロセス監視処理・外部プロセス起動の初期化処理
    /// </summary>
    private void InitExecProcesses()
    {

        // Every running process whose name matches a configured tool is killed, including ones
        // this service did not start, so no earlier copy is still running when the tools are
        // started again.
        using (var scope = serviceScopeFactory.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<FieldGatewaySettings.Data.ApplicationDbContext>();
            var items = context.ExternalToolSettings.AsEnumerable();

            //外部プロセスの起動状態をチェック
            foreach (var extoolsetting in items)
            {
                // For a FilePath ending in tool.exe the lookup name is tool, and every process of
                // that name is matched.
                var psinfo = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(extoolsetting.FilePath));
                foreach (var p in psinfo)
                {
                    if (p != null)
                    {
                        //外部プロセスが起動してたら再起動する
                        KillProcess(p);

                        logger.LogInformation("外部プロセス:\"{0}\"は起動しています。再起動します。", p.ProcessName);
                    }
                }

            }
        }

        //外部プロセスのウォチドッグ用プロセスの開始

        //FieldGatewayが起動していれば監視・外部プロセスを開始する
        var proc = Process.GetProcessesByName("FieldGateway").FirstOrDefault();
        if (proc != null)
        {
            logger.LogInformation("FieldGatewayはすでに稼働中です。外部プロセスを開始します。");
            //外部プロセス開始
            ExProcessStartWork();
        }
        // Replaces the static timer with the monitoring one; it starts here only if the gateway is
        // already running, otherwise when GatewayStartWork launches the gateway.
        watchDogTimer = new Timer(1000);
        watchDogTimer.Elapsed += WatchDogTimer_Elapsed;
        watchDogTimer.AutoReset = true;
        if (proc != null)
        {
            logger.LogInformation("FieldGatewayはすでに稼働中です。監視を開始します。");
            watchDogTimer.Start();
        }
    }

    /// <summary>
    /// 外部プロセスの起動処理
    /// </summary>
    private void ExProcessStartWork()
    {
        // Starts each configured tool once. Missing files and tools already in exProcess are
        // skipped; the others are registered, given an NLog logger and started with stdout and
        // stderr redirected.
        using (var scope = serviceScopeFactory.CreateScope())
        {
            var context = scope.ServiceProvider.GetRequiredService<FieldGatewaySettings.Data.ApplicationDbContext>();
            var items = context.ExternalToolSettings.AsEnumerable();
            foreach (var extoolsetting in items)
            {

                //外部プロセスの設定が存在しない場合の対処
                if (!File.Exists(extoolsetting.FilePath))
                {
                    logger.LogError("この外部プロセスは起動できません。存在しないファイルです。設定のファイルパスを見直してください。ファイルパス：" + extoolsetting.FilePath);
                    eventLogWriter.Error(7101, "External process file is missing: " + extoolsetting.FilePath);
                    continue;
                }

                // A tool that this service already runs, as when a start finds the gateway running,
                // is left as it is rather than started a second time.
                if (exProcess.Any(p => p.StartInfo.FileName == extoolsetting.FilePath))
                {
                    logger.LogInformation("外部プロセスは起動中です。ファイルパス：" + extoolsetting.FilePath);
                    continue;
                }

                var proc = new Process();
                try
                {

                    //その他プロセスの起動
                    proc.StartInfo.FileName = extoolsetting.FilePath;
                    proc.StartInfo.WorkingDirectory = Path.GetDirectoryName(extoolsetting.FilePath);
                    proc.StartInfo.CreateNoWindow = true;
                    proc.StartInfo.UseShellExecute = false;
                    proc.StartInfo.RedirectStandardOutput = true;
                    proc.StartInfo.RedirectStandardError = true;
                    proc.StartInfo.RedirectStandardInput = true;
                    proc.StartInfo.Arguments = extoolsetting.Parameters;
                    //外部プロセスのログ出力をNLogに統一
                    proc.OutputDataReceived += new DataReceivedEventHandler(Proc_OutputDataReceived);
                    proc.ErrorDataReceived += new DataReceivedEventHandler(Proc_OutputDataReceived);
                    //非同期出力を有効にする（起動前に必要）
                    proc.EnableRaisingEvents = true;
                    proc.StartInfo.Verb = "RunAs";

                    // Registered before Start so that the catch below can undo it if the start
                    // fails.
                    exProcess.Add(proc);

                    //NLogの設定
                    NLog.LogFactory factory = new NLog.LogFactory();
                    var processName = Path.GetFileNameWithoutExtension(extoolsetting.FilePath);
                    // Any exception in this NLog setup also ends in the catch and the tool is not
                    // started, for example when First finds no FileTarget whose name contains
                    // ExternalProcessLog.
                    Logger exLogger = factory.GetLogger("External." + processName);
                    //NLogのconfig内参照用の変数
                    exLogger.Factory.Configuration.Variables.Add("processName", processName.ToString());
                    //設定のログサイズ設定からアーカイブファイル数を設定
                    uint maxsize = extoolsetting.LogSize;
                    if (extoolsetting.LogSize < 10)
                    {
                        logger.LogInformation("ログの最大保存容量は10MB以上です。10MBに変更します。");
                        maxsize = 10;
                    }
                    // One archive file for each started 10 MB: LogSize 25 gives 3, LogSize 10 gives 1.
                    var archive = (maxsize + 9) / 10;
                    ((FileTarget)exLogger.Factory.Configuration.AllTargets.First(t => t.GetType() == typeof(FileTarget) && t.Name.Contains("ExternalProcessLog"))).MaxArchiveFiles = (int)archive;
                    logger.LogInformation(processName + "のアーカイブファイル数：" + archive.ToString());
                    // Set rather than added: a tool whose restart failed has left its logger, and
                    // tools of one file name write to one log.
                    exLoggers[processName] = exLogger;
                    proc.Start();
                }
                catch (Exception e)
                {
                    logger.LogError("外部プロセスが起動できませんでした。実行可能ファイルかどうかを確認してください。ファイルパス：" + extoolsetting.FilePath);
                    logger.LogError("詳細:" + e.Message);
                    eventLogWriter.Error(7102, "External process failed to start: " + extoolsetting.FilePath + " message=" + e.Message);

                    // Undoes the registration made before Start, so the tool is neither watched
                    // nor logged; because it is not in exProcess, the next start request tries it
                    // again.
                    proc.EnableRaisingEvents = false;
                    proc.OutputDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
                    proc.ErrorDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
                    exProcess.Remove(proc);
                    exLoggers.Remove(Path.GetFileNameWithoutExtension(extoolsetting.FilePath));
                    continue;
                }
                // Reading begins only after a successful Start, and no output events are raised
                // before it.
                proc.BeginOutputReadLine();
                proc.BeginErrorReadLine();
                logger.LogInformation("外部プロセスを起動しました。名前：" + ToolName(proc));
            }
        }
    }

    /// <summary>
    /// The key of a tool's logger, made from its file path as at the start: the process name cannot
    /// be read once the tool has exited.
    /// </summary>
    private static string ToolName(Process process)
    {
        return Path.GetFileNameWithoutExtension(process.StartInfo.FileName);
    }

    /// <summary>
    /// 外部プロセスのログをNLogで処理する
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Proc_OutputDataReceived(object sender, DataReceivedEventArgs e)
    {
        // Called for stdout and stderr lines alike, outside @lock.
        string message = e.Data;
        // Data is null once a stream ends; that call and empty lines write nothing.
        if (!String.IsNullOrEmpty(message))
        {
            Logger logger;
            if (exLoggers.TryGetValue(ToolName((Process)sender), out logger))
            {
                // Written at Debug level through the logger named External plus the tool's name.
                logger.Debug(message);
            }
            else
            {
                this.logger.LogError("ログに書き込みができませんでした。message：" + message);
            }
        }
    }

    /// <summary>
    /// 外部プロセスの停止処理
    /// </summary>
    private void ExProcessStopWork()
    {
        // Each watched tool is unhooked before it is killed with its child processes, so no more
        // lines reach the loggers disposed below.
        foreach (var proc in exProcess)
        {
            var processName=ToolName(proc);
            proc.EnableRaisingEvents = false;
            proc.OutputDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
            proc.ErrorDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
            KillProcess(proc);
            logger.LogInformation("外部プロセスを停止しました。名前：" + processName);

        }
        // With the list empty, the next StartRequest starts every tool afresh.
        exProcess.Clear();
        foreach (var exLogger in exLoggers.Values)
        {
            // Disposing each factory closes its targets; the entries are then dropped, so a later
            // start builds new loggers.
            exLogger.Factory.Dispose();
        }
        exLoggers.Clear();
    }

    private void KillProcess(Process process)
    {
        //taskkillでプロセスを強制終了（EXEがコンソールアプリケーションの場合は、WMなどで停止指示をだしても止められないため）
        using (var tkp = new Process())
        {
            tkp.StartInfo.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "taskkill.exe");
            // /T includes child processes and /F forces the end; for Process.Id 1234 the arguments
            // are /PID 1234 /T /F.
            tkp.StartInfo.Arguments = string.Format("/PID {0} /T /F", process.Id);
            tkp.StartInfo.CreateNoWindow = true;
            tkp.StartInfo.UseShellExecute = false;
            tkp.Start();
            // Blocks until taskkill itself has exited.
            tkp.WaitForExit();
        }
    }

    /// <summary>
    /// 外部プロセスの１秒おきのチェック処理
    /// </summary>
    private void ExProcessMonitorWork()
    {

        // Exited tools are collected first and handled after the loop, because removing from
        // exProcess while enumerating it would throw.
        var normalExProcess = new List<Process>();
        var abnormalExProcess = new List<Process>();
        foreach (var process in exProcess)
        {
            if (process.HasExited)
            {
                //プロセスが正常に終了していたら監視対象から外す
                if (process.ExitCode == 0)
                {
                    normalExProcess.Add(process);
                }
                else
                {//プロセスが異常の場合は再起動する
                    abnormalExProcess.Add(process);
                    logger.LogWarning("外部プロセスのダウンを検知しました。再起動します... ExitCode:" + process.ExitCode.ToString());
                    eventLogWriter.Warning(7103, "External process crash detected: " + ToolName(process) + " exitCode=" + process.ExitCode.ToString());
                }
            }
        }
        foreach (var process in normalExProcess)
        {
            process.EnableRaisingEvents = false;
            process.OutputDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
            process.ErrorDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
            exProcess.Remove(process);
            // Once the entry is dropped, a tool that exited with code 0 is not logged again until
            // a StartRequest sets it up afresh.
            exLoggers.Remove(ToolName(process));
            logger.LogInformation(ToolName(process) + "は正常終了しています。監視対象から外します。");
        }
        // A tool with a non-zero exit code is started again from its old settings on each tick
        // that finds it exited, so one that keeps failing is restarted about once a second.
        foreach (var process in abnormalExProcess)
        {
            process.EnableRaisingEvents = false;
            process.OutputDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);
            process.ErrorDataReceived -= new DataReceivedEventHandler(Proc_OutputDataReceived);

            exProcess.Remove(process);

            //再起動対応
            var proc = new Process();
            // The restart copies the old StartInfo, so settings changed since the first start are
            // not picked up. exLoggers keeps its old entry, which still matches the file name.
            proc.StartInfo.FileName = process.StartInfo.FileName;
            proc.StartInfo.WorkingDirectory = process.StartInfo.WorkingDirectory;
            proc.StartInfo.CreateNoWindow = true;
            proc.StartInfo.UseShellExecute = false;

            proc.StartInfo.RedirectStandardOutput = true;
            proc.StartInfo.RedirectStandardError = true;
            proc.StartInfo.RedirectStandardInput = true;
            proc.StartInfo.Arguments = process.StartInfo.Arguments;
            //呼出しイベントハンドラを登録する
            proc.OutputDataReceived += new DataReceivedEventHandler(Proc_OutputDataReceived);
            proc.ErrorDataReceived += new DataReceivedEventHandler(Proc_OutputDataReceived);
            //非同期出力を有効にする（起動前に必要）
            proc.EnableRaisingEvents = true;
            proc.StartInfo.Verb = "RunAs";

            // Added only once started: if Start throws, the error is caught by the 8003 handler and
            // the tool is no longer watched, while the others still are.
            proc.Start();
            exProcess.Add(proc);
            logger.LogInformation("外部プロセスを再起動しました。名前：" + ToolName(proc));
            // Reading starts only once the restart succeeded and the process is back in exProcess.
            proc.BeginOutputReadLine();
            proc.BeginErrorReadLine();
        }
    }

    /// <summary>
    /// ウォッチドックタイマ実行処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void WatchDogTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
    {
        // Ticks wait here while a request or an earlier tick holds the lock, and AutoReset keeps
        // firing every second meanwhile.
        lock (@lock)
        {
            // A tick that was already waiting for the lock when a stop turned the timer off must
            // not restart the gateway that the stop has just ended.
            if (!((Timer)sender).Enabled)
            {
                return;
            }
            // The two monitors have their own try blocks, so a failure in the gateway pass does
            // not skip the external tool pass.
            try
            {

                //FieldGatewayの監視
                GatewayMonitorWork();
            }
            catch (Exception ex)
            {
                logger.LogError(
                      ex,
                      "Error occurred executing GatewayMonitorWork in WatchDogTimer_Elapsed");
                eventLogWriter.Error(8002, "Gateway watchdog monitor failed: " + ex.Message);
            }
            try
            {
                //外部プロセスの監視
                ExProcessMonitorWork();
            }
            catch (Exception ex)
            {
                logger.LogError(
                      ex,
                      "Error occurred executing ExProcessMonitorWork in WatchDogTimer_Elapsed");
                eventLogWriter.Error(8003, "External process watchdog monitor failed: " + ex.Message);
            }
        }
    }
}

/// <summary>
/// Carries one request string from a caller to the service loop; the loop sets Done once it has
/// handled the request.
/// </summary>
public class GatewayMessage
{
    public GatewayMessage(string request)
    {
        Request = request;
    }
    public string Request { get; set; }
    /// <summary>
    /// Starts unsignalled; one Set releases the single WaitOne in Start or Stop.
    /// </summary>
    public AutoResetEvent Done { get; private set; } = new(false);
}
/// <summary>
/// Bounded channel of work items shared by callers and the service loop; any non-null object can be
/// queued, but the loop acts only on GatewayMessage.
/// </summary>
public class GatewayTaskQueue : IGatewayTaskQueue
{
    private readonly Channel<object> _queue;

    public GatewayTaskQueue(int capacity)
    {
        var options = new BoundedChannelOptions(capacity)
        {
            FullMode = BoundedChannelFullMode.Wait
        };
        _queue = Channel.CreateBounded<object>(options);
    }

    public async ValueTask EnqueueAsync(object workItem)
    {
        if (workItem == null)
        {
            throw new ArgumentNullException(nameof(workItem));
        }

        await _queue.Writer.WriteAsync(workItem);
    }

    public async ValueTask<object> DequeueAsync(
        CancellationToken cancellationToken)
    {
        // Waits until an item is queued; cancellation throws OperationCanceledException, which the
        // loop catches.
        var workItem = await _queue.Reader.ReadAsync(cancellationToken);

        return workItem;
    }

    /// <summary>
    /// Blocks the calling thread until the loop has run the request and set Done, also when a step
    /// threw.
    /// </summary>
    public void Start()
    {
        var m = new GatewayMessage("StartRequest");
        _queue.Writer.TryWrite(m);
        m.Done.WaitOne();
    }
    /// <summary>
    /// Same as Start, for a StopRequest.
    /// </summary>
    public void Stop()
    {
        var m = new GatewayMessage("StopRequest");
        _queue.Writer.TryWrite(m);
        m.Done.WaitOne();
    }  
}

public static class NetworkHelper
{
    /// <summary>
    /// Ports of all TCP listeners at the moment of the call; the Select is lazy, but
    /// GetActiveTcpListeners has already taken its snapshot.
    /// </summary>
    public static IEnumerable<int> EnumerateActivePorts()
    {

        IPGlobalProperties ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
        return ipGlobalProperties.GetActiveTcpListeners().Select(l => l.Port);

    }
}
