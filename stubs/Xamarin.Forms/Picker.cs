// Stand-in for Xamarin.Forms (not served here): the pickers. What a person picks is the value set on them.
using System;
using System.Collections;

namespace Xamarin.Forms
{
    public class Picker : View
    {
        object _SelectedItem;

        public event EventHandler SelectedIndexChanged;

        public IList ItemsSource { get; set; }

        // The place of the item picked among the items; none, -1.
        public int SelectedIndex
        {
            get => ItemsSource?.IndexOf(SelectedItem) ?? -1;
            set
            {
                if (ItemsSource != null && value >= 0 && value < ItemsSource.Count)
                    SelectedItem = ItemsSource[value];
            }
        }

        [TwoWay]
        public object SelectedItem
        {
            get => _SelectedItem;
            set
            {
                if (Equals(_SelectedItem, value))
                    return;
                _SelectedItem = value;
                OnPropertyChanged();
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class DatePicker : View
    {
        DateTime _Date = DateTime.Today;

        [TwoWay]
        public DateTime Date
        {
            get => _Date;
            set { _Date = value; OnPropertyChanged(); }
        }
    }
}
