// Stand-in for Xamarin.iOS' UIKit (the iOS host, not served here): the model of a picker view, told the row a person picks.
using System;
using Foundation;

namespace UIKit
{
    public class UIPickerViewModel : NSObject
    {
        public virtual void Selected(UIPickerView pickerView, nint row, nint component) { }
    }
}
