/*
 * Exercises insurance companies and vehicle insurances. Companies and policies are added through
 * their modal forms, or stored straight through the resolved agents when only the policy form is
 * under test. List pages are read through their view models. Calls and deletes go through row
 * actions whose prompt takes its answer from Page.Answers. A test that queues an answer expects
 * the action to run, and one that queues none expects only the prompt in Page.Alerts. Launch
 * clears both queues so nothing carries over between tests. Each step waits with AppStart.Until
 * wherever a save or reload finishes later.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;

namespace Jalvelix.Tests
{
    public class InsuranceTests
    {
        /// <summary>
        /// These answer texts are queued into Page.Answers before a Delete or Call row action. The
        /// tests that expect a delete or a dial queue exactly these strings.
        /// </summary>
        const string Delete = "حذف";
        const string Call = "إتصال";

        static JalvelixTabbedPage Tabs() => (JalvelixTabbedPage)((NavigationPage)Application.Current.MainPage).Stack[0];

        static InsuranceCompaniesPageViewModel Companies() => (InsuranceCompaniesPageViewModel)Tabs().Children.OfType<InsuranceCompaniesPage>().Single().BindingContext;

        static VehicleInsurancePageViewModel Insurances() => (VehicleInsurancePageViewModel)Tabs().Children.OfType<VehicleInsurancePage>().Single().BindingContext;

        static DatabaseContext Database() => new DatabaseContext();

        /// <summary>
        /// The answer and alert queues are cleared after launching, so each test's checks see only
        /// what its own steps caused.
        /// </summary>
        static void Launch()
        {
            AppStart.Launch();
            Page.Answers.Clear();
            Page.Alerts.Clear();
        }

        /// <summary>Opens a form as the app opens its forms: modally, in a navigation page of its own.</summary>
        static async Task<T> Open<T>(T form) where T : Page
        {
            await Tabs().Navigation.PushModalAsync(new NavigationPage(form));
            return form;
        }

        /// <summary>
        /// Reads the form a list tap opened: the top modal page is a NavigationPage holding it, as
        /// Open pushes forms. The casts throw if another page is on top.
        /// </summary>
        static T OpenedForm<T>() where T : Page => (T)((NavigationPage)Tabs().Navigation.ModalStack.Last()).CurrentPage;

        /// <summary>
        /// Clicked returns before the form closes, so the save is judged done when the modal stack
        /// empties.
        /// </summary>
        static async Task SaveAndClose(Page form, string button)
        {
            form.FindByName<Button>(button).SendClicked();
            await AppStart.Until(() => !form.Navigation.ModalStack.Any());
        }

        /// <summary>A person's tap on the action of a row of the list page's list.</summary>
        static void TapRow<T>(string list, object item, string action) where T : Page
        {
            // The list is found by name on the tab of page type T. This does not switch tabs.
            AppStart.TapRowAction(Tabs().Children.OfType<T>().Single().FindByName<ListView>(list), item, action);
        }

        static async Task AddCompany(string name, string phone)
        {
            // Passing false opens the form for a new company.
            var form = await Open(new AddInsuranceCompanyPage(false));
            form.FindByName<Entry>("CompanyEntry").Text = name;
            form.FindByName<Entry>("PhoneEntry").Text = phone;
            await SaveAndClose(form, "AddButton");
        }

        static async Task<InsuranceCompaniesPageViewModel> ShowCompanies(int count)
        {
            Tabs().CurrentPage = Tabs().Children.OfType<InsuranceCompaniesPage>().Single();
            // CompanyBag is null until its first load, so ?. keeps the wait going.
            await AppStart.Until(() => Companies().CompanyBag?.Count == count);
            return Companies();
        }

        static async Task<Vehicle> AddVehicle(string name, string plate)
        {
            // The vehicle is stored through the agent, skipping the garage form.
            var vehicle = new Vehicle { Id = Guid.NewGuid(), Name = name, Make = "Honda", LicensePlate = plate };
            await ServiceContainer.Resolve<IVehicleAgent>().AddVehicleAsync(vehicle);
            return vehicle;
        }

        static async Task<InsuranceCompany> AddCompanyRecord(string name)
        {
            // No Id is set before the add. The tests then use company.Id to pick this company in
            // the policy form, so the add must leave the Id set on this object.
            var company = new InsuranceCompany { Name = name, Phone = "555-0100" };
            await ServiceContainer.Resolve<IInsuranceCompanyAgent>().AddInsuranceCompanyAsync(company);
            return company;
        }

        /// <summary>Picks the vehicle and the company in the form's lists and types the policy number.</summary>
        static async Task FillInsurance(AddVehicleInsurancePage form, Guid vehicleId, Guid companyId, string policyNumber)
        {
            var viewModel = (AddVehicleInsurancePageViewModel)form.BindingContext;
            // Both lists load after the form opens, and Single would throw on an empty bag, so the
            // test waits for both.
            await AppStart.Until(() => viewModel.VehicleBag.Any() && viewModel.InsuranceCompanyBag.Any());
            // The picks are made by setting SelectedItem on the form's two ListViews, as a
            // person's taps would.
            form.FindByName<ListView>("VehicleListPicker").SelectedItem = viewModel.VehicleBag.Single(v => v.Id == vehicleId);
            form.FindByName<ListView>("InsuranceCompanyListPicker").SelectedItem = viewModel.InsuranceCompanyBag.Single(c => c.Id == companyId);
            form.FindByName<Entry>("ContractNumberEntry").Text = policyNumber;
        }

        static async Task AddInsurance(Guid vehicleId, Guid companyId, string policyNumber)
        {
            var form = await Open(new AddVehicleInsurancePage(false));
            await FillInsurance(form, vehicleId, companyId, policyNumber);
            await SaveAndClose(form, "SaveButton");
        }

        static async Task<VehicleInsurancePageViewModel> ShowInsurances(int count)
        {
            Tabs().CurrentPage = Tabs().Children.OfType<VehicleInsurancePage>().Single();
            // InsuranceBag is null until its first load, so ?. keeps the wait going.
            await AppStart.Until(() => Insurances().InsuranceBag?.Count == count);
            return Insurances();
        }

        [Fact]
        public async Task AddInsuranceCompanies_ShowInTheList_AndInTheDatabase()
        {
            Launch();

            await AddCompany("Allianz", "555-0100");
            await AddCompany("Zurich", "555-0200");

            var list = await ShowCompanies(2);
            // The names are expected as Allianz then Zurich, which is both name order and the
            // order they were added.
            Assert.Equal(new[] { "Allianz", "Zurich" }, list.CompanyBag.Select(c => c.Name));
            using var db = Database();
            // Tuple literals cannot appear in an expression tree. OrderBy runs in the query, and
            // the projection runs in memory after AsEnumerable.
            Assert.Equal(new[] { ("Allianz", "555-0100"), ("Zurich", "555-0200") }, db.InsuranceCompanies.OrderBy(c => c.Name).AsEnumerable().Select(c => (c.Name, c.Phone)));
        }

        [Fact]
        public async Task SaveInsuranceCompany_WithoutAName_IsRefusedWithItsAlert()
        {
            Launch();
            var form = await Open(new AddInsuranceCompanyPage(false));

            form.FindByName<Entry>("PhoneEntry").Text = "555-0100";
            // The phone is filled in but the name is left empty.
            form.FindByName<Button>("AddButton").SendClicked();

            await AppStart.Until(() => Page.Alerts.Count == 1);
            Assert.Equal("Insurance company name is required", Page.Alerts.Single());
            // One modal page means the form is still open after the refusal.
            Assert.Single(form.Navigation.ModalStack);
            using var db = Database();
            Assert.Empty(db.InsuranceCompanies);
        }

        [Fact]
        public async Task EditInsuranceCompany_ChangesItInTheList_AndInTheDatabase()
        {
            Launch();
            await AddCompany("Allianz", "555-0100");
            var company = (await ShowCompanies(1)).CompanyBag.Single();

            // Tapping the row opens the company form filled in for editing; OpenedForm reads it at
            // once.
            Tabs().Children.OfType<InsuranceCompaniesPage>().Single().FindByName<ListView>("InsuranceList").SendItemTapped(company);
            var form = OpenedForm<AddInsuranceCompanyPage>();
            form.FindByName<Entry>("PhoneEntry").Text = "555-0999";
            await SaveAndClose(form, "AddButton");

            await AppStart.Until(() => Companies().CompanyBag.SingleOrDefault()?.Phone == "555-0999");
            using var db = Database();
            var stored = db.InsuranceCompanies.Single();
            // The Id and name stay the same; only the phone changes.
            Assert.Equal((company.Id, "Allianz", "555-0999"), (stored.Id, stored.Name, stored.Phone));
        }

        [Fact]
        public async Task CallInsuranceCompany_Answered_DialsItsNumber()
        {
            Launch();
            await AddCompany("Allianz", "555-0100");
            await AddCompany("Zurich", "555-0200");
            var list = await ShowCompanies(2);
            // Numbers dialed by earlier tests are cleared.
            PhoneDialer.Dialed.Clear();

            // The answer is queued before the tap, so the prompt that Call shows finds it.
            Page.Answers.Enqueue(Call);
            // Zurich, the second company, is tapped, so the number dialed must be 555-0200, not
            // the first company's.
            TapRow<InsuranceCompaniesPage>("InsuranceList", list.CompanyBag.Single(c => c.Name == "Zurich"), "Call");

            // Dialing follows the answered prompt, so the test waits for one number.
            await AppStart.Until(() => PhoneDialer.Dialed.Count == 1);
            Assert.Equal("555-0200", PhoneDialer.Dialed.Single());
        }

        [Fact]
        public async Task CallInsuranceCompany_NotAnswered_DialsNothing()
        {
            Launch();
            await AddCompany("Allianz", "555-0100");
            var list = await ShowCompanies(1);
            PhoneDialer.Dialed.Clear();

            TapRow<InsuranceCompaniesPage>("InsuranceList", list.CompanyBag.Single(), "Call");

            // With no answer queued, the test waits for the prompt, which is recorded with the
            // company's number. It then expects nothing dialed.
            await AppStart.Until(() => Page.Alerts.Contains("555-0100"));
            Assert.Empty(PhoneDialer.Dialed);
        }

        [Fact]
        public async Task CallInsuranceCompany_WithoutAPhone_DialsNothing()
        {
            Launch();
            // The company is stored with an empty phone.
            await AddCompany("Allianz", "");
            var list = await ShowCompanies(1);
            PhoneDialer.Dialed.Clear();

            Page.Answers.Enqueue(Call);
            TapRow<InsuranceCompaniesPage>("InsuranceList", list.CompanyBag.Single(), "Call");

            // An empty queue means the prompt took the answer. Even so, nothing may be dialed for
            // an empty number.
            await AppStart.Until(() => Page.Answers.Count == 0);
            Assert.Empty(PhoneDialer.Dialed);
        }

        [Fact]
        public async Task DeleteInsuranceCompany_Answered_TakesItOff_AndHandsItsPoliciesToAnother()
        {
            Launch();
            await AddCompany("Allianz", "555-0100");
            await AddCompany("Zurich", "555-0200");
            var list = await ShowCompanies(2);
            var deleted = list.CompanyBag.Single(c => c.Name == "Allianz");
            var kept = list.CompanyBag.Single(c => c.Name == "Zurich");
            var vehicle = await AddVehicle("Daily", "ABC-123");
            // Allianz holds P-1 and Zurich holds P-2, so deleting Allianz leaves a policy to hand
            // over.
            await AddInsurance(vehicle.Id, deleted.Id, "P-1");
            await AddInsurance(vehicle.Id, kept.Id, "P-2");
            // The list is read again so the row passed to the tap comes from the list as it is
            // now.
            list = await ShowCompanies(2);

            Page.Answers.Enqueue(Delete);
            TapRow<InsuranceCompaniesPage>("InsuranceList", list.CompanyBag.Single(c => c.Id == deleted.Id), "Delete");

            await AppStart.Until(() => Companies().CompanyBag.Count == 1);
            Assert.Equal(kept.Id, Companies().CompanyBag.Single().Id);
            using var db = Database();
            // Allianz stays in the table flagged IsDeleted.
            Assert.True(db.InsuranceCompanies.Single(c => c.Id == deleted.Id).IsDeleted);
            // Both policies, P-1 included, must now point at Zurich.
            Assert.All(db.VehicleInsurances, i => Assert.Equal(kept.Id, i.InsuranceCompanyId));
            // No policy is removed: both rows remain.
            Assert.Equal(2, db.VehicleInsurances.Count());
        }

        [Fact]
        public async Task DeleteInsuranceCompany_NotAnswered_KeepsIt()
        {
            Launch();
            await AddCompany("Allianz", "555-0100");
            var list = await ShowCompanies(1);

            // No answer is queued before this Delete.
            TapRow<InsuranceCompaniesPage>("InsuranceList", list.CompanyBag.Single(), "Delete");

            // The one alert is the unanswered prompt, and the company must still be active
            // afterwards.
            await AppStart.Until(() => Page.Alerts.Count == 1);
            using var db = Database();
            Assert.False(db.InsuranceCompanies.Single().IsDeleted);
        }

        [Fact]
        public async Task AddVehicleInsurances_ShowInTheList_AndInTheDatabase()
        {
            Launch();
            var daily = await AddVehicle("Daily", "ABC-123");
            var weekend = await AddVehicle("Weekend", "XYZ-789");
            // The companies are stored directly, so only the policy form is driven through the UI.
            var allianz = await AddCompanyRecord("Allianz");
            var zurich = await AddCompanyRecord("Zurich");

            var form = await Open(new AddVehicleInsurancePage(false));
            await FillInsurance(form, daily.Id, allianz.Id, "P-1");
            // Picking the vehicle must show its plate, ABC-123, in the form's label before saving.
            Assert.Equal("ABC-123", form.FindByName<Label>("UniqueIdNumber").Text);
            await SaveAndClose(form, "SaveButton");
            await AddInsurance(weekend.Id, zurich.Id, "P-2");

            var list = await ShowInsurances(2);
            // Ordered by policy number, P-1 then P-2, each list row must carry its vehicle's and
            // company's names.
            Assert.Equal(new[] { ("Daily", "Allianz", "P-1"), ("Weekend", "Zurich", "P-2") },
                list.InsuranceBag.OrderBy(i => i.PolicyNumber).Select(i => (i.VehicleName, i.InsuranceCompanyName, i.PolicyNumber)));
            using var db = Database();
            Assert.Equal(new[] { (daily.Id, allianz.Id), (weekend.Id, zurich.Id) },
                db.VehicleInsurances.OrderBy(i => i.PolicyNumber).AsEnumerable().Select(i => (i.VehicleId, i.InsuranceCompanyId)));
        }

        [Fact]
        public async Task SaveVehicleInsurance_WithoutAVehicleOrACompany_IsRefusedWithItsAlert()
        {
            Launch();
            var vehicle = await AddVehicle("Daily", "ABC-123");
            await AddCompanyRecord("Allianz");
            var form = await Open(new AddVehicleInsurancePage(false));
            var viewModel = (AddVehicleInsurancePageViewModel)form.BindingContext;
            // This waits only for vehicles, since only a vehicle is ever picked here.
            await AppStart.Until(() => viewModel.VehicleBag.Any());

            // The first save has nothing picked and the second has a vehicle but no company. The
            // alerts follow in that order.
            form.FindByName<Button>("SaveButton").SendClicked();
            form.FindByName<ListView>("VehicleListPicker").SelectedItem = viewModel.VehicleBag.Single();
            form.FindByName<Button>("SaveButton").SendClicked();

            await AppStart.Until(() => Page.Alerts.Count == 2);
            Assert.Equal(new[] { "Vehicle is required", "Insurance company is required" }, Page.Alerts);
            // The form is still the one modal page after both refusals.
            Assert.Single(form.Navigation.ModalStack);
            using var db = Database();
            Assert.Empty(db.VehicleInsurances);
        }

        [Fact]
        public async Task EditVehicleInsurance_ChangesItInTheList_AndInTheDatabase()
        {
            Launch();
            var vehicle = await AddVehicle("Daily", "ABC-123");
            var company = await AddCompanyRecord("Allianz");
            await AddInsurance(vehicle.Id, company.Id, "P-1");
            var insurance = (await ShowInsurances(1)).InsuranceBag.Single();

            Tabs().Children.OfType<VehicleInsurancePage>().Single().FindByName<ListView>("VehicleList").SendItemTapped(insurance);
            var form = OpenedForm<AddVehicleInsurancePage>();
            var viewModel = (AddVehicleInsurancePageViewModel)form.BindingContext;
            // The edit form fills its vehicle and company after it opens, so the test waits for
            // both before changing the number.
            await AppStart.Until(() => viewModel.Vehicle != null && viewModel.InsuranceCompany != null);
            form.FindByName<Entry>("ContractNumberEntry").Text = "P-9";
            await SaveAndClose(form, "SaveButton");

            await AppStart.Until(() => Insurances().InsuranceBag.SingleOrDefault()?.PolicyNumber == "P-9");
            using var db = Database();
            var stored = db.VehicleInsurances.Single();
            // The Id, vehicle and company stay the same; only the number changes.
            Assert.Equal((insurance.Id, "P-9", vehicle.Id, company.Id), (stored.Id, stored.PolicyNumber, stored.VehicleId, stored.InsuranceCompanyId));
        }

        [Fact]
        public async Task DeleteVehicleInsurance_Answered_TakesItOff()
        {
            Launch();
            var vehicle = await AddVehicle("Daily", "ABC-123");
            var company = await AddCompanyRecord("Allianz");
            await AddInsurance(vehicle.Id, company.Id, "P-1");
            // Two policies share a vehicle and a company and differ only by number.
            await AddInsurance(vehicle.Id, company.Id, "P-2");
            var list = await ShowInsurances(2);
            var deleted = list.InsuranceBag.Single(i => i.PolicyNumber == "P-1");

            Page.Answers.Enqueue(Delete);
            TapRow<VehicleInsurancePage>("VehicleList", deleted, "Delete");

            await AppStart.Until(() => Insurances().InsuranceBag.Count == 1);
            Assert.Equal("P-2", Insurances().InsuranceBag.Single().PolicyNumber);
            using var db = Database();
            // The deleted policy's row stays in the table with IsDeleted set.
            Assert.True(db.VehicleInsurances.Single(i => i.Id == deleted.Id).IsDeleted);
        }

        [Fact]
        public async Task DeleteVehicleInsurance_NotAnswered_KeepsIt()
        {
            Launch();
            var vehicle = await AddVehicle("Daily", "ABC-123");
            var company = await AddCompanyRecord("Allianz");
            await AddInsurance(vehicle.Id, company.Id, "P-1");
            var list = await ShowInsurances(1);

            // No answer is queued before this Delete, so the policy must be kept.
            TapRow<VehicleInsurancePage>("VehicleList", list.InsuranceBag.Single(), "Delete");

            await AppStart.Until(() => Page.Alerts.Count == 1);
            using var db = Database();
            Assert.False(db.VehicleInsurances.Single().IsDeleted);
        }
    }
}
