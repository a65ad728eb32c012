/*
 * Drives the application's forms with no user present. The tests cover editing a test's details in
 * FormTestInfo, merging appended readings through MdiChildManager and saving them, building a
 * report from the curve currently shown, and the language menu. Forms are really shown and their
 * controls are found by name, so renaming a control in a form breaks these tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using BatteryTestSoftware;
using BatteryTestSoftware.common;
using BatteryTestSoftware.MdiChild;
using DataModel;
using FileParsers;
using NPOI.SS.UserModel;
using Xunit;

namespace Tests
{
    public class MenuTests
    {
        /// <summary>
        /// MdiChildManager opens its windows as MDI children, so it needs a visible container like
        /// this one.
        /// </summary>
        public static Form Parent()
        {
            Form parent = new Form();
            parent.IsMdiContainer = true;
            parent.Show();
            return parent;
        }

        /// <summary>
        /// SetTestData takes the test by ref; the next two tests show that edits reach it only when
        /// OK succeeds.
        /// </summary>
        private static FormTestInfo Info(BatteryTest test)
        {
            FormTestInfo info = new FormTestInfo();
            info.SetTestData(ref test);
            info.Show();
            return info;
        }

        [Fact]
        public void TestInfoWritesTheEditsBackOnOk()
        {
            BatteryTest test = Sample.Test(1, 2);
            using (FormTestInfo info = Info(test))
            {
                Assert.Equal("North", info.Controls.Find("Branch", true)[0].Text);
                // An unset production date shows as an empty box and is still DateTime.MinValue
                // after OK.
                Assert.Equal("", info.Controls.Find("ProductionDate", true)[0].Text);
                info.Controls.Find("Branch", true)[0].Text = "South";
                info.Controls.Find("NominalCapacity", true)[0].Text = "200";
                // The test time is typed as hh:mm:ss, so "01:30:00" becomes 90 minutes.
                info.Controls.Find("TestTime", true)[0].Text = "01:30:00";
                ((ComboBox)info.Controls.Find("Stop", true)[0]).SelectedIndex = (int)DataEnum.StopType.ManualStop;
                ((Button)info.AcceptButton).PerformClick();

                Assert.Equal(DialogResult.OK, info.DialogResult);
            }
            Assert.Equal("South", test.Info.Branch);
            Assert.Equal(200, test.Info.NominalCapacity);
            Assert.Equal(TimeSpan.FromMinutes(90), test.Info.TestTime);
            Assert.Equal(DataEnum.StopType.ManualStop, test.Info.Stop);
            Assert.Equal(DateTime.MinValue, test.Info.ProductionDate);
        }

        [Fact]
        public void TestInfoWithAValueThatDoesNotParseLeavesTheTest()
        {
            BatteryTest test = Sample.Test(1, 2);
            using (FormTestInfo info = Info(test))
            {
                info.Controls.Find("Branch", true)[0].Text = "South";
                info.Controls.Find("BatteryCount", true)[0].Text = "many";
                // A value that does not parse brings up a modal message; Answer closes it so that
                // PerformClick returns.
                ProgramTests.Answer(() => ((Button)info.AcceptButton).PerformClick());

                Assert.NotEqual(DialogResult.OK, info.DialogResult);
            }
            // Nothing is written back, not even the Branch edit, which did parse.
            Assert.Equal("North", test.Info.Branch);
            Assert.Equal(2, test.Info.BatteryCount);
        }

        [Fact]
        public void AppendAndSaveAsKeepTheMergedReadings()
        {
            using (Form parent = Parent())
            {
                BatteryTest test = Sample.Test(3, 2);
                MdiChildManager manager = new MdiChildManager(parent, test);
                manager.ShowForm();
                BatteryTest append = Sample.Test(3, 2);
                // The base test has readings at 0 to 2 minutes. The appended test has three
                // readings plus one an hour later, yet the merged grid and the saved file hold six
                // readings, one per minute.
                append.DataList.Add(TimeSpan.FromHours(1), new TestData(2));

                manager.AppendData(ref append);

                DataGridView grid = ProgramTests.Find<DataGridView>(ProgramTests.Child<FormGridView>(parent));
                Assert.Equal(6, grid.RowCount);
                Assert.Equal(6, grid.ColumnCount);
                Assert.Equal("时间", grid.Columns[0].HeaderText);
                // After an append the capacities are worked out again over the merged readings, so
                // a later reading has a real capacity.
                Assert.NotEqual(0, test.DataList[TimeSpan.FromMinutes(5)].GetBattery(0).RealCapacity);
                string file = Path.Combine(Path.GetTempPath(), "merged.XNY");
                Assert.True(manager.SaveAs(file));
                // The saved merged test opens again with readings at 0 to 5 minutes.
                Assert.Equal(Enumerable.Range(0, 6).Select(m => TimeSpan.FromMinutes(m)), Parser.ReadFile(file)[0].TimeList);
            }
        }

        [Fact]
        public void ReportHoldsTheChartPicturesAndTheSheetsOfTheShownCurve()
        {
            ReportTests.PlaceTemplate();
            using (Form parent = Parent())
            {
                BatteryTest test = Sample.Test(8, 3);
                test.CalculateSurplusCapAndTotalCap();
                MdiChildManager manager = new MdiChildManager(parent, test);
                manager.ShowForm();
                FormTXQX txqx = ProgramTests.Child<FormTXQX>(parent);
                // The second context-menu item switches the curve to resistance. The report then
                // holds the resistance sheet instead of the voltage one.
                txqx.ContextMenuStrip.Items[1].PerformClick();
                Assert.True(txqx.IsExportResistance());
                string file = Path.Combine(Path.GetTempPath(), "charts.xls");

                Assert.True(manager.CreateReport(file));

                IWorkbook book;
                using (FileStream stream = File.OpenRead(file))
                {
                    book = WorkbookFactory.Create(stream);
                }
                Assert.Equal(6, book.GetAllPictures().Count);
                Assert.Equal(-1, book.GetSheetIndex("Start and end voltage"));
                Assert.NotEqual(-1, book.GetSheetIndex("Start and end resistance"));
            }
        }

        [Fact]
        public void LanguageMenuKeepsTheChoiceForWindowsOpenedAfterIt()
        {
            try
            {
                using (FormMain main = new FormMain())
                {
                    // The item is found by its visible text across all drop-downs; Single throws
                    // if no item or more than one item matches.
                    main.MainMenuStrip.Items.OfType<ToolStripMenuItem>().SelectMany(m => m.DropDownItems.OfType<ToolStripMenuItem>()).Single(m => m.Text == "English").PerformClick();
                }
                // The choice is kept in the app config, which is where windows created later get
                // their texts.
                Assert.Equal("English", ConfigHelper.GetAppConfig("Language"));
                using (FormTXQX txqx = new FormTXQX())
                {
                    Assert.Equal("Voltage", txqx.ContextMenuStrip.Items[0].Text);
                }
                using (FormTestInfo info = Info(Sample.Test(1, 1)))
                {
                    Assert.Equal("Discharge", info.Controls.Find("Test", true)[0].Text);
                }
            }
            finally
            {
                // Runs even when an assertion fails, so later tests start from Chinese.
                ConfigHelper.UpdateAppConfig("Language", "Chinese");
            }
        }
    }
}
