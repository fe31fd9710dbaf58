// Stand-in for Syncfusion's charts (Syncfusion.SfChart.XForms; paid, not used here): a chart, with the place
// of the data point a person selected on it (-1: none) and its series. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    public class SfChart : View
    {
        public SfChart()
        {
            var series = new ObservableCollection<ChartSeries>();
            series.CollectionChanged += (s, e) =>
            {
                foreach (ChartSeries added in e.NewItems ?? new ChartSeries[0])
                    added.Parent = this;
            };
            Series = series;
        }

        /// <summary>
        /// Never raised here, unlike Syncfusion's chart on a selection.
        /// </summary>
        public event EventHandler<ChartSelectionEventArgs> SelectionChanged;

        public int SelectionIndex { get; set; } = -1;

        public IList<ChartSeries> Series { get; }
    }
}
