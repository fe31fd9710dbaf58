using CarouselView.FormsPlugin.Abstractions;
using Plugin.Media;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Jalvelix.Models;
using Jalvelix.Pages.Vehicles;
using Jalvelix.Pages.PostPages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddFuelPage : ContentPage
    {
        public AddFuelPage(bool isEditMode, ExpenseItem expense = null)
        {
            InitializeComponent();
            FuelSite.ItemsSource = FuelSites;
            if (expense == null)
                Date.Date = DateTime.Today.Date;
            else
                FuelingExpense = expense;
        }
        async void OnButtonClicked(object sender, EventArgs e)
        {
            var OBD2dataFilepath = ItemVM.OBD2dataFilepath;


            FuelingExpense.Site = FuelSite.SelectedItem.ToString();
            if(FuelingExpense != null && expenses.Count() > 0)
            {
                FuelingExpense = expenses[0];
            }
            
            if (FuelingExpense == null)
            {

                FuelingExpense = NewExpense;
                FuelingExpense.SiteType = ExpenseType.Fuel;
              
            }

             
            if (Fuelling.IsToggled)
            {
                FuelingLevel = 1;

            }
            else
            {
                FuelingLevel = 0.9m;
            }

            if (Date.Date == null)
            {
                await DisplayAlert("Missing input", "date", "OK");
                return;
            }
            if (StationNameFull.Text != null)
            {
                NewExpense.Site = StationNameFull.Text;
            }
            if (String.IsNullOrWhiteSpace(FuelingExpense.Site.ToString()))
            {
                await DisplayAlert("Missing input", "site type", "OK");
                return;
            }
            FuelingExpense.Date = this.Date.Date;
            FuelingExpense.ValuationSheet = this.ValuationSheetFull.Text;
            FuelingExpense.Site = this.StationNameFull.Text;


            byte[] imageArray;
            string ext = "jpeg";

            if (FuelingExpense.ExpensePicture != null)
            {
                imageArray = FuelingExpense.ExpensePicture;
                int len = imageArray.Length;

                string a = System.Convert.ToBase64String(imageArray, 0, len, Base64FormattingOptions.None);
                useRideImage = true;
            }

            FuelingExpense.Cost = Price.Value;
            FuelingExpense.SiteType = ExpenseType.Fuel;

            Task t = AddFuelPageExt.AddFuelExpense(expensesUrl.AddParameter("value", "FuelingExpense"), FuelingExpense, Fuelling.IsToggled);

            await t;

            isModeBuySell = false;
            async void AsyncTask(Task t)
            {
                await t;
            }

            t.ContinueWith(AsyncTask);

            var cp = ((((Application.Current.MainPage as NavigationPage).CurrentPage as NavigationPage).CurrentPage as NavigationPage).CurrentPage as CarouselViewPage);


            var nav = ((NavigationPage)Application.Current.MainPage);
        }
    }

}
