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

        public System.Collections.Generic.IList<string> Items { get; } = new System.Collections.Generic.List<string>();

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

        // The place of the selected item in the list; a place outside it selects nothing.
        public int SelectedIndex
        {
            get => ItemsSource?.IndexOf(_SelectedItem) ?? -1;
            set => SelectedItem = value >= 0 && value < (ItemsSource?.Count ?? 0) ? ItemsSource[value] : null;
        }
    }

    public class DatePicker : View
    {
        DateTime _Date = DateTime.Today;

        public event EventHandler<DateChangedEventArgs> DateSelected;

        [TwoWay]
        public DateTime Date
        {
            get => _Date;
            set
            {
                var old = _Date;
                _Date = value;
                OnPropertyChanged();
                if (old != value)
                    DateSelected?.Invoke(this, new DateChangedEventArgs(old, value));
            }
        }
    }

    public class TimePicker : View
    {
    }
}
