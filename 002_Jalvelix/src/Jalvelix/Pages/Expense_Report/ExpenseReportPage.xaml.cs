/*
 * Lists the items of one report, matched against reportTag, with their total and one rate: miles
 * per day for report types 0 and 1, or annual expense for type 2. reportType chooses which fields
 * of the GetReportAsync items become the Money, MoneyString, Describe and VehicleName of each
 * ExpenseItem. Segment 1 of the selector pushes a SplineReportPage with the same labels and type,
 * and that page pushes a new copy of this one, so switching back and forth stacks pages. Tapping a
 * row opens AddExpensePage2 modally in edit mode.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Syncfusion.SfChart.XForms;
using Jalvelix.Models;
using Jalvelix.Resources.Images;
using Jalvelix.Resources.Texts;
using Jalvelix.Utilities;
using Jalvelix.Utilities.Helper;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpenseReportPage : ContentPage
    {
        /// <summary>
        /// The two labels are shown as given; the type is kept for OnAppearing and for the spline
        /// page.
        /// </summary>
        public ExpenseReportPage(string reportLabel, string serriesLabel, int reportType)
        {
            InitializeComponent();
            reportsLabel.Text = reportLabel;
            countLabel.Text = serriesLabel;
            this.reportType = reportType;
        }

        private void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem == null)
                return;
            NavigationPage navigationPage = new NavigationPage(new AddExpensePage2(true, (ExpenseItem)e.SelectedItem));
            Navigation.PushModalAsync(navigationPage);
            nativeListView.SelectedItem = null;
        }

        /// <summary>
        /// Only index 1 acts; the new page gets this page's title and label texts.
        /// </summary>
        void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            switch (e.Index)
            {
                case 1:
                    SplineReportPage page = new SplineReportPage(reportsLabel.Text, countLabel.Text, reportType);
                    page.Title = title;
                    Navigation.PushAsync(page);
                    break;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // Clearing the binding and resetting the list and Sum first keeps values from an
            // earlier appearance out of the new totals.
            BindingContext = null;
            expenseItemList = new ObservableCollection<ExpenseItem>();
            Sum = 0;
            // Type 0 keeps fuel items whose VehicleName equals reportTag and sums their GasCost.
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
                nativeListView.ItemsSource = expenseItemList;
                BindingContext = expenseItemList;
                // The total is shown as the dollar sign followed by Sum's default string form.
                SumString = Currency.DollarSign + Sum;
                sumCost.Text = SumString;
                if (expenseItemList.Count > 0)
                {
                    // The rate uses the first and last kept items. It is set only when the last
                    // date is later than the first, so a single item or equal dates leave the rate
                    // controls unchanged.
                    FirstDate = expenseItemList[0].Date;
                    LastDate = expenseItemList[expenseItemList.Count - 1].Date;
                    var DaysPast = (LastDate - FirstDate).TotalDays;
                    if (DaysPast > 0)
                    {
                        // Odometers are cut to int before the subtraction: 1000 to 1450 over 15
                        // days gives 30, shown truncated with the Mile_S suffix.
                        DistancePerDay = ((int)expenseItemList[expenseItemList.Count - 1].Odometer - (int)expenseItemList[0].Odometer)/ DaysPast;
                        toggleImage.Source = ImagePathHelper.ImagePath(ImageLibrary.SWITCH_BUTTON);
                        dailyDistance.Text = Distance.DailyDriving;
                        dailyDistanceNumber.Text = StringToDecimalPlace1.TruncateToDecimalPlace(DistancePerDay.ToString()) + Distance.Mile_S;
                    }
                }
            }
            else if (reportType == 1)
            {
                // Type 1 matches on Category, sums PartCost and uses ReplacementDate as the
                // description; VehicleName is filled with the category.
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
                nativeListView.ItemsSource = expenseItemList;
                BindingContext = expenseItemList;
                SumString = Currency.DollarSign + Sum;
                sumCost.Text = SumString;
                if (expenseItemList.Count > 0)
                {
                    FirstDate = expenseItemList[0].Date;
                    LastDate = expenseItemList[expenseItemList.Count - 1].Date;
                    var DaysPast = (LastDate - FirstDate).TotalDays;
                    if (DaysPast > 0)
                    {
                        DistancePerDay = (((int)expenseItemList[expenseItemList.Count - 1].Odometer - (int)expenseItemList[0].Odometer) / DaysPast);
                        toggleImage.Source = ImagePathHelper.ImagePath(ImageLibrary.SWITCH_BUTTON);
                        dailyDistance.Text = Distance.DailyDriving;
                        dailyDistanceNumber.Text = StringToDecimalPlace1.TruncateToDecimalPlace(DistancePerDay.ToString()) + Distance.Mile_S;
                    }
                }
            }
            else if (reportType == 2)
            {
                // Type 2 matches on VehicleName and sums Money.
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
                nativeListView.ItemsSource = expenseItemList;
                BindingContext = expenseItemList;
                SumString = Currency.DollarSign + Sum;
                sumCost.Text = SumString;
                if (expenseItemList.Count > 0)
                {
                    FirstDate = expenseItemList[0].Date;
                    LastDate = expenseItemList[expenseItemList.Count - 1].Date;
                    var DaysPast = (LastDate - FirstDate).TotalDays;
                    if (DaysPast > 0)
                    {
                        // Type 2 shows a yearly spend rather than a distance: Sum divided by the
                        // days spanned, times 365. For example, 300 over 30 days gives 3650, held
                        // in DistancePerDay.
                        DistancePerDay = Convert.ToDouble(Sum) / DaysPast * 365;
                        toggleImage.Source = ImagePathHelper.ImagePath(ImageLibrary.SWITCH_BUTTON);
                        dailyDistance.Text = Distance.AnnualExpense;
                        dailyDistanceNumber.Text = StringToDecimalPlace1.TruncateToDecimalPlace(DistancePerDay.ToString()) + Currency.DollarSign;
                    }
                }
            }
            // Runs after every branch, including a reportType outside 0 to 2, which loads nothing.
            CentralImage.Source = ImagePathHelper.ImagePath(ImageLibrary.CENTRAL_ADDING);
        }
    }
}
