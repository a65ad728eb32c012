/*
 * Draws one line per battery cell over elapsed test time, showing either each cell's voltage or
 * its internal resistance. FillData clears and rebuilds every series from mTestData, then sets the
 * Y minimum from the lowest positive value and the X label format from the last time. The two
 * context-menu handlers flip showVoltage, switch the Y label format and call FillData again. The
 * chart area mTxqxArea is shared by InitControl, ResetChart and the handlers, so its formats and
 * minimum carry over from one redraw to the next. GetChartImage renders the current view to JPEG
 * bytes for the report, and IsExportResistance tells the report which quantity that image holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;
using DataModel;
using BatteryTestSoftware.common;
using System.IO;
using Tracker;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 特性曲线
    /// </summary>
    class FormTXQX : FormTestBase
    {
        /// <summary>
        /// When false, the chart plots internal resistance, and the report is told so through
        /// IsExportResistance.
        /// </summary>
        bool showVoltage = true;
        /// <summary>
        /// The only chart area in use, because InitControl clears the designer's area and adds this
        /// one, so every axis setting made later lands here.
        /// </summary>
        private BaseChartArea mTxqxArea = new BaseChartArea();

        public bool IsExportResistance()
        {
            return !showVoltage;
        }

        #region 全局方法

        public FormTXQX()
        {
            InitializeComponent();
            InitControl();

            // Only English gets the English menu texts, and any other language gets the Chinese
            // ones.
            LanguageHelper.AppLanguage type = LanguageHelper.GetLanguageType();
            if (type == LanguageHelper.AppLanguage.English)
            {
                ToolStripMenuItem_Voltage.Text = "Voltage";
                ToolStripMenuItem_Resistance.Text = "Resistance";
            }
            else
            {
                ToolStripMenuItem_Voltage.Text = "电压";
                ToolStripMenuItem_Resistance.Text = "内阻";
            }
        }

        private void InitControl()
        {
            // Matches the initial showVoltage = true. The menu handlers switch between this format
            // and the mΩ format.
            mTxqxArea.AxisY.LabelStyle.Format = "#0.0V";
            txqx_Chart.ChartAreas.Clear();
            txqx_Chart.ChartAreas.Add(mTxqxArea);
        }

        /// <summary>
        /// Chooses the X label format from the last time: under 10 min "m:ss", under 1 h "mm:ss",
        /// under 10 h "H:mm", otherwise "HH:mm". The whole hours count, so 1 day 2 h counts as 26.
        /// </summary>
        private void ResetChart(TimeSpan maxTime)
        {
            // Worked cases: 0:07:30 gives "m:ss", 0:45:00 gives "mm:ss", 3:20:00 gives "H:mm" and
            // 12:00:00 gives "HH:mm".
            if (maxTime.TotalHours < 1)
            {
                if (maxTime.Minutes < 10)
                {
                    mTxqxArea.AxisX.LabelStyle.Format = "m:ss";
                }
                else
                {
                    mTxqxArea.AxisX.LabelStyle.Format = "mm:ss";
                }
            }
            else
            {
                if (maxTime.TotalHours < 10)
                {
                    mTxqxArea.AxisX.LabelStyle.Format = "H:mm";
                }
                else
                {
                    mTxqxArea.AxisX.LabelStyle.Format = "HH:mm";
                }
            }
        }
        #endregion
        
        protected override void FillData()
        {
            try
            {
                // Cleared first because FillData runs again on every voltage/resistance switch.
                txqx_Chart.Series.Clear();
                //颜色表
                System.Drawing.Color[] subSeriesColor = new System.Drawing.Color[6] { 
                    System.Drawing.Color.Red, System.Drawing.Color.Lime, System.Drawing.Color.Yellow,
                    System.Drawing.Color.Fuchsia, System.Drawing.Color.Blue, System.Drawing.Color.Purple };

                #region 添加绘图序列

                // Series are added in cell order, so series i later receives the readings of
                // BatteryArray[i].
                for (int i = 0; i < mTestData.Info.BatteryCount; i++)
                {
                    Series series = new Series();
                    series.ChartType = SeriesChartType.Line;
                    // The six colours repeat, so cell 7 is drawn red like cell 1.
                    series.Color = subSeriesColor[i % subSeriesColor.Length];
                    // X values are DateTimes built from the TimeSpan ticks, so the axis formats
                    // elapsed time as a time of day.
                    series.XValueType = ChartValueType.Time;
                    txqx_Chart.Series.Add(series);
                }

                #endregion
                
                #region 添加数据点

                // Lowest positive value across all cells and times, which stays null when no
                // reading is positive.
                double? allMinValue = null;
                foreach (TimeSpan time in mTestData.TimeList)
                {
                    // Position within BatteryArray, used to pick the matching series for each
                    // reading.
                    int batteryIndex = 0;
                    foreach (Battery battery in mTestData.DataList[time].BatteryArray)
                    {
                        double yValue;
                        if (showVoltage)
                        {
                            yValue = battery.Voltage;
                        }
                        else
                        {
                            // The value is plotted as stored, and the "mΩ" label format only
                            // appends text without scaling it.
                            yValue = battery.Resistance;
                        }

                        // Zero or negative readings are neither plotted nor counted toward the
                        // minimum; the next cell still goes to its own series.
                        if (yValue <= 0)
                        {
                            batteryIndex++;
                            continue;
                        }
                        //添加数据坐标
                        txqx_Chart.Series[batteryIndex].Points.AddXY(new DateTime(time.Ticks), yValue);

                        //如果最小值没有初始化 或 比最小值小 更新最小值
                        if (allMinValue == null)
                        {
                            allMinValue = yValue;
                        }
                        else if (allMinValue > yValue)
                        {
                            allMinValue = yValue;
                        }

                        batteryIndex++;
                    }
                }

                #endregion
                
                #region 初始化坐标轴显示效果

                //y轴的最小值初始化为最小电压的0.9
                if (allMinValue != null)
                {
                    // The axis starts at 90% of the lowest plotted value, e.g. 1.00 V gives 0.90.
                    // If nothing was plotted, the previous minimum stays.
                    mTxqxArea.AxisY.Minimum = (double)allMinValue * 0.9;
                }

                // With no readings, the X label format is left unchanged.
                if (mTestData.TimeList.Length == 0)
                {
                    return;
                }
                //x轴显示格式初始化
                ResetChart(mTestData.TimeList.Last());

                #endregion
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so the chart keeps whatever series and
                // points were added before the error.
                ExceptionLog.Write(this, ex);
            }
        }

        /// <summary>
        /// Captures whichever view, voltage or resistance, was chosen last.
        /// </summary>
        public override Byte[] GetChartImage()
        {
            MemoryStream stream = new MemoryStream();
            // The chart is docked to fill the form, so resizing the form fixes the saved image at
            // this size.
            this.Width = 600;
            this.Height = 300;
            txqx_Chart.SaveImage(stream, ChartImageFormat.Jpeg);
            // ToArray copies the buffer, so the returned bytes stay valid after the stream is
            // closed.
            byte[] data = stream.ToArray();
            stream.Close();
            return data;
        }

        #region 右键菜单

        private void 内阻ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The two menu items act as a pair, and each handler leaves exactly one of them
            // checked.
            ToolStripMenuItem_Voltage.Checked = false;
            ToolStripMenuItem_Resistance.Checked = true;
            showVoltage = false;
            // Resistance labels use milliohms with one decimal, e.g. "12.5mΩ".
            mTxqxArea.AxisY.LabelStyle.Format = "#0.0mΩ";
            // FillData reads showVoltage to choose the values, so the flag must be set before this
            // call, and the Y minimum is then recomputed from resistances.
            FillData();
        }

        private void 电压ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem_Voltage.Checked = true;
            ToolStripMenuItem_Resistance.Checked = false;
            showVoltage = true;
            mTxqxArea.AxisY.LabelStyle.Format = "#0.0V";
            // Same steps as the resistance handler, switching the chart back to voltage and the V
            // label format.
            FillData();
        }
        #endregion

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private Chart txqx_Chart;
        /// <summary>
        /// Assigned as the form's context menu, so a right click anywhere on the form offers the
        /// voltage and resistance switch.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem ToolStripMenuItem_Voltage;
        private ToolStripMenuItem ToolStripMenuItem_Resistance;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout with the chart docked to fill the form; InitControl and FillData later
        /// replace the designer's chart area and series.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ChartArea chartArea1 = new ChartArea();
            Series series1 = new Series();
            this.txqx_Chart = new Chart();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.ToolStripMenuItem_Voltage = new ToolStripMenuItem();
            this.ToolStripMenuItem_Resistance = new ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.txqx_Chart)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txqx_Chart
            // 
            chartArea1.Name = "ChartArea1";
            this.txqx_Chart.ChartAreas.Add(chartArea1);
            this.txqx_Chart.Dock = DockStyle.Fill;
            this.txqx_Chart.Location = new System.Drawing.Point(0, 0);
            this.txqx_Chart.Margin = new Padding(1);
            this.txqx_Chart.Name = "txqx_Chart";
            series1.ChartArea = "ChartArea1";
            series1.Name = "Series1";
            this.txqx_Chart.Series.Add(series1);
            this.txqx_Chart.Size = new System.Drawing.Size(284, 262);
            this.txqx_Chart.TabIndex = 2;
            this.txqx_Chart.Text = "chart2";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
                this.ToolStripMenuItem_Voltage,
                this.ToolStripMenuItem_Resistance});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(101, 48);
            // 
            // ToolStripMenuItem_Voltage
            // 
            this.ToolStripMenuItem_Voltage.Checked = true;
            this.ToolStripMenuItem_Voltage.CheckState = CheckState.Checked;
            this.ToolStripMenuItem_Voltage.Name = "ToolStripMenuItem_Voltage";
            this.ToolStripMenuItem_Voltage.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItem_Voltage.Text = "电压";
            this.ToolStripMenuItem_Voltage.Click += new EventHandler(this.电压ToolStripMenuItem_Click);
            // 
            // ToolStripMenuItem_Resistance
            // 
            this.ToolStripMenuItem_Resistance.Name = "ToolStripMenuItem_Resistance";
            this.ToolStripMenuItem_Resistance.Size = new System.Drawing.Size(100, 22);
            this.ToolStripMenuItem_Resistance.Text = "内阻";
            this.ToolStripMenuItem_Resistance.Click += new EventHandler(this.内阻ToolStripMenuItem_Click);
            // 
            // FormTXQX
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.ContextMenuStrip = this.contextMenuStrip1;
            this.Controls.Add(this.txqx_Chart);
            this.Name = "FormTXQX";
            this.Text = "特性曲线";
            ((System.ComponentModel.ISupportInitialize)(this.txqx_Chart)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
