/*
 * Form page for adding a mileage entry or editing an existing one. The constructor binds an
 * AddMileagePageViewModel built from the resolved vehicle and mileage agents; in edit mode it
 * keeps the edited item and relabels the header and submit button. Each time the page appears it
 * hides the scan button, sets the distance placeholder from the region's measurement system and
 * fills the fields. In edit mode the date, distance and note come from the stored item, and its
 * vehicle is matched against the first two vehicles in the view model's list.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Services;
using Jalvelix.IContracts;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Localization = Jalvelix.Resources.AppResources;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMileagePage : ContentPage
    {
        bool IsEditMode { get; set; }

        MileageItem EditedMileageItem { get; set; }

        /// <summary>
        /// The vehicles changed since the form read them.
        /// </summary>
        bool IsCarChanged { get; set; }

        public AddMileagePage(bool isEditMode, MileageItem mileageItem = null)
        {
            InitializeComponent();

            BindingContext = new AddMileagePageViewModel(Navigation, ServiceContainer.Resolve<IVehicleAgent>(), ServiceContainer.Resolve<IMileageAgent>(), isEditMode, mileageItem);
            IsEditMode = isEditMode;

            // The item is kept only in edit mode, so an item passed with isEditMode false still
            // leaves the form empty and dated now.
            if (IsEditMode)
            {
                EditedMileageItem = mileageItem;
                AddMilageLabel.Text = Localization.EditMileage;
                AddMilageLabel.FontSize = 14;
                SubmitButton.Text = Localization.Save;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ScanCarButton.IsVisible = false;
            SetCountryCode();
            RenderPage();
        }

        async void ReloadCarsIfChanged()
        {
            // Waits 100 ms before reading IsCarChanged. It then reloads the vehicle list once
            // through the view model and resets the flag, so later calls don't reload again.
            await Task.Delay(100);

            if (IsCarChanged)
            {
                ((AddMileagePageViewModel)BindingContext).GetVehicleList();
                IsCarChanged = false;
            }
        }

        async void RenderPage()
        {
            // A new date picker view model is built on each appearance, wired to the header, popup
            // and picker controls with the localized Date caption.
            var dpMonth = new DatePickerViewModel(idDatePickerHeader, idDatePickerPopup, idDatePicker, null, Localization.Date);
            if (EditedMileageItem != null)
            {
                dpMonth.CurrentDate = EditedMileageItem.CreatedDate;
                MilageEntry.Text = EditedMileageItem.RouteValue.ToString();
                NoteEntry.Text = EditedMileageItem.Description;

                // Only indexes 0 and 1 are matched. A vehicle further down the list leaves the
                // picker's selection unchanged.
                if (EditedMileageItem.VehicleId == CarIdAt(0))
                    CarSelectorEditMilage.SelectedIndex = 0;
                else if (EditedMileageItem.VehicleId == CarIdAt(1))
                    CarSelectorEditMilage.SelectedIndex = 1;
            }
            else
            {
                dpMonth.CurrentDate = DateTime.Now;
            }
        }

        /// <summary>
        /// The id of the vehicle at that place of the picker.
        /// </summary>
        Guid? CarIdAt(int index)
        {
            // Gives null when VehicleBag is null or has fewer than index + 1 items. For example,
            // index 1 with a single vehicle gives null.
            return ((AddMileagePageViewModel)BindingContext).VehicleBag?.ElementAtOrDefault(index)?.Id;
        }

        /// <summary>
        /// The trip's distance in the unit of the person's country: kilometres, or miles where it does not measure in metres.
        /// </summary>
        void SetCountryCode()
        {
            // RegionInfo.CurrentRegion follows the device's regional settings, and the hint is set
            // again on every appearance.
            MilageEntry.Placeholder = RegionInfo.CurrentRegion.IsMetric ? "km" : "mi";
        }
    }
}
