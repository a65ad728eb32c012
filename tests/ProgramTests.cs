/*
 * Tests the main window and its MDI child windows from end to end. They cover opening files, chart
 * contents, the one-second monitor refresh, logging on failures and language texts. The helpers
 * find a single child window by type, search controls recursively, and close modal dialogs that
 * would otherwise block the test thread. Tests run one at a time because they share the app
 * config, the log files and the temp file names.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using BatteryTestSoftware;
using BatteryTestSoftware.common;
using BatteryTestSoftware.MdiChild;
using DataModel;
using FileParsers;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ProgramTests
    {
        public static T Child<T>(Form parent) where T : Form
        {
            // Throws unless exactly one open child window has type T.
            return parent.MdiChildren.OfType<T>().Single();
        }

        public static T Find<T>(Control parent) where T : Control
        {
            // Direct children of type T come first, then each child's subtree in order. Because
            // evaluation is lazy, the search stops at the first match; it gives null when nothing
            // matches.
            return parent.Controls.OfType<T>().Concat(parent.Controls.Cast<Control>().Select(Find<T>)).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Runs a job that may show a modal message or dialog, and closes each one as it opens.
        /// </summary>
        public static void Answer(Action action)
        {
            // A WinForms timer ticks through the message loop, which a modal dialog's own loop
            // keeps pumping, so the tick can close a dialog opened inside action.
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                timer.Tick += (sender, e) =>
                {
                    // ToList copies the list first because closing a form changes
                    // Application.OpenForms.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        form.Close();
                    }
                };
                timer.Start();
                // Disposing the timer after action returns stops the ticks.
                action();
            }
        }

        [Fact]
        public void OpenShowsEachGroupOfTheFileInTheSixWindows()
        {
            BatteryTest test = Sample.Test(12, 3);
            string file = Path.Combine(Path.GetTempPath(), "open.XNY");
            Parser.WriteFile(file, ref test);
            using (FormMain main = new FormMain())
            {
                main.Show();
                Assert.True(main.OpenFile(file));

                // Opening a file shows six child windows.
                Assert.Equal(6, main.MdiChildren.Length);
                Assert.Equal(12, Find<DataGridView>(Child<FormGridView>(main)).RowCount);
                Assert.Equal(12, Find<Chart>(Child<FormCurrent>(main)).Series[0].Points.Count);
                // One series per cell, so three series for three cells.
                Assert.Equal(3, Find<Chart>(Child<FormTXQX>(main)).Series.Count);

                // A second open replaces the windows instead of adding six more.
                Assert.True(main.OpenFile(ParserTests.TwoGroupFile()));
                Assert.Equal(6, main.MdiChildren.Length);
                // The combo box holds one item per group in the file. Choosing the second group
                // redraws the curve from that group's cells: 2.15 instead of 2.2.
                ToolStripComboBox group = main.MainMenuStrip.Items.OfType<ToolStripComboBox>().Single();
                Assert.Equal(2, group.Items.Count);
                Assert.Equal(2.2, Find<Chart>(Child<FormTXQX>(main)).Series[0].Points[0].YValues[0]);
                group.SelectedIndex = 1;
                Assert.Equal(2.15, Find<Chart>(Child<FormTXQX>(main)).Series[0].Points[0].YValues[0]);
            }
        }

        [Fact]
        public void ChartsKeepEachCellInItsOwnSeriesAndRisingVoltagesInView()
        {
            BatteryTest test = Sample.Test(3, 2);
            // The zero voltage is left out of cell 0's series, which has only two points. Cell 1's
            // rise to 2.5 V stays in its series and lifts the axis maximum of the cell-voltage
            // chart.
            test.DataList[TimeSpan.Zero].GetBattery(0).Voltage = 0;
            test.DataList[TimeSpan.FromMinutes(2)].GetBattery(1).Voltage = 2.5;
            using (Form parent = MenuTests.Parent())
            {
                new MdiChildManager(parent, test).ShowForm();

                Chart txqx = Find<Chart>(Child<FormTXQX>(parent));
                Assert.Equal(new[] { 2.15, 2.1 }, txqx.Series[0].Points.Select(p => p.YValues[0]));
                Assert.Equal(new[] { 2.1, 2.05, 2.5 }, txqx.Series[1].Points.Select(p => p.YValues[0]));
                Assert.Equal(2.5, Find<Chart>(Child<FormCellVoltage>(parent)).ChartAreas[0].AxisY.Maximum);
            }
        }

        /// <summary>
        /// Lets the windows' one-second timers tick.
        /// </summary>
        private static void Wait()
        {
            // Pumps messages for 2.5 s, so the one-second timers tick at least twice while the
            // test thread waits.
            DateTime end = DateTime.Now.AddSeconds(2.5);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void MonitorWindowsTakeNewReadingsEachSecondUntilClosed()
        {
            BatteryTest test = Sample.Test(2, 1);
            using (Form parent = MenuTests.Parent())
            {
                MdiChildManager manager = new MdiChildManager(parent, test);
                manager.ShowForm();
                Chart voltage = Find<Chart>(Child<FormVoltage>(parent));
                Chart current = Find<Chart>(Child<FormCurrent>(parent));
                // The reading added after StartMonitor must appear as a third point within a tick,
                // and the axes must widen to include 60 V and -45 A.
                manager.StartMonitor();
                TestData data = new TestData(1);
                data.Voltage = 60;
                data.Current = -45;
                test.DataList.Add(TimeSpan.FromMinutes(2), data);
                Wait();

                Assert.Equal(3, voltage.Series[0].Points.Count);
                Assert.True(voltage.ChartAreas[0].AxisY.Maximum >= 60);
                Assert.True(current.ChartAreas[0].AxisY.Minimum <= -45);

                // After Close, the reading added at 3 minutes is not drawn, so the current series
                // stays at three points.
                manager.Close();
                test.DataList.Add(TimeSpan.FromMinutes(3), new TestData(1));
                Wait();
                Assert.Equal(3, current.Series[0].Points.Count);
            }
        }

        [Fact]
        public void OpenOfAFileThatIsNoTestLogsAndKeepsTheWindows()
        {
            string file = Path.Combine(Path.GetTempPath(), "notes.txt");
            File.WriteAllText(file, "no test");
            using (FormMain main = new FormMain())
            {
                main.Show();
                // Answer closes the error message so that OpenFile can return false. The error log
                // entry names FormMain, and no window is opened.
                Assert.Contains("FormMain", Sample.NewLog("ErrorLog.txt", () => Answer(() => Assert.False(main.OpenFile(file)))));
                Assert.Empty(main.MdiChildren);
            }
        }

        [Fact]
        public void ConstantsGiveTheTextOfTheConfiguredLanguage()
        {
            try
            {
                ConfigHelper.UpdateAppConfig("Language", "English");
                Assert.Equal(LanguageHelper.AppLanguage.English, LanguageHelper.GetLanguageType());
                Assert.Equal("Utility interrupted", Constants.GetStopTypeStr(DataEnum.StopType.UtilityInterrupt));
                Assert.Equal("Undefined", Constants.GetTestTypeStr(DataEnum.TestType.Undefine));
                // An unknown language falls back to the Chinese texts, while device names are the
                // same in every language.
                ConfigHelper.UpdateAppConfig("Language", "Klingon");
                Assert.Equal("市电中断", Constants.GetStopTypeStr(DataEnum.StopType.UtilityInterrupt));
                Assert.Equal("FBI-10480CT", Constants.GetDeviceTypeStr(DataEnum.DeviceType.FBI_10480CT));
            }
            finally
            {
                ConfigHelper.UpdateAppConfig("Language", "Chinese");
            }
        }

        [Fact]
        public void ALogWhoseFileDoesNotOpenDropsItsEntries()
        {
            // Passes only if WriteLog does not throw when the log's folder does not exist.
            new Tracker.BaseLog("no-such-folder/ErrorLog.txt").WriteLog("entry");
        }

        [Fact]
        public void MonitorOnAPortThatDoesNotOpenShowsTheMessageLogsAndGoesOn()
        {
            ConfigHelper.UpdateAppConfig("StorageCount", "2");
            TestInfo info = new TestInfo();
            info.BatteryCount = 4;
            info.Device = DataEnum.DeviceType.FBI_4548CT;
            using (FormMain main = new FormMain())
            {
                main.Show();
                // A port that fails to open gives a message, which Answer closes, and an exception
                // log entry naming FormMain. StartMonitor returns false and opens no window.
                Assert.Contains("FormMain", Sample.NewLog("ExceptionLog.txt", () => Answer(() => Assert.False(main.StartMonitor(info, "/dev/no-such-port")))));
                Assert.Empty(main.MdiChildren);
            }
        }
    }
}
