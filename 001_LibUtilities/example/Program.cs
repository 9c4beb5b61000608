using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ClosedXML.Excel;
using LibUtilities;

namespace LibUtilities.Example
{
    /// <summary>
    /// Calls each part of LibUtilities as a caller would and prints what it gives.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // CSScript: compile the script file once, then read through it.
            var script = new CSScript(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sample.csx"));
            var outputs = new List<Output>();
            var result = script.Read(new List<Input> { new Input { BrowsePath = "Objects/Counter", Value = 21 } }, ref outputs);
            Console.WriteLine("CSScript Read returned {0}: {1}", result, outputs[0].Value);

            // SpreadSheet: write a workbook with ClosedXML, then read a range back.
            var xlsx = Path.Combine(Path.GetTempPath(), "LibUtilities.Example.xlsx");
            using (var workbook = new XLWorkbook())
            {
                var sheet = workbook.Worksheets.Add("Sheet1");
                sheet.Cell("A1").Value = "Temperature";
                sheet.Cell("B1").Value = 23.5;
                sheet.Cell("A2").Value = "Pressure";
                sheet.Cell("B2").Value = 1013;
                workbook.SaveAs(xlsx);
            }
            using (var spreadSheet = new SpreadSheet(xlsx))
            {
                Console.WriteLine("SpreadSheet {0}: {1}", string.Join(",", spreadSheet.SheetNames), string.Join(" | ", spreadSheet.ReadValue("A1:B2")));
            }
            File.Delete(xlsx);

            // WildCard
            Console.WriteLine("WildCard: {0}", WildCard.Replace("data_2024-01.csv", "data_*.csv", "archive.csv"));

            // HardwareMonitor: each call reads the sensors anew.
            var monitor = HardwareMonitor.Instance;
            var loads = monitor.CpuLoads;
            Thread.Sleep(500);
            loads = monitor.CpuLoads;
            Console.WriteLine("CPU: {0} (available: {1})", monitor.CpuName, monitor.IsAvailable);
            foreach (var load in loads)
            {
                Console.WriteLine("  {0}: {1:F1} %", load.Key, load.Value);
            }
            foreach (var temperature in monitor.CpuTempertures)
            {
                Console.WriteLine("  {0}: {1:F1} °C", temperature.Key, temperature.Value);
            }
            HardwareMonitor.Shutdown();

            // GeoCoord
            Console.WriteLine("Position: {0}, {1}", GeoCoord.Instance.Latitude, GeoCoord.Instance.Longitude);
        }
    }
}
