using System;
using Jalvelix.Resources;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The pages that the side menu's elements lead to.
    /// </summary>
    public static class ViewModelLocator
    {
        /// <summary>
        /// The maintenance records.
        /// </summary>
        public static Func<Page> MaintenancePage => () => new Pages.MaintenancePage();

        /// <summary>
        /// The garage.
        /// </summary>
        public static Func<Page> ManageVehiclePage => () => new Pages.GaragePage();

        /// <summary>
        /// The information about the app.
        /// </summary>
        public static Func<Page> InformationPage => () => new Pages.InformationPage(AppResources.Page1Description, false);

        public static Func<Page> SettingsPage => () => new Pages.SettingsPage();
    }
}
