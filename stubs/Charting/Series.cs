// Stand-in for the series part of System.Windows.Forms.DataVisualization.Charting: Mono's copy of
// that assembly only throws and no NuGet package serves the real one. Only the members that the
// program's forms use are here; Chart hands the points to ZedGraph when it draws.
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    public enum SeriesChartType { Line, Area, Column, StackedColumn, Pie }

    public enum ChartValueType { Auto, Time }

    public class Series
    {
        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public string Name { get; set; }
        public string ChartArea { get; set; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;
        public ChartValueType XValueType { get; set; }
        public Color Color { get; set; } = Color.SteelBlue;
        public string Label { get; set; }
        public string ToolTip { get; set; }
        public DataPointCollection Points { get; }

        internal Chart Owner;
    }

    public class DataPoint
    {
        public double XValue { get; set; }
        public string AxisLabel { get; set; }
        public double[] YValues { get; set; }
        public Color Color { get; set; }
    }

    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series mSeries;

        internal DataPointCollection(Series series)
        {
            mSeries = series;
        }

        /// <summary>
        /// A DateTime X is kept as a ZedGraph date, a text X as a label at the point's position.
        /// </summary>
        public int AddXY(object xValue, double yValue)
        {
            DataPoint point = new DataPoint { YValues = new[] { yValue } };
            if (xValue is DateTime)
                point.XValue = ZedGraph.XDate.DateTimeToXLDate((DateTime)xValue);
            else if (xValue is string)
            {
                point.XValue = Count + 1;
                point.AxisLabel = (string)xValue;
            }
            else
                point.XValue = Convert.ToDouble(xValue);
            Add(point);
            return Count - 1;
        }

        public DataPoint FindMaxByValue()
        {
            return this.OrderByDescending(p => p.YValues[0]).FirstOrDefault();
        }

        public DataPoint FindMinByValue()
        {
            return this.OrderBy(p => p.YValues[0]).FirstOrDefault();
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            base.InsertItem(index, item);
            mSeries.Owner?.Invalidate();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            mSeries.Owner?.Invalidate();
        }
    }
}
