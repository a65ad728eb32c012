/*
 * Sets fixed styling on a chart area: colored axis labels and lines, a dashed red horizontal grid,
 * no vertical grid, and cursors on both axes that the user can move.
 */
using System.Drawing;
using System.Windows.Forms.DataVisualization.Charting;

namespace BatteryTestSoftware.common
{
    public class BaseChartArea:ChartArea
    {
        public BaseChartArea()
        {
            // The minimum and maximum auto-fit sizes are equal, so X labels stay at size 8 instead
            // of shrinking.
            AxisX.LabelAutoFitMaxFontSize = 8;
            AxisX.LabelAutoFitMinFontSize = 8;
            AxisX.LabelStyle.Angle = 0;
            AxisX.LabelStyle.ForeColor = Color.Lime;
            AxisX.LineColor = Color.Black;
            AxisX.MajorGrid.Enabled = false;
            AxisY.LabelStyle.ForeColor = Color.Red;
            AxisY.LineColor =Color.Black;
            AxisY.MajorGrid.LineColor = Color.Red;
            AxisY.MajorGrid.LineDashStyle = ChartDashStyle.Dash;
            BackColor = Color.White;
            BorderColor = Color.White;
            IsSameFontSizeForAllAxes = true;

            CursorX.IsUserEnabled = true;
            // With a date-time X axis, the 0.1 interval in minutes makes the cursor snap to
            // 6-second steps.
            CursorX.IntervalType = DateTimeIntervalType.Minutes;
            CursorX.Interval = 0.1;
            CursorX.LineDashStyle = ChartDashStyle.Dash;

            CursorY.IsUserEnabled = true;
            // No interval type is set on Y, so its 0.1 step is in plain axis units.
            CursorY.Interval = 0.1;
            CursorY.LineDashStyle = ChartDashStyle.Dash;
        }
    }
}
