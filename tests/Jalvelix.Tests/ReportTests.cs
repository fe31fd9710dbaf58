/*
 * Checks the expense report, its chart and the dashboard tab against expenses entered through the
 * app's own forms. AddVehicle goes through IVehicleAgent, and AddExpense fills AddExpensePage2
 * step by step. AddThreeExpensesOnTwoDays builds the shared case: fuel 40 and parking 12 on the
 * month's first day, and maintenance 100 on its last. A month therefore shows rows of 52 and 100,
 * and 152 in all. Pages load after being shown, so each read comes after an AppStart.Until wait on
 * the value it needs.
 */
using System;
using System.Globalization;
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
using Jalvelix.Views;
using CarouselView.FormsPlugin.Abstractions;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class ReportTests
    {
        /// <summary>
        /// Segment indexes of periodControl for this week, this month and a specific year.
        /// </summary>
        const int ThisWeek = 0, ThisMonth = 1, SpecificYear = 6;

        static readonly DateTime FirstDay = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        /// <summary>
        /// One month after the first day, less one day, is the month's last day; in a 30-day month,
        /// the 30th.
        /// </summary>
        static readonly DateTime LastDay = FirstDay.AddMonths(1).AddDays(-1);

        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        static DatabaseContext Database() => new DatabaseContext();

        static async Task<Vehicle> AddVehicle(string name)
        {
            // LicensePlate is set to the name, which the dashboard later shows in its LICENSE row.
            var vehicle = new Vehicle { Id = Guid.NewGuid(), Name = name, Make = "Honda", Model = "Civic", LicensePlate = name, IsPrimaryVehicle = true };
            await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(vehicle);
            return vehicle;
        }

        /// <summary>Adds an expense through the expense form, as a person does: vehicle, type, day and amount, then Save.</summary>
        static async Task AddExpense(Guid vehicleId, ExpenseType type, DateTime day, decimal amount)
        {
            var form = new AddExpensePage2(false);
            // The form is shown as a modal inside its own NavigationPage, so its pickers can push
            // onto form.Navigation.
            await Tabs().Navigation.PushModalAsync(new NavigationPage(form));
            var viewModel = (AddFuelPageViewModel)form.BindingContext;
            form.FindByName<Button>("VehicleButton").SendClicked();
            // The vehicle button pushes the vehicle list onto the form's stack. Its items load
            // later, hence the wait.
            var vehicles = ((SelectVehiclePage)form.Navigation.NavigationStack.Last()).FindByName<ListView>("VehiclesListView");
            await AppStart.Until(() => vehicles.ItemsSource?.Cast<VehicleItem>().Any() == true);
            // Tapping the vehicle sets it on the view model, and the next wait checks this before
            // going on.
            vehicles.SendItemTapped(vehicles.ItemsSource.Cast<VehicleItem>().Single(v => v.Id == vehicleId));
            await AppStart.Until(() => viewModel.Vehicle != null);
            form.FindByName<Button>("DescriptionButton").SendClicked();
            ((SelectExpenseTypePage)form.Navigation.NavigationStack.Last()).FindByName<ListView>("ExpenseTypesListView").SendItemTapped(type);
            // Date and amount are set on the view model's ExpenseItem directly rather than through
            // controls.
            viewModel.ExpenseItem.Date = day;
            viewModel.ExpenseItem.Amount = amount;
            form.FindByName<Button>("SaveButton").SendClicked();
            // Save dismisses the modal, and the wait ends once no modal is left.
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

        /// <summary>
        /// Null until the list has an ItemsSource.
        /// </summary>
        static ExpenseItem[] Rows(Page page) => page.FindByName<ListView>("nativeListView").ItemsSource?.Cast<ExpenseItem>().ToArray();

        /// <summary>Taps a period of the report page, once the page has loaded.</summary>
        static async Task ChoosePeriod(Page page, int period)
        {
            // Both the view model and the segment items must exist before a selection is sent.
            await AppStart.Until(() => page.BindingContext != null && page.FindByName<SfSegmentedControl>("periodControl").ItemsSource != null);
            page.FindByName<SfSegmentedControl>("periodControl").SendSelectionChanged(period);
        }

        [Fact]
        public async Task ExpenseReport_ShowsTheRowsAndSumOfThePeriod_AndNoneForAPeriodWithout()
        {
            AppStart.Launch();
            var vehicle = await AddThreeExpensesOnTwoDays();
            var report = Tabs().Children.OfType<ExpenseReportPage>().Single();
            Tabs().CurrentPage = report;

            await ChoosePeriod(report, ThisMonth);

            // Three expenses give two rows, because the first day's fuel and parking add up to 52
            // in one row.
            await AppStart.Until(() => Rows(report)?.Length == 2 && report.FindByName<Label>("sumCost").Text == "$152");
            // The newest day comes first, each row labelled with its date as month, day and year.
            Assert.Equal(new[] { (LastDay.ToString("MMM dd yyyy"), 100m), (FirstDay.ToString("MMM dd yyyy"), 52m) },
                Rows(report).Select(r => (r.Describe, r.Money)));
            using (var db = Database())
                Assert.Equal(152m, db.Expenses.AsEnumerable().Sum(e => e.Amount));

            // The specific year choice shows no rows and a sum of $0.
            await ChoosePeriod(report, SpecificYear);

            await AppStart.Until(() => Rows(report)?.Length == 0 && report.FindByName<Label>("sumCost").Text == "$0");

            // The number of days back to the week's first day is (7 + today − first day of week) %
            // 7. For a Wednesday with Sunday first, (7 + 3 − 0) % 7 = 3. The minus binds before %,
            // and C# keeps the dividend's sign, so AddDays gets −3.
            var weekStart = DateTime.Today.AddDays(-(int)(7 + DateTime.Today.DayOfWeek - CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek) % 7);
            await AddExpense(vehicle.Id, ExpenseType.Parking, weekStart, 9m);
            // Leaving for the shops tab and coming back is what precedes the new expense showing
            // in the report.
            Tabs().CurrentPage = Tabs().Children.OfType<ShopsPage>().Single();
            Tabs().CurrentPage = report;
            await ChoosePeriod(report, ThisWeek);

            // The new expense's date shows among this week's rows.
            await AppStart.Until(() => Rows(report)?.Any(r => r.Describe == weekStart.ToString("MMM dd yyyy")) == true);
        }

        [Fact]
        public async Task ExpenseReport_OpensItsChart_WhichShowsTheRowsOfThePeriod_AndOpensTheListAgain()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();
            var report = Tabs().Children.OfType<ExpenseReportPage>().Single();
            Tabs().CurrentPage = report;
            await AppStart.Until(() => report.BindingContext != null);

            // Segment 1 of viewControl pushes the chart page onto the report's stack.
            report.FindByName<SfSegmentedControl>("viewControl").SendSelectionChanged(1);
            var chart = (SplineReportPage)report.Navigation.NavigationStack.Last();
            await ChoosePeriod(chart, ThisMonth);

            var series = chart.FindByName<Syncfusion.SfChart.XForms.SfChart>("reportChart").Series.Single();
            await AppStart.Until(() => series.ItemsSource?.Cast<ExpenseItem>().Count() == 2);
            // The chart series gets the same rows as the list, 100 then 52, plotting Money against
            // Date.
            Assert.Equal(new[] { 100m, 52m }, series.ItemsSource.Cast<ExpenseItem>().Select(r => r.Money));
            Assert.Equal(("Date", "Money"), (series.XBindingPath, series.YBindingPath));

            // Segment 0 leaves a list page on top again.
            chart.FindByName<SfSegmentedControl>("viewControl").SendSelectionChanged(0);
            var list = Assert.IsType<ExpenseReportPage>(chart.Navigation.NavigationStack.Last());
            await AppStart.Until(() => list.BindingContext != null);
        }

        /// <summary>Shows the dashboard again, as a person comes back to its tab.</summary>
        static DashboardPage ShowDashboard()
        {
            // Going through the shops tab first makes the return to the dashboard a real change of
            // tab.
            Tabs().CurrentPage = Tabs().Children.OfType<ShopsPage>().Single();
            return (DashboardPage)(Tabs().CurrentPage = Tabs().Children.OfType<DashboardPage>().Single());
        }

        /// <summary>
        /// Reads a label as a number; the text "152" parses to 152.
        /// </summary>
        static decimal Total(Element view, string name) => decimal.Parse(view.FindByName<Label>(name).Text);

        [Fact]
        public async Task Dashboard_ShowsTheVehicleAndEachCategorysTotal()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();

            var dashboard = ShowDashboard();

            // 152 is the sum of all three expenses.
            await AppStart.Until(() => dashboard.FindByName<Label>("TotalExpenses").Text == "152");
            // The fuel total lives in a card view of the carousel, while the other totals are
            // found on the dashboard itself.
            var fuel = dashboard.FindByName<CarouselViewControl>("CarouselViewControl").ItemsSource.OfType<FuelExpenseReportView>().Single();
            Assert.Equal((40m, 12m, 100m), (Total(fuel, "FuelTotal"), Total(dashboard, "ParkingTotal"), Total(dashboard, "MaintenanceTotal")));
            // Categories without expenses show 0.
            Assert.All(new[] { "VehiclePaymentTotal", "VehiclePartsTotal", "VehicleWashTotal", "RentalTotal", "TollsTotal", "OtherTotal" },
                name => Assert.Equal(0m, Total(dashboard, name)));
            Assert.Equal("Daily", dashboard.FindByName<Label>("VehicleName").Text);
            using var db = Database();
            // Each expense is stored with the int value of its type.
            Assert.Equal(new[] { (int)ExpenseType.Parking, (int)ExpenseType.Fuel, (int)ExpenseType.Maintenance }.OrderBy(t => t),
                db.Expenses.Select(e => e.ExpenseType).OrderBy(t => t));
        }

        [Fact]
        public void Dashboard_ACategorysTap_ShowsItsCard()
        {
            AppStart.Launch();
            var dashboard = ShowDashboard();
            var carousel = dashboard.FindByName<CarouselViewControl>("CarouselViewControl");
            // The card at the carousel's Position is either a ContentView holding a StackLayout or
            // the StackLayout itself. Its first label is the card's title.
            string Shown() => ((StackLayout)(carousel.ItemsSource[carousel.Position] is ContentView card ? card.Content : carousel.ItemsSource[carousel.Position])).Children.OfType<Label>().First().Text;

            foreach (var name in new[] { "Fuel", "VehiclePayment", "Maintenance", "VehicleParts", "VehicleWash", "Parking", "Rental", "Tolls", "Other" })
            {
                // Each category's frame is named PC plus the category, and its layout holds one
                // button.
                var frame = dashboard.FindByName<Frame>("PC" + name);
                var button = ((StackLayout)frame.Content).Children.OfType<Button>().Single();
                // The button and a tap on the frame must each bring up the card whose title is the
                // button's text.
                button.SendClicked();
                Assert.Equal(button.Text, Shown());
                ((TapGestureRecognizer)frame.GestureRecognizers.Single()).SendTapped();
                Assert.Equal(button.Text, Shown());
            }
        }

        [Fact]
        public async Task Dashboard_VehiclePickedInItsPicker_ShowsWithItsTotals()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();
            // A second vehicle, Truck, gets a single parking expense of 7 on the first day.
            await AddExpense((await AddVehicle("Truck")).Id, ExpenseType.Parking, FirstDay, 7m);
            var dashboard = ShowDashboard();
            var picker = dashboard.FindByName<Picker>("VehiclePicker");
            // The picker lists both vehicles, and the dashboard starts on the Daily.
            await AppStart.Until(() => picker.ItemsSource?.Count == 2 && dashboard.FindByName<Label>("VehicleName").Text == "Daily");

            // Picking a vehicle changes the name at once. The totals follow later, hence the wait.
            picker.SelectedItem = picker.ItemsSource.Cast<VehicleItem>().Single(v => v.Name == "Truck");

            Assert.Equal("Truck", dashboard.FindByName<Label>("VehicleName").Text);
            await AppStart.Until(() => dashboard.FindByName<Label>("TotalExpenses").Text == "7");
            Assert.Equal((7m, 0m), (Total(dashboard, "ParkingTotal"), Total(dashboard, "MaintenanceTotal")));

            // Going back to the Daily brings its own totals back.
            picker.SelectedItem = picker.ItemsSource.Cast<VehicleItem>().Single(v => v.Name == "Daily");
            await AppStart.Until(() => dashboard.FindByName<Label>("TotalExpenses").Text == "152");
            Assert.Equal((12m, 100m), (Total(dashboard, "ParkingTotal"), Total(dashboard, "MaintenanceTotal")));
        }

        [Fact]
        public async Task Dashboard_ShowsTheVehicleAndTheCostOfAPickedDay()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();
            var dashboard = ShowDashboard();
            var card = dashboard.FindByName<ListView>("nativeListView");
            string Row(string name) => card.ItemsSource?.Cast<SettingsItem>().SingleOrDefault(r => r.Name == name)?.Value;

            // The chosen day has no expenses and is never today: the second of the month, or the
            // third when the second is today.
            dashboard.FindByName<DatePicker>("ReportDatePicker").Date = FirstDay.AddDays(1) == DateTime.Today ? FirstDay.AddDays(2) : FirstDay.AddDays(1);
            // With no expense that day, MAKE shows "--" and there is no AMOUNT row.
            await AppStart.Until(() => Row("MAKE") == "--");
            Assert.Null(Row("AMOUNT"));

            dashboard.FindByName<DatePicker>("ReportDatePicker").Date = FirstDay;

            // The first day's fuel and parking sum to 52. The card also shows the vehicle's make,
            // model, plate and the short date.
            await AppStart.Until(() => Row("AMOUNT") == "52");
            Assert.Equal(("Honda", "Civic", "Daily", FirstDay.ToShortDateString()), (Row("MAKE"), Row("MODEL"), Row("LICENSE"), Row("DATE")));
        }

        [Fact]
        public async Task Dashboard_VehicleImageTap_OpensTheVehiclesPhotos()
        {
            AppStart.Launch();
            await AddThreeExpensesOnTwoDays();
            var dashboard = ShowDashboard();
            await AppStart.Until(() => dashboard.FindByName<Label>("VehicleName").Text == "Daily");

            // The tap pushes the photos page onto the dashboard's stack, one page above it.
            dashboard.FindByName<TapGestureRecognizer>("VehicleImageTap").SendTapped();

            var photos = Assert.IsType<VehiclePhotosPage>(dashboard.Navigation.NavigationStack.Last());
            Assert.Equal("Daily", ((VehiclePhotosPageViewModel)photos.BindingContext).Vehicle.Name);
            Assert.Equal(2, dashboard.Navigation.NavigationStack.Count);
        }

        [Fact]
        public async Task Dashboard_AddsAVehicle_WhichItThenShows()
        {
            AppStart.Launch();
            // The dashboard is the tab shown at launch, with no vehicle stored yet.
            var dashboard = (DashboardPage)Tabs().CurrentPage;

            dashboard.FindByName<TapGestureRecognizer>("AddVehicleTap").SendTapped();

            var form = (AddVehiclePage)dashboard.Navigation.NavigationStack.Last();
            var viewModel = (AddVehiclePageViewModel)form.BindingContext;
            viewModel.Vehicle.Name = "Daily";
            viewModel.Vehicle.Make = "Honda";
            viewModel.Vehicle.LicensePlate = "ABC-123";
            viewModel.SaveCommand.Execute(null);
            // Saving pops the form, and the dashboard then shows the new vehicle, which is the
            // only stored row.
            await AppStart.Until(() => dashboard.Navigation.NavigationStack.Count == 1 && dashboard.FindByName<Label>("VehicleName").Text == "Daily");
            using var db = Database();
            var stored = db.Vehicles.Single();
            Assert.Equal(("Daily", "Honda", "ABC-123"), (stored.Name, stored.Make, stored.LicensePlate));
        }
    }
}
