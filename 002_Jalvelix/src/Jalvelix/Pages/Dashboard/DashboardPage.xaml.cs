/*
 * Hosts the vehicle dashboard: a view model built from the resolved dashboard agent supplies the
 * data, and a carousel holds one panel per expense category. Each category has two handlers: a
 * click that only moves the carousel, and a tap that also marks the tab by showing its underline
 * and rounding its corners. Picking a point on the summary chart moves the carousel to that
 * point's index. The constructor subscribes to two MessagingCenter messages so the view model can
 * open the photos page and reload the dashboard after a vehicle is picked. Both subscriptions pass
 * the page itself as the source filter, so only messages sent from this page instance are handled.
 */
using System;
using Syncfusion.SfChart.XForms;
using Jalvelix.Models;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();

            // The page's Navigation is passed so the view model can push pages itself. The
            // handlers cast BindingContext back to DashboardPageViewModel, so replacing it with
            // another type makes those casts throw.
            BindingContext = new DashboardPageViewModel(ServiceContainer.Resolve<IDashboardAgent>(), Navigation);

            // The view model asks for the media page of the vehicle that the dashboard shows.
            MessagingCenter.Subscribe<DashboardPage, EF.Models.Vehicle>(this, "PushMediaPage",
                async (page, vehicle) => await Navigation.PushAsync(new VehiclePhotosPage(((DashboardPageViewModel)BindingContext).Vehicle)), this);

            // The view model tells of a vehicle chosen in the picker: the dashboard of that vehicle.
            MessagingCenter.Subscribe<DashboardPage, SelectionChangedEventArgs>(this, "OnSelectedIndexChanged",
                (page, args) => ((DashboardPageViewModel)BindingContext).LoadOnAppearing(), this);
        }

        void ExportAsPDF()
        {
        }

        /// <summary>
        /// Click handlers move the carousel but leave the tab underlines and corners alone, unlike
        /// the matching tap handlers.
        /// </summary>
        private void FuelLabel_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 0;
        }

        void Fuel_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Runs first, so the underline and corner set below come after whatever Clearsynclines
            // changes.
            Clearsynclines();
            PCFuelLine.IsVisible = true;
                var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            // Carousel positions used by the tabs are Fuel 0, vehicle payment 1, maintenance 3,
            // parts 4, wash 5, parking 6, rental 8, tolls 9 and other 10; positions 2 and 7 have
            // no tab here. Each tap sets the preloaded count to the same number as its position,
            // here 0, except Other, which preloads 11 for position 10.
            cl.NumberOfSideItemsPreloaded = 0;
            PCFuel.CornerRadius = 10.0f;
            CarouselViewControl.Position = 0;

        }

       
        private void Maintenance_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 3;
        }

        void Maintenance_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCMaintenanceLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 3;
            PCMaintenance.CornerRadius = 10.0f;
            CarouselViewControl.Position = 3;
        }
       

        private void VehiclePayment_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 1;
        }


        void VehiclePayment_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCVehiclePaymentLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 1;
            PCVehiclePayment.CornerRadius = 10.0f;
            CarouselViewControl.Position = 1;
        }
        

        private void VehicleParts_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 4;
        }

        void VehicleParts_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCVehiclePartsLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 4;
            PCVehicleParts.CornerRadius = 10.0f;
            CarouselViewControl.Position = 4;
        }
     

        private void VehicleWash_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 5;
        }

        void VehicleWash_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCVehicleWashLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 5;
            PCVehicleWash.CornerRadius = 10.0f;
            CarouselViewControl.Position = 5;
        }


        private void Parking_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 6;
        }

        void Parking_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCParkingLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 6;
            PCParking.CornerRadius = 10.0f;
            CarouselViewControl.Position = 6;
        }

        private async void Tolls_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 9;
        }

        void Tolls_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCTollsLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 9;
            PCTolls.CornerRadius = 10.0f;
            CarouselViewControl.Position = 9;
        }


        private void Rental_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 8;
        }

        void Rental_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCRentalLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 8;
            PCRental.CornerRadius = 10.0f;
            CarouselViewControl.Position = 8;
        }

        private void Other_Clicked(object sender, EventArgs e)
        {
            var cl = CarouselViewControl;
            cl.Position = 10;
        }

        void Other_TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            Clearsynclines();
            PCOtherLine.IsVisible = true;
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            cl.NumberOfSideItemsPreloaded = 11;
            PCOther.CornerRadius = 10.0f;
            CarouselViewControl.Position = 10;
        }

       void SummaryChart_SelectionChanged(object sender, ChartSelectionEventArgs e)
        {
            var cl = CarouselViewControl;
            cl.AnimateTransition = true;
            // SelectedIndex is used directly as the carousel position, so chart points must be in
            // the same order as the carousel panels; selecting the point at index 3 shows the
            // maintenance position.
            cl.NumberOfSideItemsPreloaded = e.SelectedIndex;
            cl.Position = e.SelectedIndex;
        }
        void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // The cast throws if the app's main page is not a NavigationPage. The push goes on the
            // app's root navigation stack rather than this page's, and it is not awaited.
            var nav = ((NavigationPage)Application.Current.MainPage);
            nav.PushAsync(new AddVehiclePage());
        }
        void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Sets CurrentItemIndex to 1, a different property from the Position that the other
            // handlers set.
            CarouselViewControl.CurrentItemIndex = 1;
        }
    }
}
