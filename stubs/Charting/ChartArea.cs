// Stand-in for the chart area part of System.Windows.Forms.DataVisualization.Charting: Mono's copy
// of that assembly only throws and no NuGet package serves the real one. Only the members that the
// program's forms use are here; Chart hands them to ZedGraph when it draws.
using System;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartDashStyle { NotSet, Dash, Solid }

    public enum DateTimeIntervalType { Auto, Minutes }

    public class ChartArea
    {
        public string Name { get; set; }
        public Axis AxisX { get; } = new Axis();
        public Axis AxisY { get; } = new Axis();
        public Color BackColor { get; set; }
        public Color BorderColor { get; set; }
        public bool IsSameFontSizeForAllAxes { get; set; }
        public Cursor CursorX { get; } = new Cursor();
        public Cursor CursorY { get; } = new Cursor();
    }

    public class Axis
    {
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public Color LineColor { get; set; } = Color.Black;
        public int LabelAutoFitMaxFontSize { get; set; } = 10;
        public int LabelAutoFitMinFontSize { get; set; } = 6;
        public LabelStyle LabelStyle { get; } = new LabelStyle();
        public Grid MajorGrid { get; } = new Grid();

        /// <summary>
        /// Copies the settings onto a ZedGraph axis; NaN limits stay automatic.
        /// </summary>
        internal void Apply(ZedGraph.Axis axis)
        {
            axis.Scale.MinAuto = double.IsNaN(Minimum);
            axis.Scale.MaxAuto = double.IsNaN(Maximum);
            if (!axis.Scale.MinAuto)
                axis.Scale.Min = Minimum;
            if (!axis.Scale.MaxAuto)
                axis.Scale.Max = Maximum;
            if (!string.IsNullOrEmpty(LabelStyle.Format))
                axis.Scale.Format = LabelStyle.Format;
            axis.Scale.FontSpec.Size = LabelAutoFitMaxFontSize;
            // ZedGraph turns the Y axis's labels by a further 90 degrees.
            axis.Scale.FontSpec.Angle = LabelStyle.Angle + (axis is ZedGraph.YAxis ? 90 : 0);
            if (!LabelStyle.ForeColor.IsEmpty)
                axis.Scale.FontSpec.FontColor = LabelStyle.ForeColor;
            axis.Color = LineColor;
            axis.MajorGrid.IsVisible = MajorGrid.Enabled;
            axis.MajorGrid.Color = MajorGrid.LineColor;
            axis.MajorGrid.DashOff = MajorGrid.LineDashStyle == ChartDashStyle.Dash ? 5 : 0;
        }
    }

    public class LabelStyle
    {
        public int Angle { get; set; }
        public Color ForeColor { get; set; }
        public string Format { get; set; }
    }

    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public Color LineColor { get; set; } = Color.Gray;
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;
    }

    /// <summary>
    /// A line the user puts on the chart with a click, snapped to Interval.
    /// </summary>
    public class Cursor
    {
        public bool IsUserEnabled { get; set; }
        public DateTimeIntervalType IntervalType { get; set; }
        public double Interval { get; set; }
        public ChartDashStyle LineDashStyle { get; set; }

        internal double Position = double.NaN;

        /// <summary>
        /// Sets the position from a clicked value; with Minutes, value and step are in days.
        /// </summary>
        internal void Click(double value)
        {
            double step = IntervalType == DateTimeIntervalType.Minutes ? Interval / 1440 : Interval;
            Position = step > 0 ? Math.Round(value / step) * step : value;
        }
    }
}
