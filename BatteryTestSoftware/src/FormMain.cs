/*
 * The main MDI window, which shows battery test data either read from a test file or collected
 * live from a serial-port monitor. Both sources end in ShowTestList, which stores the groups in
 * mTestList and refills the group drop-down. Selecting an index there calls ShowGroup, which
 * closes the previous MdiChildManager and creates one for the chosen group. The file, report and
 * test-info menus all act through mManager and do nothing until a group is shown. mMonitor decides
 * whether each new manager starts monitoring, so it must be set or cleared before ShowTestList
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BatteryTestSoftware.common;
using BatteryTestSoftware.MdiChild;
using Communication;
using DataModel;
using FileParsers;
using Tracker;

namespace BatteryTestSoftware
{
    /// <summary>
    /// 主窗体
    /// </summary>
    partial class FormMain : FormBase
    {
        /// <summary>
        /// The groups of the open file or of the monitor; the group drop-down picks the one shown.
        /// </summary>
        private List<BatteryTest> mTestList;
        /// <summary>
        /// Path of the file being shown; null while monitoring. It is handed to every new manager
        /// in ShowGroup.
        /// </summary>
        private string mFile;
        /// <summary>
        /// Manager for the group on screen. It is replaced on every group change and is null until
        /// the first group is shown.
        /// </summary>
        private MdiChildManager mManager;
        /// <summary>
        /// Non-null only while a monitor's port is open.
        /// </summary>
        private MonitorSerialPort mMonitor;
        /// <summary>
        /// The device-file read most recently started. It is kept so the next read can close it.
        /// </summary>
        private ReadFileSerialPort mReadFile;

        public FormMain()
        {
            InitializeComponent();
            // Menu items exist only after InitializeComponent, so the language check marks are set
            // afterwards.
            SetLanguageChecked();
        }

        #region 文件

        /// <summary>
        /// 打开测试文件
        /// </summary>
        public bool OpenFile(string file)
        {
            // ReadTestFile has already logged the failure and shown a message, so a null result
            // just returns false.
            List<BatteryTest> testList = ReadTestFile(file);
            if (testList == null)
            {
                return false;
            }
            // Monitoring is stopped only after the file reads. A file that fails to read therefore
            // leaves live monitoring running; once it reads, mMonitor is null and ShowGroup starts
            // no monitoring.
            StopMonitor();
            foreach (BatteryTest test in testList)
            {
                test.CalculateSurplusCapAndTotalCap();
            }
            ShowTestList(testList, file);
            return true;
        }

        /// <summary>
        /// 读取测试文件；没有数据时记录并提示，返回null
        /// </summary>
        private List<BatteryTest> ReadTestFile(string file)
        {
            List<BatteryTest> testList = Parser.ReadFile(file);
            // Rejects a null or empty list and a first group with no time samples. Only the first
            // group's TimeList is checked.
            if (testList == null || testList.Count == 0 || testList[0].TimeList.Length == 0)
            {
                ErrorLog.Write(this, "无法读取测试文件 " + file);
                MessageBox.Show(Constants.GetMessageString("Message_OpenFileFailed"));
                return null;
            }
            return testList;
        }

        private void ShowTestList(List<BatteryTest> testList, string file)
        {
            // Both fields are set before SelectedIndex is changed, because that change runs
            // ShowGroup, which reads them.
            mTestList = testList;
            mFile = file;
            toolStripComboBoxGroup.Items.Clear();
            for (int i = 0; i < testList.Count; i++)
            {
                toolStripComboBoxGroup.Items.Add((i + 1).ToString());
            }
            // A single group still gets item "1" and is selected; only the drop-down itself is
            // hidden.
            toolStripComboBoxGroup.Visible = testList.Count > 1;
            // Clearing the items leaves no selection, so this shows the first group through
            // SelectedIndexChanged.
            toolStripComboBoxGroup.SelectedIndex = 0;
        }

        /// <summary>
        /// 显示一组数据，关闭之前的窗口
        /// </summary>
        private void ShowGroup(int index)
        {
            // Only one manager's windows are open at a time; the old set is closed before the new
            // manager is built.
            if (mManager != null)
            {
                mManager.Close();
            }
            mManager = new MdiChildManager(this, mTestList[index]);
            mManager.File = mFile;
            mManager.ShowForm();
            // While monitoring, switching groups makes the new manager monitor too.
            if (mMonitor != null)
            {
                mManager.StartMonitor();
            }
        }

        private void toolStripComboBoxGroup_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1, as after the items are cleared, has no group to show.
            if (toolStripComboBoxGroup.SelectedIndex >= 0)
            {
                ShowGroup(toolStripComboBoxGroup.SelectedIndex);
            }
        }

        private void 打开ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The filter lists both upper- and lower-case extensions.
            dialog.Filter = "XNY|*.XNY;*.xny";
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                OpenFile(dialog.FileName);
            }
        }

        private void 追加ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Appending needs a shown group to add to.
            if (mManager == null)
            {
                return;
            }
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "XNY|*.XNY;*.xny";
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            List<BatteryTest> testList = ReadTestFile(dialog.FileName);
            if (testList == null)
            {
                return;
            }
            // Only the first group of the appended file is passed on, even if the file holds
            // several.
            BatteryTest appendData = testList[0];
            mManager.AppendData(ref appendData);
        }

        private void 另存为ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mManager == null)
            {
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "XNY|*.XNY";
            // SaveAs runs only after OK, and the failure message appears only when it returns
            // false.
            if (dialog.ShowDialog() == DialogResult.OK && !mManager.SaveAs(dialog.FileName))
            {
                MessageBox.Show(Constants.GetMessageString("Message_SaveFailed"));
            }
        }

        private void 导出报表ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mManager == null)
            {
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Excel|*.xls";
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            if (mManager.CreateReport(dialog.FileName))
            {
                MessageBox.Show(Constants.GetMessageString("Message_ReportSucceeded"));
            }
            else
            {
                MessageBox.Show(Constants.GetMessageString("Message_ReportFailed"));
            }
        }

        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void 测试信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mManager != null)
            {
                mManager.ShowTestInfo();
            }
        }

        #endregion

        #region 设备

        /// <summary>
        /// 开始实时监测：填写测试信息，打开串口，窗口每秒刷新
        /// </summary>
        private void 开始监测ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            BatteryTest test = new BatteryTest();
            FormTestInfo info = new FormTestInfo();
            info.SetTestData(ref test);
            if (info.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // The dialog writes its values into test.Info, so the info used here is what the user
            // confirmed. The port name comes from the PortName config entry.
            StartMonitor(test.Info, ConfigHelper.GetAppConfig("PortName"));
        }

        public bool StartMonitor(TestInfo info, string portName)
        {
            // Any earlier monitor is closed first. The new one is stored only after its port
            // opens, so a failed open leaves nothing monitoring.
            StopMonitor();
            MonitorSerialPort monitor = new MonitorSerialPort();
            // The StorageCount config entry must hold an integer.
            monitor.SetTestInfo(int.Parse(ConfigHelper.GetAppConfig("StorageCount")), info);
            try
            {
                monitor.StartRead(portName, GetDeviceType(info.Device));
            }
            catch (Exception ex)
            {
                ExceptionLog.Write(this, ex);
                MessageBox.Show(Constants.GetMessageString("Message_PortOpenFailed"));
                return false;
            }
            mMonitor = monitor;
            // mMonitor is set on the line before, so the ShowGroup reached through ShowTestList
            // starts monitoring on the new manager. The groups have no file, so mFile becomes
            // null.
            ShowTestList(monitor.CapacityTestArray.ToList(), null);
            return true;
        }

        /// <summary>
        /// The device family is the start of the device's name: FBO, IDCE or FBI. Undefine has no
        /// family and is read as FBO, whose frames all three families share.
        /// </summary>
        private static MonitorSerialPort.DeviceType GetDeviceType(DataEnum.DeviceType device)
        {
            // The device's enum member name is compared with each family name in value order, and
            // the first family that begins the name is returned.
            foreach (MonitorSerialPort.DeviceType type in Enum.GetValues(typeof(MonitorSerialPort.DeviceType)))
            {
                if (device.ToString().StartsWith(type.ToString()))
                {
                    return type;
                }
            }
            return MonitorSerialPort.DeviceType.FBO;
        }

        private void StopMonitor()
        {
            if (mMonitor == null)
            {
                return;
            }
            // The manager is told to stop before the port it reads from is closed.
            if (mManager != null)
            {
                mManager.StopMonitor();
            }
            mMonitor.Close();
            // Cleared so that later group changes do not start monitoring.
            mMonitor = null;
        }

        private void 停止监测ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            StopMonitor();
        }

        /// <summary>
        /// 从设备读取文件
        /// </summary>
        private void 读取设备文件ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "XNY|*.XNY";
            if (dialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            // An earlier read is closed before a new one replaces it.
            if (mReadFile != null)
            {
                mReadFile.Close();
            }
            mReadFile = new ReadFileSerialPort(this, SetProgress);
            // The save path is given before reading starts.
            mReadFile.SaveFile(dialog.FileName);
            mReadFile.StartRead(ConfigHelper.GetAppConfig("PortName"), ReadFileSerialPort.DeviceType.CT);
        }

        /// <summary>
        /// Progress callback passed to ReadFileSerialPort. Current is clamped so Value never
        /// exceeds Maximum; for example, current 1200 with max 1000 shows 1000.
        /// </summary>
        private void SetProgress(long current, int min, long max)
        {
            toolStripProgressBar1.Minimum = min;
            toolStripProgressBar1.Maximum = (int)max;
            toolStripProgressBar1.Value = (int)Math.Min(current, max);
        }

        #endregion

        #region 语言

        private void SetLanguage(LanguageHelper.AppLanguage language)
        {
            // The choice is written to config and then read back, so the check marks show whatever
            // GetLanguageType now returns. This method only changes the check marks.
            ConfigHelper.UpdateAppConfig("Language", language.ToString());
            SetLanguageChecked();
        }

        private void SetLanguageChecked()
        {
            LanguageHelper.AppLanguage language = LanguageHelper.GetLanguageType();
            // GetLanguageType returns only these two values, so exactly one item is checked.
            中文ToolStripMenuItem.Checked = language == LanguageHelper.AppLanguage.Chinese;
            englishToolStripMenuItem.Checked = language == LanguageHelper.AppLanguage.English;
        }

        private void 中文ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage(LanguageHelper.AppLanguage.Chinese);
        }

        private void englishToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetLanguage(LanguageHelper.AppLanguage.English);
        }

        #endregion
    }
}
