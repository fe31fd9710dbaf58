using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.Agents;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.UoW;
using Jalvelix.ViewModels;
using Xamarin.Forms;

namespace Jalvelix
{
    /// <summary>
    /// Registers the services, makes sure the database exists, seeds a new one, then picks the
    /// first page, all before the constructor returns.
    /// </summary>
    public class App : Application
    {
        public App()
        {
            ServiceContainer.Register(() => new DatabaseContext());
            // The unit of work resolves its DatabaseContext only when the unit of work itself is
            // made.
            ServiceContainer.Register<IRepositoryUnitOfWork>(() => new EFRepositoryUnitOfWork(ServiceContainer.Resolve<DatabaseContext>()));
            ServiceContainer.Register<IPreferenceAgent>(() => new PreferenceAgent());
            ServiceContainer.Register<IThemeAgent>(() => new ThemeAgent());
            ServiceContainer.Register<IVehicleAgent>(() => new VehicleAgent());
            ServiceContainer.Register<IExpenseAgent>(() => new ExpenseAgent());
            ServiceContainer.Register<IDashboardAgent>(() => new DashboardAgent());
            ServiceContainer.Register<IShopAgent>(() => new ShopAgent());
            ServiceContainer.Register<IEmergencyContactAgent>(() => new EmergencyContactAgent());
            ServiceContainer.Register<IMileageAgent>(() => new MileageAgent());
            ServiceContainer.Register<IInsuranceCompanyAgent>(() => new InsuranceCompanyAgent());
            ServiceContainer.Register<IVehicleInsuranceAgent>(() => new VehicleInsuranceAgent());
            ServiceContainer.Register<IPurchaseAgent>(() => new PurchaseAgent());
            ServiceContainer.Register<IMaintenanceAgent>(() => new MaintenanceAgent());
            ServiceContainer.Register<ISupportingDocumentAgent>(() => new SupportingDocumentAgent());
            ServiceContainer.Register<IMediaAgent>(() => new MediaAgent());
            ServiceContainer.Register<IServiceAgent>(() => new ServiceAgent());
            ServiceContainer.Register<IAppMessageAgent>(() => new AppMessageAgent());

            bool isNewDatabase;
            // This context serves only the check and is disposed straight after. EnsureCreated
            // returns true only when it made the database; an existing one is left as it is,
            // schema included.
            using (var context = ServiceContainer.Resolve<DatabaseContext>())
            {
                isNewDatabase = context.Database.EnsureCreated();
            }

            // A new database gets the default preferences and themes, once
            if (isNewDatabase)
            {
                using (var unitOfWork = ServiceContainer.Resolve<IRepositoryUnitOfWork>())
                {
                    // Blocking makes the seed finish before the walkthrough preference is read
                    // below, which a new database needs.
                    new SeedDataService(unitOfWork).SeedData().GetAwaiter().GetResult();
                }
            }

            // The intro shows until it is finished
            var showWalkthru = ServiceContainer.Resolve<IPreferenceAgent>().GetPreferenceByTypeAsync((int)PreferenceType.ShowNewUserWalkthru).GetAwaiter().GetResult();

            // A missing preference, or any value but 1, opens the tabs; the NavigationPage puts
            // the tabbed page on the navigation stack that RootPage searches.
            MainPage = showWalkthru?.Value == 1 ? new AppWalkThru(true) : new NavigationPage(new JalvelixTabbedPage());
        }

        /// <summary>
        /// Whether a vehicle's menu is open.
        /// </summary>
        public static bool IsSheetOpen { get; set; }

        /// <summary>
        /// The garage, from which a vehicle's menu opens the vehicle's pages.
        /// </summary>
        public static Page GetVehiclePage() => RootPage().Children.OfType<GaragePage>().First();

        /// <summary>
        /// The root page's Service tab (the place of its deep link, 2), which shows a vehicle's scheduled services.
        /// </summary>
        public static Page GetVehicleDetailPage() => RootPage().Children.ElementAtOrDefault(2);

        /// <summary>
        /// The iCloud sync that runs, or ran last.
        /// </summary>
        public static Task ICloudSync { get; private set; } = Task.CompletedTask;

        /// <summary>
        /// Syncs the app's records with iCloud when iCloud sync is on: the app messages' check, then the upload of
        /// the records not sent yet, then the download of iCloud's records.
        /// </summary>
        public static Task SyncICloudAsync()
        {
            // ICloudSync holds the latest call's task. A failing step stops the steps after it,
            // and the task carries the exception.
            return ICloudSync = SyncAsync();
        }

        static async Task SyncAsync()
        {
            // The sync runs in the background: its caller goes on
            await Task.Yield();

            var cloudKitSync = await ServiceContainer.Resolve<IPreferenceAgent>().GetPreferenceByTypeAsync((int)PreferenceType.CloudKitSync);
            // With no preference saved, sync stays off.
            if (cloudKitSync?.Value != (int)CloudKitSyncValueType.Yes)
                return;

            // CloudKitSyncViewModel calls nothing on its agent (README: CloudKitAgent)
            var sync = new CloudKitSyncViewModel(null);
            // No handler is attached, so the reports go nowhere.
            var progress = new Progress<TaskReporter>();
            await sync.SyncCheck();
            await sync.UploadTask(progress);
            await sync.DownloadTask(progress);
        }

        /// <summary>
        /// First throws InvalidOperationException when no JalvelixTabbedPage is on the main page's
        /// navigation stack; GetVehiclePage and GetVehicleDetailPage share this.
        /// </summary>
        static JalvelixTabbedPage RootPage() => Current.MainPage.Navigation.NavigationStack.OfType<JalvelixTabbedPage>().First();
    }
}
