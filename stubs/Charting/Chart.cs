// Stand-in for System.Windows.Forms.DataVisualization.Charting.Chart: Mono's copy of that assembly
// only throws (SaveImage is not implemented, CursorX and LabelStyle are null) and no NuGet package
// serves the real one. This Control paints its series with ZedGraph, on screen and in SaveImage.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using ZedGraph;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum ChartImageFormat { Jpeg }

    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
            Series = new SeriesCollection(this);
            BackColor = Color.White;
        }

        public Collection<ChartArea> ChartAreas { get; } = new Collection<ChartArea>();
        public SeriesCollection Series { get; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>
        /// Renders the chart at the control's size.
        /// </summary>
        public void SaveImage(Stream imageStream, ChartImageFormat format)
        {
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    Draw(graphics, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                }
                using (MemoryStream jpeg = new MemoryStream())
                {
                    bitmap.Save(jpeg, ImageFormat.Jpeg);
                    byte[] bytes = jpeg.ToArray();
                    // libgdiplus writes a JFIF density of 1:1 with no unit, which readers take as
                    // 1 dpi; the screen's 96 dpi is set in its place.
                    bytes[13] = 1;
                    bytes[15] = 96;
                    bytes[17] = 96;
                    imageStream.Write(bytes, 0, bytes.Length);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics, ClientRectangle);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (ChartAreas.Count == 0)
                return;
            double x, y;
            using (Graphics graphics = CreateGraphics())
            {
                CreatePane(graphics, ClientRectangle).ReverseTransform(e.Location, out x, out y);
            }
            if (ChartAreas[0].CursorX.IsUserEnabled)
                ChartAreas[0].CursorX.Click(x);
            if (ChartAreas[0].CursorY.IsUserEnabled)
                ChartAreas[0].CursorY.Click(y);
            Invalidate();
        }

        private void Draw(Graphics graphics, Rectangle bounds)
        {
            graphics.Clear(BackColor);
            if (bounds.Width < 10 || bounds.Height < 10)
                return;
            GraphPane pane = CreatePane(graphics, bounds);
            pane.Draw(graphics);
            if (ChartAreas.Count == 0)
                return;
            ChartArea area = ChartAreas[0];
            RectangleF rect = pane.Chart.Rect;
            using (Pen pen = new Pen(Color.Red) { DashStyle = DashStyle.Dash })
            {
                if (!double.IsNaN(area.CursorX.Position))
                {
                    float x = pane.GeneralTransform(area.CursorX.Position, 0, CoordType.AxisXYScale).X;
                    if (x >= rect.Left && x <= rect.Right)
                        graphics.DrawLine(pen, x, rect.Top, x, rect.Bottom);
                }
                if (!double.IsNaN(area.CursorY.Position))
                {
                    float y = pane.GeneralTransform(0, area.CursorY.Position, CoordType.AxisXYScale).Y;
                    if (y >= rect.Top && y <= rect.Bottom)
                        graphics.DrawLine(pen, rect.Left, y, rect.Right, y);
                }
            }
        }

        /// <summary>
        /// Builds a ZedGraph pane from the first chart area and the series.
        /// </summary>
        private GraphPane CreatePane(Graphics graphics, Rectangle bounds)
        {
            // ZedGraph loses a pie in a tall, narrow pane, so a pie chart gets a square one.
            if (Series.Count > 0 && Series.All(s => s.ChartType == SeriesChartType.Pie))
            {
                int side = Math.Min(bounds.Width, bounds.Height);
                bounds = new Rectangle(bounds.X + (bounds.Width - side) / 2, bounds.Y + (bounds.Height - side) / 2, side, side);
            }
            GraphPane pane = new GraphPane(bounds, "", "", "");
            pane.Title.IsVisible = false;
            pane.Legend.IsVisible = false;
            pane.Border.IsVisible = false;
            pane.IsFontsScaled = false;
            pane.XAxis.Title.IsVisible = false;
            pane.YAxis.Title.IsVisible = false;
            pane.BarSettings.Type = BarType.SortedOverlay;
            if (ChartAreas.Count > 0)
            {
                ChartArea area = ChartAreas[0];
                if (!area.BackColor.IsEmpty)
                    pane.Chart.Fill = new Fill(area.BackColor);
                if (!area.BorderColor.IsEmpty)
                    pane.Chart.Border.Color = area.BorderColor;
                area.AxisX.Apply(pane.XAxis);
                area.AxisY.Apply(pane.YAxis);
                // Elapsed times are dates in year 1, so an automatic minimum would reach into BC.
                if (Series.Any(s => s.XValueType == ChartValueType.Time && s.Points.Count > 0) && double.IsNaN(area.AxisX.Minimum))
                    pane.XAxis.Scale.Min = Series.SelectMany(s => s.Points).Min(p => p.XValue);
            }
            foreach (Series series in Series)
            {
                if (series.XValueType == ChartValueType.Time)
                    pane.XAxis.Type = AxisType.Date;
                AddSeries(pane, series);
            }
            pane.AxisChange(graphics);
            return pane;
        }

        /// <summary>
        /// A point's own colour wins over the series colour: pie slices take it, bars are grouped by
        /// it, and a line or area is split into runs of one colour, each ending at its point.
        /// </summary>
        private static void AddSeries(GraphPane pane, Series series)
        {
            Func<DataPoint, Color> color = p => p.Color.IsEmpty ? series.Color : p.Color;
            if (series.ChartType == SeriesChartType.Pie)
            {
                foreach (DataPoint point in series.Points)
                {
                    PieItem slice = pane.AddPieSlice(point.YValues[0], color(point), 0, point.AxisLabel);
                    // ZedGraph draws no pie at all when its labels leave no room, so narrow charts
                    // go without them.
                    slice.LabelType = series.Label == null || pane.Rect.Width < 300 ? PieLabelType.None : PieLabelType.Name_Value_Percent;
                }
            }
            else if (series.ChartType == SeriesChartType.Column || series.ChartType == SeriesChartType.StackedColumn)
            {
                foreach (Color barColor in series.Points.Select(color).Distinct())
                {
                    PointPairList list = new PointPairList();
                    foreach (DataPoint point in series.Points)
                        list.Add(point.XValue, color(point) == barColor ? point.YValues[0] : PointPair.Missing);
                    BarItem bar = pane.AddBar(series.Name, list, barColor);
                    bar.Bar.Fill = new Fill(barColor);
                    bar.Bar.Border.IsVisible = false;
                }
            }
            else
            {
                PointPairList list = null;
                for (int i = 0; i < series.Points.Count; i++)
                {
                    DataPoint point = series.Points[i];
                    if (i == 0 || color(point) != color(series.Points[i - 1]))
                    {
                        list = new PointPairList();
                        if (i > 0)
                            list.Add(series.Points[i - 1].XValue, series.Points[i - 1].YValues[0]);
                        LineItem line = pane.AddCurve(series.Name, list, color(point), SymbolType.None);
                        if (series.ChartType == SeriesChartType.Area)
                            line.Line.Fill = new Fill(color(point));
                    }
                    list.Add(point.XValue, point.YValues[0]);
                }
            }
        }

        public class SeriesCollection : Collection<Series>
        {
            private readonly Chart mChart;

            internal SeriesCollection(Chart chart)
            {
                mChart = chart;
            }

            protected override void InsertItem(int index, Series item)
            {
                item.Owner = mChart;
                base.InsertItem(index, item);
                mChart.Invalidate();
            }
        }
    }
}
