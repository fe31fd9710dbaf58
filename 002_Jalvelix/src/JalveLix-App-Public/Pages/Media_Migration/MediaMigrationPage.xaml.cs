using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
using Plugin.InAppBilling;
using Plugin.Media.Abstractions;
using System.Collections.Generic;
using Jalvelix.Utilities;
using Jalvelix.ViewModels;
using FormsToolkit;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MediaMigrationPage : ContentPage
    {
        public MediaMigrationPage()
        {
            InitializeComponent();
        }

        async void LoadChartData()
        {
            try
            {
                if (Xamarin.Forms.Application.Current.Resources.TryGetValue("BackgroundColorAlternative", out var color))
                {
                    if (color is Color value)
                    {
                        VM.Pages.MobileCarRecord.TreeMap.CustomPaletteColors = new List<Color>()
                        {
                            value,
                            Utilities.ColorHex.JalvelixSpinnerGray
                        };

                        if (VM.Pages.MobileCarRecord.GetTreeChartForCars != null && VM.Pages.MobileCarRecord.GetTreeChartForCars.Count > 0)
                        {
                            for (int i = 0; i < VM.Pages.MobileCarRecord.GetTreeChartForCars.Count; i++)
                            {
                                VM.Pages.MobileCarRecord.GetTreeChartForCars[i].TreeMap.CustomPaletteColors = new List<Color>()
                                {
                                    value,
                                    Utilities.ColorHex.JalvelixSpinnerGray
                                };
                            }
                        }
                    }
                }

                VM.Pages.MobileCarRecord.TreeMap.SelectedItem = null;

                try
                {
                    await VM.Pages.Carrecord.RefreshMaintenanceData();
                        
                    if (VM.Pages.Carrecord.TempCarRecordHistoryData != null && VM.Pages.Carrecord.TempCarRecordHistoryData.Count > 0)
                    {
                        VM.Pages.Carrecord.CarRecordHistory = VM.Pages.Carrecord.TempCarRecordHistoryData;
                        VM.Pages.Carrecord.CarRecordHistory2 = VM.Pages.Carrecord.CarRecordHistory;
                        VM.Pages.MobileCarRecord.GetTreeChartForCars = VM.Pages.Carrecord.CarRecordHistory;
                    }
                }
                catch (Exception ex)
                {
                    
                }

                if (VM.Pages.MobileCarRecord.GetTreeChartForCars != null && VM.Pages.MobileCarRecord.GetTreeChartForCars.Count > 0)
                {
                    if (VM.Pages.MobileCarRecord.SelectedCarIndex <= VM.Pages.MobileCarRecord.GetTreeChartForCars.Count - 1)
                    {
                        VM.Pages.MobileCarRecord.GetTreeChartForCar = VM.Pages.MobileCarRecord.GetTreeChartForCars[VM.Pages.MobileCarRecord.SelectedCarIndex];
                        VM.Pages.MobileCarRecord.GetTreeChartForCar.IsSpinnerLoading = false;
                        VM.Pages.MobileCarRecord.RenderTreeChartPage(false);
                    }
                    else if (VM.Pages.MobileCarRecord.IsTotalCoverPicker == true)
                    {
                        VM.Pages.MobileCarRecord.IsTotalCoverPicker = false;
                        VM.Pages.MobileCarRecord.GetTreeChartForCar = VM.Pages.Maintenance.GetTreeChartForCarsTotal;
                        VM.Pages.MobileCarRecord.GetTreeChartForCar.IsSpinnerLoading = false;
                        VM.Pages.MobileCarRecord.RenderTreeChartPage(true);
                    }
                }
            }
            catch (System.Exception e)
            {
                e.Track();
            }
        }
    }
}
