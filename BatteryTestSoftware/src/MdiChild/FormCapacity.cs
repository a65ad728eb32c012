/*
 * Shows a battery's capacity as a pie chart built from the newest reading in mTestData.
 * InitControl swaps the designer's chart area and series for mCapacityArea and mCapacitySeries.
 * Because the series is a pie, it detaches the context menu and sets the slice labels. FillData
 * clears the series and redraws it from the last timestamp. The menu handlers change mType and
 * call FillData again, and GetChartImage renders the current chart to JPEG bytes.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace BatteryTestSoftware.MdiChild
{
    /// <summary>
    /// 容量图
    /// </summary>
    partial class FormCapacity : FormTestBase
    {
        /// <summary>
        /// GeneralCell is the series colour set in InitControl; the other two mark the highest and
        /// lowest point after the per-battery loop in FillData.
        /// </summary>
        private static readonly Color GoodCell = Color.Lime;       //电池状态好
        private static readonly Color GeneralCell = Color.Blue;    //电池状态中等
        private static readonly Color BadCell = Color.Red;         //电池状态差

        //图表区域
        private common.BaseChartArea mCapacityArea = new common.BaseChartArea();
        //图表序列
        private Series mCapacitySeries = new Series();

        //容量显示的类型
        private enum CapacityType
        {
            Remanent,   //剩余容量
            Real,       //实际容量
            Percent     //容量百分比
        }
        //当前容量显示类型（初始为容量百分比）
        private CapacityType mType = CapacityType.Percent;

        public FormCapacity()
        {
            InitializeComponent();
            InitControl();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitControl()
        {
            //设置X轴的缺省格式
            mCapacityArea.AxisX.LabelStyle.Format = "#0";

            //设置图表的可视区域
            capacityChart.ChartAreas.Clear();
            // The designer's ChartArea1 and Series1 are removed first, so the chart holds only the
            // area and series kept in these fields, which FillData later changes.
            capacityChart.ChartAreas.Add(mCapacityArea);

            //图表显示的序列
            mCapacitySeries.ChartType = SeriesChartType.Pie;
            mCapacitySeries.Color = GeneralCell;

            capacityChart.Series.Clear();
            capacityChart.Series.Add(mCapacitySeries);

            //饼图不需要右键菜单
            if (mCapacitySeries.ChartType == SeriesChartType.Pie)
            {
                this.ContextMenuStrip = null;
                // The label keywords print each slice's name and value, a line break, then its
                // share of the whole pie as a percentage.
                mCapacitySeries.Label = "#VALX:#VAL\r\n#PERCENT{P}";
            }
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        protected override void FillData()
        {
            try
            {
                //初始化
                mCapacitySeries.Points.Clear();

                //容量设置为百分比
                if (mType == CapacityType.Percent)
                {
                    // The axis range depends on mType: 0 to 1 with percent labels for Percent,
                    // otherwise up to the nominal capacity with an "AH" suffix. These run before
                    // the empty check, so they apply even when no points are drawn.
                    mCapacityArea.AxisY.Maximum = 1;
                    mCapacityArea.AxisY.LabelStyle.Format = "#0%";
                }
                else
                {
                    mCapacityArea.AxisY.Maximum = mTestData.Info.NominalCapacity;
                    mCapacityArea.AxisY.LabelStyle.Format = "#0AH";
                }

                //没有数据
                if (mTestData.TimeList.Length == 0)
                    return;

                // Only the newest reading is plotted; DataList is indexed by the timestamp taken
                // from the end of TimeList.
                TimeSpan last = mTestData.TimeList.Last();

                //图表是饼图显示
                if (mCapacitySeries.ChartType == SeriesChartType.Pie)
                {
                    // Both slices come from battery 0: Actual is its LostCapacity and Reserve is
                    // the rest of the nominal capacity. With 100 nominal and 30 lost, the pie
                    // shows 30 and 70. The return skips the per-battery loop.
                    mCapacitySeries.Points.AddXY("Actual", mTestData.DataList[last].BatteryArray[0].LostCapacity);
                    mCapacitySeries.Points.AddXY("Reserve", mTestData.Info.NominalCapacity - mTestData.DataList[last].BatteryArray[0].LostCapacity);
                    return;
                }

                //图表显示整体
                for(int i=0; i<mTestData.Info.BatteryCount; i++)
                {
                    double capacity;
                    if (mType == CapacityType.Percent)
                        capacity = mTestData.DataList[last].BatteryArray[i].CapacityPercent / 100;
                    else if (mType == CapacityType.Real)
                        capacity = mTestData.DataList[last].BatteryArray[i].RealCapacity;
                    else
                        capacity = mTestData.DataList[last].BatteryArray[i].RemanentCapacity;
                    
                    mCapacitySeries.Points.AddXY(i + 1, capacity);
                }
                //找到最大值和最小值，以特殊颜色显示
                mCapacitySeries.Points.FindMaxByValue().Color = GoodCell;
                mCapacitySeries.Points.FindMinByValue().Color = BadCell;
            }
            catch (Exception e)
            {
                // Any exception while building points is logged through Tracker.ExceptionLog and
                // not rethrown, so the series keeps whatever points were added before it.
                Tracker.ExceptionLog.Write(this, e);
            }
        }

        /// <summary>
        /// 获取图表截图
        /// </summary>
        /// <returns>图表截图字节</returns>
        public override byte[] GetChartImage()
        {
            //保存到缓存
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            // Resizing the form also resizes the docked chart, so the JPEG is rendered at about
            // this size; the form keeps the new size afterwards.
            this.Width = 600;
            this.Height = 400;
            capacityChart.SaveImage(stream, ChartImageFormat.Jpeg);
            //获取缓存的字节
            byte[] bytes = stream.ToArray();
            stream.Close();
            return bytes;
        }
        #region 右键菜单事件
        /// <summary>
        /// 显示剩余容量
        /// </summary>
        private void 剩余容量ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Each handler sets the display type, checks only its own menu item so the three act
            // like radio options, and redraws at once through FillData.
            mType = CapacityType.Remanent;

            剩余容量ToolStripMenuItem.Checked = true;
            实际容量ToolStripMenuItem.Checked = false;
            容量百分比ToolStripMenuItem.Checked = false;
            FillData();
        }

        /// <summary>
        /// 显示实际容量
        /// </summary>
        private void 实际容量ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mType = CapacityType.Real;

            剩余容量ToolStripMenuItem.Checked = false;
            实际容量ToolStripMenuItem.Checked = true;
            容量百分比ToolStripMenuItem.Checked = false;
            FillData();
        }

        /// <summary>
        /// 显示容量百分比
        /// </summary>
        private void 容量百分比ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            mType = CapacityType.Percent;

            剩余容量ToolStripMenuItem.Checked = false;
            实际容量ToolStripMenuItem.Checked = false;
            容量百分比ToolStripMenuItem.Checked = true;
            FillData();
        }
        #endregion
    }
}
