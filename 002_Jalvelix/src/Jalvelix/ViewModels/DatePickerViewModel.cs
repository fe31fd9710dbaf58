using System;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// A date field of a form: its header names it, its picker holds the date.
    /// </summary>
    public class DatePickerViewModel
    {
        readonly DatePicker _DatePicker;

        public DatePickerViewModel(Label header, View popup, DatePicker datePicker, string format, string title)
        {
            _DatePicker = datePicker;
            header.Text = title;
        }

        public DateTime CurrentDate
        {
            get => _DatePicker.Date;
            set => _DatePicker.Date = value;
        }
    }
}
