/*
 * Plots each battery's voltage as a column, comparing the first reading with a chosen one.
 * FillData sizes the scroll bar, draws the first reading into mFirstDataSeries and the last into
 * mCurrentDataSeries, sets the Y range and lists every timestamp in the combo box. The combo box
 * and scroll bar both call ShowHistoryCellVoltage. It redraws only mCurrentDataSeries for the
 * picked index and moves both controls to that index, keeping them in step.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 单体电压图
    /// </summary>
    partial class FormCellVoltage : FormTestBase
    {
        private static readonly Color GoodCell = Color.Lime;       //电池状态好
        private static readonly Color GeneralCell = Color.Blue;    //电池状态中等
        private static readonly Color BadCell = Color.Red;         //电池状态差

        //Y坐标最大值显示环绕
        private Series mFirstDataSeries;

        //当前点数图表区域
        private Series mCurrentDataSeries;

        public FormCellVoltage()
        {
            InitializeComponent();
            InitControl();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitControl()
        {
            //设置共用的坐标格式
            common.BaseChartArea cellChartArea = new common.BaseChartArea();
            cellChartArea.AxisY.LabelStyle.Format = "#0.0";

            cellVoltageChart.ChartAreas.Clear();
            cellVoltageChart.ChartAreas.Add(cellChartArea);

            //设置显示的图表序列
            mFirstDataSeries = new Series();
            // The first reading is drawn in gray as a fixed reference; only the second series is
            // redrawn when another timestamp is picked.
            mFirstDataSeries.ChartType = SeriesChartType.StackedColumn;
            mFirstDataSeries.Color = Color.Gray;
            mCurrentDataSeries = new Series();
            mCurrentDataSeries.ChartType = SeriesChartType.Column;
            mCurrentDataSeries.Color = GeneralCell;

            cellVoltageChart.Series.Clear();
            cellVoltageChart.Series.Add(mFirstDataSeries);
            cellVoltageChart.Series.Add(mCurrentDataSeries);

            //滚动条最小值为0
            hScrollBar1.Minimum = 0;
        }

        /// <summary>
        /// 填充显示数据
        /// </summary>
        protected override void FillData()
        {
            try
            {
                //没有数据
                if (mTestData.TimeList.Length == 0)
                    return;

                //设置水平滚动条的最大值
                hScrollBar1.Maximum = mTestData.TimeList.Length - 1;

                //初始化图表序列
                mFirstDataSeries.Points.Clear();
                mCurrentDataSeries.Points.Clear();

                //开始到结束的区间内电压显示的坐标格式
                TimeSpan first = mTestData.TimeList.First();
                TimeSpan last = mTestData.TimeList.Last();

                // Points are numbered from 1 by battery position, reading BatteryCount entries
                // from both the first and the last timestamp.
                for (int i = 0; i < mTestData.Info.BatteryCount; i++)
                {
                    mFirstDataSeries.Points.AddXY(i + 1, mTestData.DataList[first].BatteryArray[i].Voltage);
                    mCurrentDataSeries.Points.AddXY(i + 1, mTestData.DataList[last].BatteryArray[i].Voltage);
                }

                //将最大值和最小值标出
                mCurrentDataSeries.Points.FindMaxByValue().Color = GoodCell;
                mCurrentDataSeries.Points.FindMinByValue().Color = BadCell;

                //查找开始的图表的显示区域的最大值，作为最大坐标值
                double[] maxYValue = mFirstDataSeries.Points.FindMaxByValue().YValues;
                // The maximum is the highest of the first and the last reading, so voltages that rise
                // while charging stay in view. ShowHistoryCellVoltage leaves it unchanged.
                cellVoltageChart.ChartAreas[0].AxisY.Maximum = Math.Max(maxYValue[0], mCurrentDataSeries.Points.FindMaxByValue().YValues[0]);

                //查找结束的图标的显示区域的最小值，作为最小坐标值
                double[] minYValue = mCurrentDataSeries.Points.FindMinByValue().YValues;
                // The lower limit is 90% of the lowest selected voltage, so a minimum of 3.2 V
                // starts the axis at 2.88 V.
                cellVoltageChart.ChartAreas[0].AxisY.Minimum = minYValue[0] * 0.9;

                //初始化下拉菜单项
                comboBox1.Items.Clear();
                foreach (TimeSpan item in mTestData.TimeList)
                    comboBox1.Items.Add(item.ToString());

                //初始化时显示最后一条数据
                comboBox1.SelectedIndex = comboBox1.Items.Count - 1;
                // After Items.Clear the selection is -1, so setting SelectedIndex above raises
                // SelectedIndexChanged, which runs ShowHistoryCellVoltage for the last index
                // before this line. With LargeChange 1 from the designer, a Maximum of the list
                // length minus 1 is a value the user can scroll to.
                hScrollBar1.Value = comboBox1.Items.Count - 1;
            }
            catch (Exception e)
            {
                Tracker.ExceptionLog.Write(this, e);
            }
        }

        /// <summary>
        /// 显示指定下标的历史数据
        /// </summary>
        /// <param name="pos">下标</param>
        private void ShowHistoryCellVoltage(int pos)
        {
            try
            {
                mCurrentDataSeries.Points.Clear();

                // Only the upper end is clamped, so an index past the list shows the last reading.
                if (pos >= mTestData.TimeList.Length)
                    pos = mTestData.TimeList.Length - 1;

                TimeSpan last = mTestData.TimeList[pos];
                int i = 1;
                // Unlike FillData, this walks the whole BatteryArray rather than BatteryCount
                // entries, numbering columns from 1.
                foreach (var item in mTestData.DataList[last].BatteryArray)
                {
                    mCurrentDataSeries.Points.AddXY(i++, item.Voltage);
                }

                //绘制出最大值和最小值
                mCurrentDataSeries.Points.FindMaxByValue().Color = GoodCell;
                mCurrentDataSeries.Points.FindMinByValue().Color = BadCell;

                //查找结束的图标的显示区域的最小值，作为最小坐标值
                double[] minYValue = mCurrentDataSeries.Points.FindMinByValue().YValues;
                cellVoltageChart.ChartAreas[0].AxisY.Minimum = minYValue[0] * 0.9;

                // When called from the scroll bar, this index change raises SelectedIndexChanged
                // and redraws once more with the same pos. Setting Value in code does not raise
                // Scroll, so the calls stop there.
                comboBox1.SelectedIndex = pos;
                hScrollBar1.Value = pos;
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, which can leave mCurrentDataSeries empty or
                // partly filled.
                Tracker.ExceptionLog.Write(this, e);
            }
        }
        /// <summary>
        /// 下拉菜单选项改变
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            ShowHistoryCellVoltage(comboBox1.SelectedIndex);
        }
        /// <summary>
        /// 水平滚动条发生滚动
        /// </summary>
        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            ShowHistoryCellVoltage(hScrollBar1.Value);
        }
    }
}
