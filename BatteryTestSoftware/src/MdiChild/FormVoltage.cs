/*
 * Plots a test's total voltage against elapsed time as a single line and exports that chart as a
 * JPEG image. FillData redraws every point and sets the Y limits and the X label format.
 * RefreshData appends only the points after mLastTime and calls FillData again when a new value
 * leaves the current Y range. ResetChart picks the time label format from the latest time.
 */
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using DataModel;
using BatteryTestSoftware.common;
using System.Windows.Forms;
using System.IO;
using Tracker;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 电压
    /// </summary>
    class FormVoltage : FormTestBase
    {
        private BaseChartArea mVoltageArea=new BaseChartArea();
        private Series mVoltageSeries=new Series();
        private TimeSpan? mLastTime = null;

        #region 全局方法
        /// <summary>
        /// 初始化窗体
        /// </summary>
        public FormVoltage()
        {
            InitializeComponent();
        
            InitControl();
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        private void InitControl()
        {
            // The custom format "#0V" rounds to whole volts, so 12.6 is labeled 13V.
            mVoltageArea.AxisY.LabelStyle.Format = "#0V";
            // The designer's area and series are replaced by the fields, so all formats and points
            // go to mVoltageArea and mVoltageSeries.
            voltageChart.ChartAreas.Clear();
            voltageChart.ChartAreas.Add(mVoltageArea);

            mVoltageSeries.ChartType = SeriesChartType.Line;
            mVoltageSeries.Color = System.Drawing.Color.Lime;
            mVoltageSeries.XValueType = ChartValueType.Time;
            voltageChart.Series.Clear();
            voltageChart.Series.Add(mVoltageSeries);
        }

        /// <summary>
        /// Picks the label width from elapsed time: 0:07:30 gives m:ss, 0:45:00 gives mm:ss,
        /// 3:20:00 gives H:mm and 12:00:00 gives HH:mm.
        /// </summary>
        private void ResetChart(TimeSpan maxTime)
        {
            if (maxTime.TotalHours < 1)
            {
                if (maxTime.Minutes < 10)
                {
                    mVoltageArea.AxisX.LabelStyle.Format = "m:ss";
                }
                else
                {
                    mVoltageArea.AxisX.LabelStyle.Format = "mm:ss";
                }
            }
            else
            {
                if (maxTime.TotalHours < 10)
                {
                    mVoltageArea.AxisX.LabelStyle.Format = "H:mm";
                }
                else
                {
                    mVoltageArea.AxisX.LabelStyle.Format = "HH:mm";
                }
            }
        }
        #endregion

        protected override void FillData()
        {
            try
            {
                mVoltageSeries.Points.Clear();
                foreach (TimeSpan time in mTestData.TimeList)
                {
                    mLastTime = time;
                    // X is a DateTime whose ticks equal the elapsed TimeSpan, so the Time axis
                    // reads as elapsed hours and minutes.
                    mVoltageSeries.Points.AddXY(new DateTime(time.Ticks), mTestData.DataList[time].Voltage);
                }

                // With no readings, the points are cleared but the axis limits and label format
                // stay as they were. FindMaxByValue is never called on an empty series.
                if (mTestData.TimeList.Length == 0)
                {
                    return;
                }

                #region 初始化坐标轴显示效果

                double[] tempArray;
                //设定y轴的最大电压为最大电压的1.1倍
                tempArray = mVoltageSeries.Points.FindMaxByValue().YValues;
                // The factors push each limit away from the data whatever its sign. A maximum of
                // 13.5 gives 14.85 and one of -2 gives -1.8; a minimum of 12 gives 10.8 and one of
                // -2 gives -2.2; zero gives zero.
                if (tempArray[0] > 0)
                {
                    mVoltageArea.AxisY.Maximum = tempArray[0] * 1.1;
                }
                else
                {
                    mVoltageArea.AxisY.Maximum = tempArray[0] * 0.9;
                }

                //y轴的最小值初始化为最小电压的0.9
                tempArray = mVoltageSeries.Points.FindMinByValue().YValues;
                if (tempArray[0] > 0)
                {
                    mVoltageArea.AxisY.Minimum = tempArray[0] * 0.9;
                }
                else
                {
                    mVoltageArea.AxisY.Minimum = tempArray[0] * 1.1;
                }

                //x轴显示格式初始化
                ResetChart(mTestData.TimeList.Last());

                #endregion
            }
            catch (Exception ex)
            {
                ExceptionLog.Write(this, ex);
            }
        }

        protected override void RefreshData()
        {
            // Nothing is new when the series already has as many points as there are times.
            if (mVoltageSeries.Points.Count >= mTestData.TimeList.Length)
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
                index = Array.IndexOf(mTestData.TimeList, mLastTime) + 1;
            }
            while (index < mTestData.TimeList.Length)
            {
                mLastTime = mTestData.TimeList[index];
                mVoltageSeries.Points.AddXY(new DateTime(mLastTime.Value.Ticks), mTestData.DataList[mLastTime.Value].Voltage);
                index++;
            }
            // A reading beyond the Y limits that FillData set redraws the chart, and FillData sets
            // them again around every reading.
            if (mVoltageSeries.Points.FindMaxByValue().YValues[0] > mVoltageArea.AxisY.Maximum
                || mVoltageSeries.Points.FindMinByValue().YValues[0] < mVoltageArea.AxisY.Minimum)
            {
                FillData();
            }
            // Runs on every refresh that adds points, so the labels widen as the test passes 10
            // minutes, 1 hour and 10 hours.
            ResetChart(mTestData.TimeList.Last());
        }

        public override Byte[] GetChartImage()
        {
            MemoryStream stream = new MemoryStream();
            // The docked chart follows the form's size, so the image is saved at about 600 by 400
            // rather than the 284 by 262 default, and the form keeps that size afterwards.
            this.Width = 600;
            this.Height = 400;
            voltageChart.SaveImage(stream, ChartImageFormat.Jpeg);
            byte[] data = stream.ToArray();
            stream.Close();
            return data;
        }

        #region 窗体设计器生成的代码

        private System.ComponentModel.IContainer components = null;
        private Chart voltageChart;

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
            ChartArea chartArea1 = new ChartArea();
            Series series1 = new Series();
            this.voltageChart = new Chart();
            ((System.ComponentModel.ISupportInitialize)(this.voltageChart)).BeginInit();
            this.SuspendLayout();
            // 
            // voltageChart
            // 
            chartArea1.Name = "ChartArea1";
            this.voltageChart.ChartAreas.Add(chartArea1);
            this.voltageChart.Dock = DockStyle.Fill;
            this.voltageChart.Location = new System.Drawing.Point(0, 0);
            this.voltageChart.Margin = new Padding(1);
            this.voltageChart.Name = "voltageChart";
            series1.ChartArea = "ChartArea1";
            series1.Name = "Series1";
            this.voltageChart.Series.Add(series1);
            this.voltageChart.Size = new System.Drawing.Size(284, 262);
            this.voltageChart.TabIndex = 4;
            this.voltageChart.Text = "chart4";
            // 
            // FormVoltage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 262);
            this.Controls.Add(this.voltageChart);
            this.Name = "FormVoltage";
            this.Text = "电压";
            ((System.ComponentModel.ISupportInitialize)(this.voltageChart)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
