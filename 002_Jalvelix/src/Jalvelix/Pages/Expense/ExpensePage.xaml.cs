/*
 * Shows the primary vehicle's expense feed with totals: the all-time sum, this month's sum, a cost
 * per day and per-vehicle totals for the report list. The view model is built once in the
 * constructor. Every appearance rebuilds the lists and sums from GetPrimaryVehicleOnly, so an edit
 * made on the modal AddExpensePage2 opened from a row shows on return. Row taps open that page in
 * edit mode and then clear the selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources.Images;
using Jalvelix.Resources.Texts;
using Jalvelix.Services;
using Jalvelix.Utilities.Helper;
using Jalvelix.Utilities.Validation;
using Jalvelix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvelix.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpensePage : ContentPage
    {
        /// <summary>
        /// Items loaded on the last appearance; this collection is the feed's source.
        /// </summary>
        ObservableCollection<ExpenseItem> expenseItemList;
        /// <summary>
        /// Read by the selection handler; after loading it refers to the same collection as
        /// expenseItemList.
        /// </summary>
        ObservableCollection<ExpenseItem> settingItemList;
        /// <summary>
        /// Sum of every loaded amount, reset at the start of each appearance.
        /// </summary>
        double TotalPartCost;
        double maxNumber;
        double maxPartCost;
        int NumberOfParts;

        public ExpensePage()
        {
            InitializeComponent();

            BindingContext = new ExpensePageViewModel(ServiceContainer.Resolve<IExpenseAgent>(), ServiceContainer.Resolve<IVehicleAgent>(), Navigation);
        }

        /// <summary>
        /// The chosen type's form has opened; the row is let go, so that the next tap on it opens the form again.
        /// </summary>
        void ExpenseTypeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        void FeedListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                // The edit page is wrapped in its own NavigationPage so it has a bar and a stack
                // while shown modally. The true flag opens it in edit mode on the tapped item.
                NavigationPage navigationPage = new NavigationPage(new AddExpensePage2(true, (ExpenseItem)e.SelectedItem));
                Navigation.PushModalAsync(navigationPage);
                FeedListView.SelectedItem = null;
            }
        }

        void Handle_SelectionChanged(object sender, Syncfusion.XForms.Buttons.SelectionChangedEventArgs e)
        {
            switch (e.Index)
            {
                // Segment 3 puts the full loaded list back in the feed. Setting null first makes
                // the ListView take the collection even when it is the same object already shown.
                case 3:
                    if (settingItemList.Count > 0)
                    {
                        FeedListView.ItemsSource = null;
                        FeedListView.ItemsSource = expenseItemList;
                        settingButton.Text = Texts.filter + Labels.general;
                    }
                    break;
            }
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            var viewModel = (ExpensePageViewModel)BindingContext;

            // New collections on every appearance, so items from an earlier visit are not counted
            // twice.
            expenseItemList = new ObservableCollection<ExpenseItem>();

            settingItemList = new ObservableCollection<ExpenseItem>();

            TotalPartCost = 0;

            List<myColor> reportItemList = new List<myColor>();
            
            // Items are kept in the order returned; the day count below depends on that order.
            var fillupList = await viewModel.GetPrimaryVehicleOnly();
            foreach (var item in fillupList)
            {
                ExpenseItem expense = item;
                expense.Date = item.Date;
                expense.VehicleName = item.VehicleName;
                expenseItemList.Add(expense);

                // Per-vehicle totals: items A 20, B 5, A 10 give A 30 and B 5, one entry for each
                // distinct VehicleName.
                if (reportItemList.Exists(x => x.type == item.VehicleName))
                {
                    int indexPosition = reportItemList.FindIndex(x => x.type == item.VehicleName);

                    reportItemList[indexPosition].value += (double)item.Amount;
                }
                else
                {
                    myColor tempMyColor = new myColor();

                    tempMyColor.type = item.VehicleName;

                    tempMyColor.value = (double)item.Amount;

                    reportItemList.Add(tempMyColor);
                }

                // The mileage goes through its string form and StringToDecimalPlace1.Convert
                // before it is compared.
                double currentMilage = StringToDecimalPlace1.Convert(item.VehicleMileage.ToString());
                if (currentMilage > maxNumber)
                    maxNumber = currentMilage;

                double currentPartCost = (double)item.Amount;

                if (currentPartCost > maxPartCost)
                    maxPartCost = currentPartCost;

                TotalPartCost += currentPartCost;

                NumberOfParts = expenseItemList.Count;

                if (reportItemList.Count > 0)
                {
                    savedImage.Source = ImagePathHelper.ImagePath(ImageLibrary.ANALYZE);
                }
                else
                {
                    savedImage.Source = ImagePathHelper.ImagePath(ImageLibrary.GREY_EDIT);
                }
            }
            FeedListView.ItemsSource = expenseItemList;

            reportView.ItemsSource = reportItemList;

            // Both fields now refer to one collection; no copy is made.
            settingItemList = expenseItemList;

            serviceLabel.Text = MileValidation.readableCurrency(TotalPartCost);
            var convertedString = DateFormating.YearFilterRemoverString(DateTime.Now);
            monthlyOutText.Text = Labels.monthlyOut + " - " + convertedString;

            var thisMonthFilter = DateFormating.MonthFilterString(DateTime.Now);
            // This month's spend: the amounts of items whose MonthFilterString equals today's are
            // summed, then formatted by readableCurrency.
            string thisMonthPartString = MileValidation.readableCurrency(expenseItemList.Where(x => DateFormating.MonthFilterString(x.Date) == thisMonthFilter).Sum(x => (double)x.Amount));
            serviceLabelP.Text = thisMonthPartString;

            // The day count is the first item's date minus the last's, cut toward zero by the int
            // cast, so 29.8 days counts as 29. It is positive when the list runs newest first.
            int dayDifference = 0;
            if (expenseItemList.Count > 0)
            {
                var firstDate = expenseItemList[0].Date;
                var secondDate = expenseItemList[expenseItemList.Count - 1].Date;
                TimeSpan ts = firstDate - secondDate;

                dayDifference = (int)ts.TotalDays;
            }
            // An empty list, or a span of under one day, gives zero, and Not_Available is shown
            // instead of dividing by zero.
            if (dayDifference == 0)
            {
                dailyOutText.Text = Calculations.DailyCostString;
                dailyOut.Text = Calculations.Not_Available;
            }
            else
            {
                // A total of 300 over 30 days gives 10, shown after DollarSignString.
                string costPerDay = ((double)(TotalPartCost / dayDifference)).ToString();
                dailyOutText.Text = Calculations.DailyCostString;
                dailyOut.Text = Calculations.DollarSignString + StringToDecimalPlace1.Convert(costPerDay);
            }
        }

        /// <summary>
        /// Same modal edit flow as FeedListView_ItemSelected, but the selection is cleared on the
        /// sender, so any list that raises this event can use it.
        /// </summary>
        void nativeListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem != null)
            {
                NavigationPage navigationPage = new NavigationPage(new AddExpensePage2(true, (ExpenseItem)e.SelectedItem));
                Navigation.PushModalAsync(navigationPage);
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
