/*
 * Draws the measured current over elapsed test time as an area chart. FillData rebuilds every
 * point from mTestData and sets the Y range and X format. RefreshData appends only the readings
 * after mLastTime and falls back to FillData when a new reading leaves the Y range. InsertPoint
 * adds the single reading at mLastTime, so callers must set that field first. GetChartImage
 * renders the chart to JPEG bytes.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 电流图
    /// </summary>
    partial class FormCurrent : FormTestBase
    {
        //图表序列
        private Series mSeries = new Series();
        //图表显示的最后一个数据的时间点
        private TimeSpan? mLastTime = null;

        public FormCurrent()
        {
            InitializeComponent();
            InitControl();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitControl()
        {
            //设置Y轴显示文字的格式
            common.BaseChartArea area = new common.BaseChartArea();
            area.AxisY.LabelStyle.Format = "#0A";

            currentChart.ChartAreas.Clear();
            currentChart.ChartAreas.Add(area);

            //电流通过面的方式显示会比较直观
            mSeries.ChartType = SeriesChartType.Area;
            mSeries.Color = Color.Blue;
            // X values are DateTimes so the axis can use the time formats ResetChart picks, such
            // as "H:mm".
            mSeries.XValueType = ChartValueType.Time;
            mSeries.ToolTip = "#VALX #VALA";

            currentChart.Series.Clear();
            currentChart.Series.Add(mSeries);
        }

        /// <summary>
        /// 设置X轴的显示格式
        /// </summary>
        /// <param name="maxTime">显示的最大坐标值对应的时间，根据坐标值的范围自动设置格式</param>
        private void ResetChart(TimeSpan maxTime)
        {
            // The whole hours decide, so 1 day 2 h picks "HH:mm", and 7 min 5 s shows as 7:05.
            if (maxTime.TotalHours < 1)
            {
                if (maxTime.Minutes < 10)
                    currentChart.ChartAreas[0].AxisX.LabelStyle.Format = "m:ss";
                else
                    currentChart.ChartAreas[0].AxisX.LabelStyle.Format = "mm:ss";
            }
            else
            {
                if (maxTime.TotalHours < 10)
                    currentChart.ChartAreas[0].AxisX.LabelStyle.Format = "H:mm";
                else
                    currentChart.ChartAreas[0].AxisX.LabelStyle.Format = "HH:mm";
            }
        }

        /// <summary>
        /// 第一次初始化加载数据
        /// </summary>
        protected override void FillData()
        {
            try
            {
                mSeries.Points.Clear();

                //载入所有测试数据
                foreach (TimeSpan item in mTestData.TimeList)
                {
                    // The loop leaves mLastTime at the last timestamp, which RefreshData uses as
                    // its resume point; an empty list leaves mLastTime unchanged.
                    mLastTime = item;
                    InsertPoint();
                }

                //没有数据
                if (mTestData.TimeList.Length == 0)
                    return;

                //最大的点为坐标线的最大值（上边界）
                double[] maxYValue = mSeries.Points.FindMaxByValue().YValues;
                // Each limit keeps zero in view and adds 10% headroom. Readings from -20 A to 50 A
                // give an axis of -22 to 55, while readings all between 5 and 30 give 0 to 33.
                if (maxYValue[0] <= 0)
                    currentChart.ChartAreas[0].AxisY.Maximum = 0;
                else
                    currentChart.ChartAreas[0].AxisY.Maximum = maxYValue[0] * 1.1;
                //最小的点为坐标线的最小值（下边界）
                double[] minYValue = mSeries.Points.FindMinByValue().YValues;
                if (minYValue[0] >= 0)
                    currentChart.ChartAreas[0].AxisY.Minimum = 0;
                else
                    currentChart.ChartAreas[0].AxisY.Minimum = minYValue[0] * 1.1;

                ResetChart(mTestData.TimeList.Last());
            }
            catch (Exception e)
            {
                Tracker.ExceptionLog.Write(this, e);
            }
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void RefreshData()
        {
            // Nothing to do when the chart already holds at least as many points as there are
            // timestamps.
            if (mSeries.Points.Count >= mTestData.TimeList.Length)
                return;

            int i;
            // Resumes just after the last drawn timestamp. If that timestamp is no longer in
            // TimeList, IndexOf gives -1 and every reading is appended again from index 0.
            if(mLastTime == null)
                i = 0;
            else
                i = Array.IndexOf(mTestData.TimeList, mLastTime) + 1;

            for(; i<mTestData.TimeList.Length; i++)
            {
                mLastTime = mTestData.TimeList[i];
                InsertPoint();
            }
            // A reading beyond the Y limits that FillData set redraws the chart, and FillData sets
            // them again around every reading.
            if (mSeries.Points.FindMaxByValue().YValues[0] > currentChart.ChartAreas[0].AxisY.Maximum
                || mSeries.Points.FindMinByValue().YValues[0] < currentChart.ChartAreas[0].AxisY.Minimum)
                FillData();
            // ResetChart runs even when FillData already did, since the newest time may cross a
            // format boundary such as one hour.
            ResetChart(mTestData.TimeList.Last());
        }

        /// <summary>
        /// 根据改变的数据插入图表上的点
        /// </summary>
        private void InsertPoint()
        {
            if (mLastTime == null)
                return;

            TimeSpan time = mLastTime.Value;

            // new DateTime(time.Ticks) counts the span from DateTime's zero point, so its time of
            // day equals the elapsed span while that is under a day. The colour then follows the
            // sign: negative blue, zero transparent, positive red.
            int index = mSeries.Points.AddXY(new DateTime(time.Ticks), mTestData.DataList[time].Current);
            //根据电流大小，以不同的颜色显示
            if (mTestData.DataList[time].Current < 0)
                mSeries.Points[index].Color = Color.Blue;
            else if (mTestData.DataList[time].Current == 0)
                mSeries.Points[index].Color = Color.Transparent;
            else
                mSeries.Points[index].Color = Color.Red;
        }

        /// <summary>
        /// 获取图表截图
        /// </summary>
        /// <returns>图表截图字节</returns>
        public override byte[] GetChartImage()
        {
            //保存到缓存
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Resizing the form resizes the docked chart, so the JPEG is rendered at about this
            // size; the form keeps the new size afterwards.
            this.Width = 600;
            this.Height = 400;
            currentChart.SaveImage(stream, ChartImageFormat.Jpeg);
            //获取缓存的字节
            byte[] bytes = stream.ToArray();
            stream.Close();
            return bytes;
        }
    }
}
