using System;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;
using Jalvelix.Models;
using Jalvelix.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMileagePage : ContentPage
    {
        public AddMileagePage(bool isEditMode, MileageItem mileageItem = null)
        {
            InitializeComponent();
            IsEditMode = isEditMode;

            if (IsEditMode)
            {
                EditedMileageItem = mileageItem;
                AddMilageLabel.Text = Localization.EditMileageTitle;
                AddMilageLabel.FontSize = 14;
                SubmitButton.Text = Localization.Save;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ScanCarButton.IsVisible = Settings.UseOcr && Settings.UseCloudVision;
            SetCountryCode();
            RenderPage();
        }

        async void ReloadCarsIfChanged()
        {
            await Task.Delay(100);

            if (IsCarChanged)
            {
                VM.Pages.Configuration.LoadCars();
                IsCarChanged = false;
            }
        }

        async void RenderPage()
        {
            var dpMonth = new DatePickerViewModel(idDatePickerHeader, idDatePickerPopup, idDatePicker, null, Localization.Date);
            if (EditedMileageItem != null)
            {
                dpMonth.CurrentDate = EditedMileageItem.Date;
                MilageEntry.Text = EditedMileageItem.Mileage.ToString();
                NoteEntry.Text = EditedMileageItem.Note;

                if (EditedMileageItem.CarId == Settings.CurrentCarId)
                    CarSelectorEditMilage.SelectedIndex = 0;
                else if (EditedMileageItem.CarId == Settings.SecondaryCarId)
                    CarSelectorEditMilage.SelectedIndex = 1;

                this.idDatePicker.Icon = Utilities.FontAwesome.FASolid.ChevronDown;
            }
            else
            {
                dpMonth.CurrentDate = DateTime.Now;
                if (Settings.LastCarSelectedMilage == 0)
                    CarSelectorEditMilage.SelectedIndex = 0;
                else if (Settings.LastCarSelectedMilage == 1)
                    CarSelectorEditMilage.SelectedIndex = 1;
            }
        }
    }
}
