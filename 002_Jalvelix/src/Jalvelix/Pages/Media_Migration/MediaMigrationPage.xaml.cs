/*
 * Code-behind for the media migration page, which binds a new MediaMigrationPageViewModel and can
 * tint its own background from the app-wide resource BackgroundColorAlternative.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;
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

            BindingContext = new MediaMigrationPageViewModel();
        }

        async void LoadChartData()
        {
            try
            {
                // A colour is applied only when the resource exists and holds a Color; otherwise
                // the page keeps its current background.
                if (Xamarin.Forms.Application.Current.Resources.TryGetValue("BackgroundColorAlternative", out var color))
                {
                    if (color is Color value)
                    {
                        BackgroundColor = value;
                    }
                }
            }
            catch (System.Exception e)
            {
            }
        }
    }
}
