/*
 * Builds a capacity report from a sample test and reads the .xls back with NPOI. It checks the
 * cover cells, which optional sheets exist, and the capacity table against the capacities the test
 * computed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DataModel;
using NPOI.SS.UserModel;
using Report;
using Xunit;

namespace Tests
{
    public class ReportTests
    {
        /// <summary>
        /// CapacityReport reads its template under Application.StartupPath, the test host's
        /// folder here, so the template built beside the tests is put there first.
        /// </summary>
        public static void PlaceTemplate()
        {
            // The copy overwrites any existing file, so every test can call this again.
            string folder = Path.Combine(Application.StartupPath, "ReportTemplate");
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ReportTemplate", "STD_EN.xls"), Path.Combine(folder, "STD_EN.xls"), true);
        }

        [Fact]
        public void ReportHoldsTheCoverAndCapacityOfTheTest()
        {
            PlaceTemplate();
            BatteryTest test = Sample.Test(7, 3);
            test.Info.Stop = DataEnum.StopType.UtilityInterrupt;
            // The capacities must be computed before the report is made, or the capacity table
            // would show zeros.
            test.CalculateSurplusCapAndTotalCap();
            string file = Path.Combine(Path.GetTempPath(), "report.xls");

            // The picture map is empty, so the report is built with no chart images.
            Assert.True(MakeReport.CapacityTest(file, test, new Dictionary<ImageName.ReportCapacity, byte[]>(), false));

            IWorkbook book;
            using (FileStream stream = File.OpenRead(file))
            {
                book = WorkbookFactory.Create(stream);
            }
            ISheet cover = book.GetSheetAt(0);
            Assert.Equal("North", cover.GetRow(6).GetCell(2).StringCellValue);
            Assert.Equal("3", cover.GetRow(12).GetCell(2).StringCellValue);
            Assert.Equal("100", cover.GetRow(14).GetCell(2).StringCellValue);
            // The stop type is written as its enum name, not as translated text.
            Assert.Equal("UtilityInterrupt", cover.GetRow(24).GetCell(2).StringCellValue);
            Assert.Equal(-1, book.GetSheetIndex("Cell resistance"));
            Assert.NotEqual(-1, book.GetSheetIndex("Characteristic curve"));
            ISheet capacity = book.GetSheet("Capacity");
            Battery last = test.DataList[TimeSpan.FromMinutes(6)].GetBattery(0);
            // Row 20 holds cell 1 of the last reading, at 6 minutes. The numbers are written as
            // the text of the doubles, so the expected values use ToString.
            Assert.Equal("1", capacity.GetRow(20).GetCell(0).StringCellValue);
            Assert.Equal(last.RealCapacity.ToString(), capacity.GetRow(20).GetCell(2).StringCellValue);
            Assert.Equal(last.CapacityPercent.ToString(), capacity.GetRow(20).GetCell(4).StringCellValue);
            // Makes sure the comparison above is not between two zeros.
            Assert.NotEqual(0, last.RealCapacity);
        }
    }
}
