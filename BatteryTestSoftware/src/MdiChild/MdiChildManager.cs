/*
 * Creates and coordinates the child windows that show one battery test inside an MDI parent. The
 * constructor builds the forms, attaches each to the parent and gives each the same BatteryTest.
 * Show, hide, monitor and close calls are then forwarded to every form in list order. CreateReport
 * collects chart images and passes them with the test data to the report builder. AppendData
 * merges another test's readings into the shared data and reloads every form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Report;
using DataModel;
using FileParsers;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 子窗体管理器
    /// </summary>
    class MdiChildManager
    {
        private Form mMdiParent;
        private BatteryTest mTestData;
        public string File { get; set; }

        private List<FormTestBase> mFormList = new List<FormTestBase>();

        #region 全局方法
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public MdiChildManager(Form parent, BatteryTest testData)
        {
            mMdiParent = parent;
            mTestData = testData;

            //初始化窗体
            mFormList.Add(new FormGridView());
            // FormCapacity, FormCellVoltage and FormTXQX are created only when the test has
            // batteries; the table, voltage and current forms are always created.
            if (mTestData.Info.BatteryCount > 0)
            {
                mFormList.Add(new FormCapacity());
                mFormList.Add(new FormCellVoltage());
                mFormList.Add(new FormTXQX());
            }
            mFormList.Add(new FormVoltage());
            mFormList.Add(new FormCurrent());

            foreach (FormTestBase form in mFormList)
            {
                form.MdiParent = mMdiParent;
                form.SetTestData(mTestData);
            }
        }
        /// <summary>
        /// 显示窗体
        /// </summary>
        public void ShowForm()
        {
            foreach (FormTestBase form in mFormList)
            {
                form.Show();
            }

            // Tiling after all forms are shown arranges the open child windows side by side in the
            // parent.
            mMdiParent.LayoutMdi(MdiLayout.TileVertical);
        }
        /// <summary>
        /// 隐藏窗口
        /// </summary>
        public void Hide()
        {
            foreach (FormTestBase form in mFormList)
            {
                form.Hide();
            }
        }
        /// <summary>
        /// 驱动绘制
        /// </summary>
        public void StartMonitor()
        {
            foreach (FormTestBase form in mFormList)
            {
                form.StartMonitor();
            }
        }
        /// <summary>
        /// 暂停绘制
        /// </summary>
        public void StopMonitor()
        {
            foreach (FormTestBase form in mFormList)
            {
                form.StopMonitor();
            }
        }
        /// <summary>
        /// 关闭窗体
        /// </summary>
        public void Close()
        {
            foreach (FormTestBase form in mFormList)
            {
                form.Close();
            }
        }
        #endregion
        /// <summary>
        /// 创建测试报告
        /// 按当前显示的四种图形
        /// </summary>
        public bool CreateReport(string outFile)
        {
            Dictionary<ImageName.ReportCapacity, byte[]> reportImageData = new Dictionary<ImageName.ReportCapacity, byte[]>();
            bool isExportResistance = false;

            foreach (FormTestBase form in mFormList)
            {
                // Forms that match none of the checks below keep Undefine and are skipped by the
                // continue.
                ImageName.ReportCapacity index = ImageName.ReportCapacity.Undefine;
                if (form is FormCurrent)
                {
                    index = ImageName.ReportCapacity.Current;
                }
                else if (form is FormVoltage)
                {
                    index = ImageName.ReportCapacity.Voltage;
                }
                else if (form is FormTXQX)
                {
                    index = ImageName.ReportCapacity.Txqx;
                    // The resistance flag comes only from FormTXQX, so it stays false when the
                    // test has no batteries and that form was not created.
                    isExportResistance = ((FormTXQX)form).IsExportResistance();
                }
                else if (form is FormCapacity)
                {
                    index = ImageName.ReportCapacity.Capacity;
                }
                else
                {
                    continue;
                }

                // A form that returns no image is left out of the report; Dictionary.Add throws if
                // two forms map to the same key.
                byte[] data = form.GetChartImage();
                if (data != null)
                {
                    reportImageData.Add(index, data);
                }
            }

            return MakeReport.CapacityTest(outFile, mTestData, reportImageData, isExportResistance);
        }

        public void ShowTestInfo()
        {
            FormTestInfo info = new FormTestInfo();
            // Passed by ref, so the dialog can replace the manager's BatteryTest; the modal dialog
            // is disposed once it closes.
            info.SetTestData(ref mTestData);
            info.ShowDialog();
            info.Dispose();
        }

        public void AppendData(ref BatteryTest appendData)
        {
            //追加测试数据
            for (int i = 0; i < appendData.TimeList.Length; i++)
            {
                TimeSpan time = appendData.TimeList[i];
                // Only whole-minute readings after the start are merged. For example, 0:05:00 and
                // 1:00:00 are added, while 0:00:00 and 0:05:30 are skipped.
                if ((time.TotalMinutes != 0) && (time.Seconds == 0))
                {
                    mTestData.AppendTestData(appendData.DataList[time]);
                }
            }
            // The appended readings get their capacities, as the opened ones did.
            mTestData.CalculateSurplusCapAndTotalCap();

            foreach (FormTestBase form in mFormList)
            {
                // Every form receives the merged data again, and ShowForm then shows and re-tiles
                // them all.
                form.SetTestData(mTestData);
            }

            ShowForm();
        }

        public bool SaveAs(string file)
        {
            // Writes the test data as it now stands, including any appended readings, and returns
            // the result of Parser.WriteFile.
            return Parser.WriteFile(file, ref mTestData);
        }
    }
}
