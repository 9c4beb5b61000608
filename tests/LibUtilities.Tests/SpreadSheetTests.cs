using System;
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;
using LibUtilities;
using Xunit;

namespace LibUtilities.Tests
{
    public class SpreadSheetTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

        public SpreadSheetTests()
        {
            using (var workbook = new XLWorkbook())
            {
                var first = workbook.Worksheets.Add("Data");
                first.Cell("A1").Value = "a1";
                first.Cell("B1").Value = 2;
                first.Cell("A2").Value = "a2";
                workbook.Worksheets.Add("Other").Cell("A1").Value = "other";
                workbook.SaveAs(path);
            }
        }

        public void Dispose()
        {
            File.Delete(path);
        }

        [Fact]
        public void ReadsRangeRowByRowFromTheActiveSheet()
        {
            using (var sheet = new SpreadSheet(path))
            {
                Assert.Equal(new List<string> { "Data", "Other" }, sheet.SheetNames);
                Assert.Equal("Data", sheet.ActiveSheet);
                Assert.Equal(new List<string> { "a1", "2", "a2", "" }, sheet.ReadValue("A1:B2"));

                sheet.ActiveSheet = "Other";
                Assert.Equal(new List<string> { "other" }, sheet.ReadValue("A1"));
            }
        }

        [Fact]
        public void UnknownSheetThrowsAndKeepsTheActiveSheet()
        {
            using (var sheet = new SpreadSheet(path))
            {
                sheet.ActiveSheet = "Other";

                Assert.ThrowsAny<Exception>(() => sheet.ActiveSheet = "Missing");
                Assert.Equal("Other", sheet.ActiveSheet);
            }
        }
    }
}
