using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class ReportTests
    {
        const int ThisMonth = 1, SpecificYear = 6;

        static readonly DateTime FirstDay = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        static readonly DateTime LastDay = FirstDay.AddMonths(1).AddDays(-1);

        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        static DatabaseContext Database() => new DatabaseContext();

        static async Task<Vehicle> AddVehicle(string name)
        {
            var vehicle = new Vehicle { Id = Guid.NewGuid(), Name = name, Make = "Honda", Model = "Civic", LicensePlate = name, IsPrimaryVehicle = true };
            await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(vehicle);
            return vehicle;
        }

        /// <summary>Adds an expense through the expense form, as a person does: vehicle, type, day and amount, then Save.</summary>
        static async Task AddExpense(Guid vehicleId, ExpenseType type, DateTime day, decimal amount)
        {
            var form = new AddExpensePage2(false);
            await Tabs().Navigation.PushModalAsync(new NavigationPage(form));
            var viewModel = (AddFuelPageViewModel)form.BindingContext;
            form.FindByName<Button>("VehicleButton").SendClicked();
            var vehicles = ((SelectVehiclePage)form.Navigation.NavigationStack.Last()).FindByName<ListView>("VehiclesListView");
            await AppStart.Until(() => vehicles.ItemsSource?.Cast<VehicleItem>().Any() == true);
            vehicles.SendItemTapped(vehicles.ItemsSource.Cast<VehicleItem>().Single(v => v.Id == vehicleId));
            await AppStart.Until(() => viewModel.Vehicle != null);
            form.FindByName<Button>("DescriptionButton").SendClicked();
            ((SelectExpenseTypePage)form.Navigation.NavigationStack.Last()).FindByName<ListView>("ExpenseTypesListView").SendItemTapped(type);
            viewModel.ExpenseItem.Date = day;
            viewModel.ExpenseItem.Amount = amount;
            form.FindByName<Button>("SaveButton").SendClicked();
            await AppStart.Until(() => !form.Navigation.ModalStack.Any());
        }

        /// <summary>A vehicle with fuel and parking on the month's first day and maintenance on its last.</summary>
        static async Task<Vehicle> AddThreeExpensesOnTwoDays()
        {
            var vehicle = await AddVehicle("Daily");
            await AddExpense(vehicle.Id, ExpenseType.Fuel, FirstDay, 40m);
            await AddExpense(vehicle.Id, ExpenseType.Parking, FirstDay, 12m);
            await AddExpense(vehicle.Id, ExpenseType.Maintenance, LastDay, 100m);
            return vehicle;
        }

        static ExpenseItem[] Rows(Page page) => page.FindByName<ListView>("nativeListView").ItemsSource?.Cast<ExpenseItem>().ToArray();

        /// <summary>Taps a period of the report page, once the page has loaded.</summary>
        static async Task ChoosePeriod(Page page, int period)
        {
            await AppStart.Until(() => page.BindingContext != null && page.FindByName<SfSegmentedControl>("periodControl").ItemsSource != null);
            page.FindByName<SfSegmentedControl>("periodControl").SendSelectionChanged(period);
        }

        [Fact]
        public async Task ExpenseReport_ShowsTheRowsAndSumOfThePeriod_AndNoneForAPeriodWithout()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();
            var report = Tabs().Children.OfType<ExpenseReportPage>().Single();
            Tabs().CurrentPage = report;

            await ChoosePeriod(report, ThisMonth);

            await AppStart.Until(() => Rows(report)?.Length == 2 && report.FindByName<Label>("sumCost").Text == "$152");
            Assert.Equal(new[] { (LastDay.ToString("MMM dd yyyy"), 100m), (FirstDay.ToString("MMM dd yyyy"), 52m) },
                Rows(report).Select(r => (r.Describe, r.Money)));
            using (var db = Database())
                Assert.Equal(152m, db.Expenses.AsEnumerable().Sum(e => e.Amount));

            await ChoosePeriod(report, SpecificYear);

            await AppStart.Until(() => Rows(report)?.Length == 0 && report.FindByName<Label>("sumCost").Text == "$0");
        }

        [Fact]
        public async Task ExpenseReport_OpensItsChart_WhichShowsTheRowsOfThePeriod_AndOpensTheListAgain()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();
            var report = Tabs().Children.OfType<ExpenseReportPage>().Single();
            Tabs().CurrentPage = report;
            await AppStart.Until(() => report.BindingContext != null);

            report.FindByName<SfSegmentedControl>("viewControl").SendSelectionChanged(1);
            var chart = (SplineReportPage)report.Navigation.NavigationStack.Last();
            await ChoosePeriod(chart, ThisMonth);

            var series = chart.FindByName<Syncfusion.SfChart.XForms.SfChart>("reportChart").Series.Single();
            await AppStart.Until(() => series.ItemsSource?.Cast<ExpenseItem>().Count() == 2);
            Assert.Equal(new[] { 100m, 52m }, series.ItemsSource.Cast<ExpenseItem>().Select(r => r.Money));
            Assert.Equal(("Date", "Money"), (series.XBindingPath, series.YBindingPath));

            chart.FindByName<SfSegmentedControl>("viewControl").SendSelectionChanged(0);
            Assert.IsType<ExpenseReportPage>(chart.Navigation.NavigationStack.Last());
        }
    }
}
