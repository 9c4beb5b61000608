using ClosedXML.Excel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace LibUtilities
{
    /// <summary>
    /// Keeps the workbook open until Dispose, and every read goes to the sheet named by
    /// ActiveSheet.
    /// </summary>
    public class SpreadSheet : IDisposable
    {
        private XLWorkbook workbook;

        private string _activeSheet;
        public string ActiveSheet
        {
            get { return _activeSheet; }
            // The name is looked up before it is stored, so if the lookup throws for an unknown
            // sheet, _activeSheet keeps its old value.
            set { workbook.Worksheet(value); _activeSheet = value; }
        }

        public List<string> SheetNames
        {
            get { return workbook.Worksheets.Select(s => s.Name).ToList(); }
        }

        public SpreadSheet(string filePath)
        {
            this.workbook = new XLWorkbook(filePath);
            // ClosedXML numbers sheets from 1, so this selects the first sheet.
            _activeSheet = workbook.Worksheet(1).Name;
        }

        /// <summary>
        /// Returns each cell's text in row-major order: for "A1:B2" the list is A1, B1, A2, B2.
        /// Cell(i, j) is counted from 1 within the range, not the sheet.
        /// </summary>
        public List<string> ReadValue(string target)
        {
            List<string> values = new List<string>();
            var range = workbook.Worksheet(_activeSheet).Range(target);
            for (int i = 1; i <= range.RowCount(); i++)
            {
                for (int j = 1; j <= range.ColumnCount(); j++)
                {
                    string value = range.Cell(i, j).Value.ToString();
                    if (value != null) values.Add(value);
                }
            }
            return values;
        }

        #region  IDisposable Support
        public void Dispose()
        {
            // No disposed flag is kept here, so repeat calls reach the workbook each time.
            if (workbook != null)
                workbook.Dispose();
        }
        #endregion
    }

    public class GeoCoord
    {
        public static GeoCoord Instance { get { return _instance; } }
        /// <summary>
        /// Created by this initializer and returned by Instance. The constructor is public, so any
        /// other instance starts its own watcher.
        /// </summary>
        public static GeoCoord _instance = new GeoCoord();

        /// <summary>
        /// Both stay 0 until a position change arrives while the watcher is Ready.
        /// </summary>
        public double Latitude { get; private set; }
        public double Longitude { get; private set; }

        private System.Device.Location.GeoCoordinateWatcher watcher
            = new System.Device.Location.GeoCoordinateWatcher(System.Device.Location.GeoPositionAccuracy.High);

        public GeoCoord()
        {
            this.watcher.PositionChanged += Watcher_PositionChanged;
            this.watcher.Start();

        }

        private void Watcher_PositionChanged(object sender, System.Device.Location.GeoPositionChangedEventArgs<System.Device.Location.GeoCoordinate> e)
        {
            // Events are ignored unless the watcher is Ready, and the position is read from the
            // watcher rather than from e.
            if (this.watcher.Status == System.Device.Location.GeoPositionStatus.Ready)
            {
                this.Latitude = this.watcher.Position.Location.Latitude;
                this.Longitude = this.watcher.Position.Location.Longitude;
            }
        }
    }

    public class HardwareMonitor : IDisposable
    {
        private LibreHardwareMonitor.Hardware.Computer computer;
        private bool isInitialized;
        private bool disposed;

        // シングルトンパターン
        private static HardwareMonitor instance;
        private static readonly object syncLock = new object();
        private static bool shutdownRequested = false;

        // 静的コンストラクタでプロセス終了時のハンドラを確実に登録
        static HardwareMonitor()
        {
            // Builds the shared instance once, so Instance returns it without locking work beyond
            // the check.
            instance = new HardwareMonitor();

            // 各種プロセス終了イベントにハンドラを登録
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => ForceShutdown();
            // Both events call ForceShutdown. The shutdownRequested flag makes the second call
            // return at once.
            AppDomain.CurrentDomain.DomainUnload += (sender, e) => ForceShutdown();
        }

        /// <summary>
        /// HardwareMonitorのインスタンスを取得します。
        /// 初期化に失敗してもインスタンスは常に返されます。
        /// </summary>
        public static HardwareMonitor Instance
        {
            get
            {
                lock (syncLock)
                {
                    // After Shutdown this returns null, because shutdownRequested is never reset.
                    if (instance == null && !shutdownRequested)
                    {
                        instance = new HardwareMonitor();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// 初期化が成功したかどうかを取得します
        /// </summary>
        public bool IsAvailable => isInitialized;

        /// <summary>
        /// ?? binds tighter than ?:, so "Unknown CPU" applies only when the monitor is initialized
        /// but lists no CPU hardware.
        /// </summary>
        public string CpuName => isInitialized ?
                    computer.Hardware.Where(hw => hw.HardwareType == LibreHardwareMonitor.Hardware.HardwareType.Cpu)
                        .Select(hw => hw.Name)
                        .FirstOrDefault() ?? "Unknown CPU" :
                    "CPU (Hardware Monitor Unavailable)";

        /// <summary>
        /// Each access runs a full sensor update. Reading CpuLoadNames and then CpuLoads samples
        /// twice, and the keys can differ if a sensor has no value on one pass.
        /// </summary>
        public List<string> CpuLoadNames
            => isInitialized ? GetCpuLoads().Keys.ToList() : new List<string>();

        public List<string> CpuTempertureNames
            => isInitialized ? GetCpuTemps().Keys.ToList() : new List<string>();

        public Dictionary<string, float> CpuLoads
            => isInitialized ? GetCpuLoads() : new Dictionary<string, float>();

        public Dictionary<string, float> CpuTempertures
            => isInitialized ? GetCpuTemps() : new Dictionary<string, float>();

        /// <summary>
        /// If Open or enabling the CPU throws, the instance is kept with isInitialized false and
        /// computer null, and every property returns its fallback.
        /// </summary>
        private HardwareMonitor()
        {
            try
            {
                computer = new LibreHardwareMonitor.Hardware.Computer();
                computer.Open();
                computer.IsCpuEnabled = true;
                isInitialized = true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"HardwareMonitor initialization failed: {ex}");
                isInitialized = false;
                computer = null;
            }
        }

        // ファイナライザ
        ~HardwareMonitor()
        {
            // The finalizer path also closes the computer, since Dispose(bool) does not branch on
            // disposing.
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag turns repeat calls into no-ops. Computer and isInitialized are
            // reset in finally even when Close throws, so later reads fall back.
            if (!disposed)
            {
                if (computer != null)
                {
                    try
                    {
                        computer.IsCpuEnabled = false;
                        computer.Close();
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine($"HardwareMonitor disposal failed: {ex}");
                    }
                    finally
                    {
                        computer = null;
                        isInitialized = false;
                    }
                }
                disposed = true;
            }
        }

        /// <summary>
        /// 厳格なシャットダウン - プロセス終了時に強制実行
        /// </summary>
        public static void Shutdown()
        {
            HardwareMonitor tempInstance = null;
            // The instance is detached under the lock and disposed outside it. Setting the flag
            // first makes later calls return at once and stops Instance from building a new
            // instance.
            lock (syncLock)
            {
                if (shutdownRequested)
                    return;

                shutdownRequested = true;
                tempInstance = instance;
                instance = null;
            }

            // インスタンスの破棄
            try
            {
                tempInstance?.Dispose();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"HardwareMonitor shutdown failed: {ex}");
                // Rethrown to direct callers; ForceShutdown catches it during process exit.
                throw;
            }
        }

        // プロセス強制終了用の内部メソッド
        private static void ForceShutdown()
        {
            try
            {
                Shutdown();
            }
            catch (Exception ex)
            {
                // プロセス終了中はログを出力するだけ
                Trace.WriteLine($"Force shutdown failed: {ex}");
            }
        }

        /// <summary>
        /// Each call updates the CPU's sensors, then copies their values.
        /// </summary>
        private Dictionary<string, float> GetCpuLoads()
        {
            if (!isInitialized || computer == null)
                return new Dictionary<string, float>();

            try
            {
                var cpu = computer.Hardware.FirstOrDefault(h => h.HardwareType == LibreHardwareMonitor.Hardware.HardwareType.Cpu);
                if (cpu == null)
                    return new Dictionary<string, float>();

                // Refreshes sensor readings before their Value is read.
                cpu.Update();
                var dict = new Dictionary<string, float>();
                foreach (var sensor in cpu.Sensors.Where(s => s.SensorType == LibreHardwareMonitor.Hardware.SensorType.Load))
                {
                    if (sensor.Value.HasValue)
                    {
                        // A duplicate sensor name makes Add throw, and the catch then returns an
                        // empty dictionary rather than a partial one. ClearValues follows each
                        // copy.
                        dict.Add(sensor.Name, (float)sensor.Value);
                        sensor.ClearValues();
                    }
                }

                return dict;
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"GetCpuLoads failed: {ex}");
                return new Dictionary<string, float>();
            }
        }

        private Dictionary<string, float> GetCpuTemps()
        {
            if (!isInitialized || computer == null)
                return new Dictionary<string, float>();

            try
            {
                var cpu = computer.Hardware.FirstOrDefault(h => h.HardwareType == LibreHardwareMonitor.Hardware.HardwareType.Cpu);
                if (cpu == null)
                    return new Dictionary<string, float>();

                cpu.Update();
                var dict = new Dictionary<string, float>();
                // Same steps as GetCpuLoads, filtered to temperature sensors.
                foreach (var sensor in cpu.Sensors.Where(s => s.SensorType == LibreHardwareMonitor.Hardware.SensorType.Temperature))
                {
                    if (sensor.Value.HasValue)
                    {
                        dict.Add(sensor.Name, (float)sensor.Value);
                        sensor.ClearValues();
                    }
                }

                return dict;
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"GetCpuTemps failed: {ex}");
                return new Dictionary<string, float>();
            }
        }
    }

    public class WildCard
    {
        public static string Replace(string target, string pattern, string replace)
        {
            char[] invalidPathChars = Path.GetInvalidFileNameChars();
            // A replacement containing any character not allowed in a file name leaves target
            // unchanged.
            if (0 <= replace.IndexOfAny(invalidPathChars))
            {
                return target;
            }

            // Each pattern character becomes regex text: ? stands for one character, * for any
            // run, and the rest are escaped. "a?c" becomes "a.c", which turns "abcadc" with
            // replace "Z" into "ZZ". The regex is unanchored, so matches may start anywhere in
            // target.
            var escapePattern = System.Text.RegularExpressions.Regex.Replace(pattern, ".", delegate (System.Text.RegularExpressions.Match m)
            {
                var c = m.Value;
                if (c.Equals("?"))
                    return @".";

                if (c.Equals("*"))
                    return @".*";

                return System.Text.RegularExpressions.Regex.Escape(c);
            });
            var regex = new System.Text.RegularExpressions.Regex(escapePattern);
            // $ sequences in replace are still read as regex substitution tokens. An empty match
            // where the previous match ended, as .* gives at the end of the text, is not replaced.
            int end = -1;
            return regex.Replace(target, m =>
            {
                // Target "abc" with pattern "*" gives ".*", which matches "abc" and sets end to 3,
                // then finds an empty match at 3. That match is skipped, so replace "X" yields
                // "X", not "XX".
                var skip = m.Length == 0 && m.Index == end;
                end = m.Index + m.Length;
                return skip ? string.Empty : m.Result(replace);
            });
        }
    }
}
