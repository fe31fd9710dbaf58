/*
 * When a row is chosen outside edit mode, makes the vehicle at that row the view model's current
 * Vehicle. The component index is ignored, and in edit mode the vehicle does not change.
 */
using System;
using UIKit;
using Jalvelix.ViewModels;

namespace Jalvelix.iOS.ViewModels
{
    public class VehiclePickerModel : UIPickerViewModel
    {
        private readonly DiffableScheduledServiceViewModel _viewModel;
        public VehiclePickerModel(DiffableScheduledServiceViewModel viewModel)
        {
            _viewModel = viewModel;
        }
        public override void Selected(UIPickerView pickerView, nint row, nint component)
        {
            if (!_viewModel.IsEditMode)
                _viewModel.Vehicle = _viewModel.Vehicles[(int)row];
        }
    }
}
