using System;
using Syncfusion.XForms.Buttons;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Jalvelix.Helpers;
using Jalvelix.Models;
using Syncfusion.SfChart.XForms;
using Jalvelix.Pages.Vehicles;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FuelPage : ContentPage
    {

        public FuelPage()
        {
            InitializeComponent();
            FuelSite.ItemsSource = FuelSites;
            FuelSite.SelectedItem = "Murphy USA";
            this.SetBinding(IsBusyProperty, "IsBusy");
            
        }
        void FuelListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedItem = e.SelectedItem;

            if (selectedItem is null)
                return;
            Report = selectedItem as ExpenseItem;

            nativeListView.SelectedItem = null;

        }

        async void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
        }

        async void Vetlist_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            await FuelBackStack.TranslateTo(0, -1400, 250);

            ExpenseItem item = e.Item as ExpenseItem;
            this.Report = item;
            this.DateLabel.Text = Report.Date.ToShortDateString();

            idlbl.Text = item.ExpenseId.ToString();
            string notesLabel;

            FuelSite.SelectedItem = item.Site;
            changeSiteDetails();
            notesLabel = showNotesInfoOnSite(item.Site.ToString());
            machine.Detail = notesLabel;

            Balance1.Text = item.Cost.ToString();
            GallonWaterInt.Text = item.Fee.ToString();
            this.StationNameFull.Text = item.ExpenseDetails;
            this.ValuationSheetFull.Text = item.ValuationSheet;


            byte[] imageArray = item.ExpensePicture;
            if (imageArray != null && imageArray.Length > 0)
            {
                handleImage();
            }
            else
            {
                Default.IsVisible = true;
            }

            post.Editmode = true;

            this.Post.Expenses.Clear();
            expenses.Add(item);
        }

        async void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            changeSiteDetails();

            await MachineStack.TranslateTo(0, 0);
        }
    }
}
