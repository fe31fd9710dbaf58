/*
 * Chart view of the same report that ExpenseReportPage lists. It rebuilds the matching ExpenseItem
 * list from GetReportAsync by reportType and reportTag, then sets it as BindingContext for the
 * XAML bindings to read. Segment 0 of the selector pushes a new ExpenseReportPage with the same
 * labels and type. No totals, rate labels or ItemsSource are set in this file.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Jalvelix.Models;
using Jalvelix.Resources.Images;
using Jalvelix.Utilities.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SplineReportPage : ContentPage
    {
        /// <summary>
        /// Labels are shown as given; reportType picks the branch in OnAppearing and is passed on
        /// when switching back.
        /// </summary>
        public SplineReportPage(string reportLabel, string serriesLabel, int reportType)
        {
            InitializeComponent();
            reportsLabel.Text = reportLabel;
            countLabel.Text = serriesLabel;
            this.reportType = reportType;

        }

        void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            switch (e.Index)
            {
                case 0:
                    ExpenseReportPage page = new ExpenseReportPage(reportsLabel.Text, countLabel.Text, reportType);
                    page.Title = title;
                    Navigation.PushAsync(page);
                    break;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The binding is cleared and the list replaced before the await, so the bindings drop
            // the old items while the report loads.
            BindingContext = null;
            expenseItemList = new ObservableCollection<ExpenseItem>();
            // Type 0 keeps fuel items whose VehicleName matches reportTag, taking GasCost as Money
            // and FullDate as Describe.
            if (reportType == 0)
            {
                var fillupList = await VM.GetReportAsync();
                foreach (var item in fillupList)
                {
                    string vehicle = item.VehicleName;
                    if (reportTag == vehicle)
                    {
                        ExpenseItem expense = new ExpenseItem();
                        expense.Describe = item.FullDate;
                        expense.Date = item.Date;
                        expense.Money = item.GasCost;
                        expense.MoneyString = item.GasCostString;
                        expense.VehicleName = item.VehicleName;
                        expense.Odometer = item.Odometer;

                        expenseItemList.Add(expense);

                        Sum += item.GasCost;
                    }
                }
                // Bound only after the whole list is built.
                BindingContext = expenseItemList;
            }
            else if (reportType == 1)
            {
                // Type 1 matches on Category and takes PartCost, ExpenseString and
                // ReplacementDate; VehicleName is filled with the category.
                var fillupList = await VM.GetReportAsync();
                foreach (var item in fillupList)
                {
                    string categoryName = item.Category;
                    if (reportTag == categoryName)
                    {
                        ExpenseItem expense = new ExpenseItem();
                        expense.Describe = item.ReplacementDate;
                        expense.Date = item.Date;
                        expense.Money = item.PartCost;
                        expense.MoneyString = item.ExpenseString;
                        expense.VehicleName = item.Category;
                        expense.Odometer = item.Odometer;
                        expenseItemList.Add(expense);

                        Sum += item.PartCost;
                    }
                }
                BindingContext = expenseItemList;
            }
            else if (reportType == 2)
            {
                // Type 2 matches on VehicleName and copies Money and MoneyString as they are.
                var fillupList = await VM.GetReportAsync();
                foreach (var item in fillupList)
                {
                    string categoryName = item.VehicleName;
                    if (reportTag == categoryName)
                    {
                        ExpenseItem expense = new ExpenseItem();
                        expense.Describe = item.FullDate;
                        expense.Date = item.Date;
                        expense.Money = item.Money;
                        expense.MoneyString = item.MoneyString;
                        expense.VehicleName = item.VehicleName;
                        expense.Odometer = item.Odometer;
                        expenseItemList.Add(expense);

                        Sum += item.Money;
                    }
                }
                BindingContext = expenseItemList;
            }
            // Set after every branch, including a type outside 0 to 2, which binds nothing.
            CentralImage.Source = ImagePathHelper.ImagePath(ImageLibrary.SWITCH_BUTTON);
        }
    }
}
