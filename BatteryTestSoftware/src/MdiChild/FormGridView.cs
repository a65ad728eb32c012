/*
 * Shows a test's readings as a read-only table with one row per recorded time: fixed columns for
 * time, total voltage, current and lost capacity, then one voltage column per battery. FillData
 * builds a DataTable from the test data and creates matching grid columns, while RefreshData
 * appends rows only for times after the last one added. The grid runs in virtual mode, so it
 * stores no values and asks CellValueNeeded for each visible cell, which reads the DataTable by
 * row and column index. mLastTime links these steps: both paths set it before AddRowToTable reads
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DataModel;
using BatteryTestSoftware.common;
using System.Drawing;
using Tracker;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 电压数据表格
    /// </summary>
    class FormGridView : FormTestBase
    {
        /// <summary>
        /// Header texts shown to the user; the table and grid columns are named with the literal
        /// field names, and FormGridView_Shown maps those names to these texts.
        /// </summary>
        private static string ColumnField_Time = "时间";
        private static string ColumnField_Voltage = "电压(V)";
        private static string ColumnField_Current = "电流(A)";
        private static string ColumnField_LostCapacity = "已放(AH)";

        /// <summary>
        /// Static, so all grid forms share one map; the first constructor fills it, and later ones
        /// find it non-empty and skip the adds.
        /// </summary>
        private static Dictionary<double, System.Drawing.Color> mCellColor = new Dictionary<double, System.Drawing.Color>();

        private DataTable mDataSource;
        private TimeSpan? mLastTime = null;
        /// <summary>
        /// Threshold keys of mCellColor in ascending order, 0.00 first and 1.10 last, rebuilt by
        /// each constructor.
        /// </summary>
        private List<double> mKeyList = new List<double>();

        #region 初始化

        public FormGridView()
        {
            InitializeComponent();

            if (mCellColor.Keys.Count == 0)
            {
                mCellColor.Add(1.10, Color.Blue);
                mCellColor.Add(1.08, Color.OrangeRed);
                mCellColor.Add(1.07, Color.Orchid);
                mCellColor.Add(1.06, Color.CadetBlue);
                mCellColor.Add(1.05, Color.BlueViolet);
                mCellColor.Add(1.04, Color.Orange);
                mCellColor.Add(1.00, Color.Green);
                mCellColor.Add(0.95, Color.PaleGreen);
                mCellColor.Add(0.90, Color.PaleVioletRed);
                mCellColor.Add(0.00, Color.Red);
            }

            mKeyList = mCellColor.Keys.ToList();
            mKeyList.Sort();

            InitControl();
        }

        private void InitControl()
        {
            VoltageGridView.RowHeadersVisible = false;
            VoltageGridView.ReadOnly = true;
            VoltageGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            VoltageGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.ColumnHeader;
            VoltageGridView.AllowUserToAddRows = false;
            // In virtual mode RowCount decides how many rows exist, and CellValueNeeded supplies
            // each value on demand.
            VoltageGridView.VirtualMode = true;
            VoltageGridView.MultiSelect = false;
        }

        #endregion

        protected override void FillData()
        {
            try
            {
                #region 添加表头

                // Column order fixes the indexes that AddRowToTable and CellValueNeeded use: 0
                // time, 1 voltage, 2 current, 3 lost capacity, then batteries from 4. With
                // BatteryCount 3 the table has 7 columns, and the last is named "#3".
                mDataSource = new DataTable();
                mDataSource.Columns.Add("ColumnField_Time", Type.GetType("System.TimeSpan"));
                mDataSource.Columns.Add("ColumnField_Voltage", Type.GetType("System.Double"));
                mDataSource.Columns.Add("ColumnField_Current", Type.GetType("System.Double"));
                mDataSource.Columns.Add("ColumnField_LostCapacity", Type.GetType("System.Int32"));
                for (int i = 1; i <= mTestData.Info.BatteryCount; ++i)
                {
                    mDataSource.Columns.Add("#" + i, Type.GetType("System.Double"));
                }

                #endregion

                #region 添加数据行

                // mLastTime is set before each add because AddRowToTable looks up that time's
                // reading in DataList.
                foreach (TimeSpan time in mTestData.TimeList)
                {
                    mLastTime = time;
                    AddRowToTable();
                }

                #endregion

                #region 添加列头

                int colCount = mDataSource.Columns.Count;
                // One grid column is recreated per table column with the same name, so grid column
                // i shows table column i.
                VoltageGridView.Columns.Clear();
                for (int i = 0; i < colCount; i++)
                {
                    DataGridViewColumn colHeader = new DataGridViewTextBoxColumn();
                    colHeader.Name = mDataSource.Columns[i].ColumnName;
                    VoltageGridView.Columns.Add(colHeader);
                }

                // Freezing the time column keeps it in view while the battery columns scroll
                // sideways.
                VoltageGridView.Columns[0].Frozen = true;
                // Rebuilt columns carry the field names again, so an append maps them to the header texts.
                FormGridView_Shown(this, EventArgs.Empty);
                VoltageGridView.RowCount = mDataSource.Rows.Count;

                #endregion
            }
            catch (Exception ex)
            {
                ExceptionLog.Write(this, ex);
            }
        }

        protected override void RefreshData()
        {
            // Compares time points with table rows; zero or less means nothing new, and the grid
            // is left unchanged.
            int addCount = mTestData.TimeList.Length - mDataSource.Rows.Count;
            if (addCount <= 0)
            {
                return;
            }

            int index;
            if (mLastTime == null)
            {
                index = 0;
            }
            else
            {
                // Resumes at the entry after the last time added; Array.IndexOf compares the boxed
                // TimeSpan by value.
                index = Array.IndexOf(mTestData.TimeList, mLastTime) + 1;
            }
            while (index < mTestData.TimeList.Length)
            {
                mLastTime = mTestData.TimeList[index];
                AddRowToTable();
                index++;
            }

            VoltageGridView.RowCount = mDataSource.Rows.Count;
            // After the loop index equals TimeList.Length, so this selects the newest row.
            VoltageGridView.Rows[index - 1].Selected = true;
        }

        private void AddRowToTable()
        {
            // Precondition: mLastTime is set and is a key of DataList; otherwise Value or the
            // lookup throws.
            TestData data = mTestData.DataList[mLastTime.Value];

            DataRow row = mDataSource.NewRow();
            row[0] = mLastTime;
            row[1] = data.Voltage;
            row[2] = data.Current;
            row[3] = data.LostCapacity;
            // Uses the reading's own BatteryCount, but the table has columns only for
            // Info.BatteryCount batteries, so the cell index 4 + i must name an existing column.
            for (int i = 0; i < data.BatteryCount; i++)
            {
                row[4 + i] = data.BatteryArray[i].Voltage;
            }

            mDataSource.Rows.Add(row);
        }

        private void VoltageGridView_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            try
            {
                // Grid indexes map one to one onto the table, and each value is shown as its
                // string form. For example, a time appears as TimeSpan text such as 01:05:00.
                e.Value = mDataSource.Rows[e.RowIndex][e.ColumnIndex].ToString();
                //判断是否电压列
                if (e.ColumnIndex < 4)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                ExceptionLog.Write(this, ex);
            }
        }

        #region 多语言

        /// <summary>
        /// Runs on the Shown event and again from FillData after columns are rebuilt; battery
        /// columns match no case and are left as they are.
        /// </summary>
        private void FormGridView_Shown(object sender, EventArgs e)
        {
            foreach (DataGridViewColumn col in VoltageGridView.Columns)
            {
                switch (col.Name)
                {
                    case "ColumnField_Time":
                        col.HeaderText = ColumnField_Time;
                        break;
                    case "ColumnField_Voltage":
                        col.HeaderText = ColumnField_Voltage;
                        break;
                    case "ColumnField_Current":
                        col.HeaderText = ColumnField_Current;
                        break;
                    case "ColumnField_LostCapacity":
                        col.HeaderText = ColumnField_LostCapacity;
                        break;
                }
            }
        }

        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private DataGridView VoltageGridView;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.VoltageGridView = new DataGridView();
            ((System.ComponentModel.ISupportInitialize)(this.VoltageGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // VoltageGridView
            // 
            this.VoltageGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.VoltageGridView.Dock = DockStyle.Fill;
            this.VoltageGridView.Location = new Point(0, 0);
            this.VoltageGridView.Margin = new Padding(1);
            this.VoltageGridView.Name = "VoltageGridView";
            this.VoltageGridView.RowTemplate.Height = 23;
            this.VoltageGridView.Size = new Size(284, 262);
            this.VoltageGridView.TabIndex = 6;
            this.VoltageGridView.CellValueNeeded += new DataGridViewCellValueEventHandler(this.VoltageGridView_CellValueNeeded);
            // 
            // FormGridView
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(284, 262);
            this.Controls.Add(this.VoltageGridView);
            this.Name = "FormGridView";
            this.Text = "数据表格";
            this.Shown += new EventHandler(this.FormGridView_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.VoltageGridView)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
