using Jalvelix.Agents;
using Jalvelix.EF;
using Jalvelix.IContracts;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.UoW;
using Xamarin.Forms;

namespace Jalvelix
{
    public class App : Application
    {
        public App()
        {
            ServiceContainer.Register(() => new DatabaseContext());
            ServiceContainer.Register<IRepositoryUnitOfWork>(() => new EFRepositoryUnitOfWork(ServiceContainer.Resolve<DatabaseContext>()));
            ServiceContainer.Register<IVehicleAgent>(() => new VehicleAgent());
            ServiceContainer.Register<IExpenseAgent>(() => new ExpenseAgent());
            ServiceContainer.Register<IShopAgent>(() => new ShopAgent());
            ServiceContainer.Register<IMaintenanceAgent>(() => new MaintenanceAgent());
            ServiceContainer.Register<ISupportingDocumentAgent>(() => new SupportingDocumentAgent());

            using (var context = ServiceContainer.Resolve<DatabaseContext>())
            {
                context.Database.EnsureCreated();
            }

            MainPage = new NavigationPage(new JalvelixTabbedPage());
        }
    }
}
