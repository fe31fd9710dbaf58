/*
 * Unit of work over DatabaseContext that puts the entity repositories behind one object. Callers
 * reach each repository through a property, then finish their changes with Commit or undo them
 * with Rollback. Commit returns Task<int>, while some repository add methods, such as
 * IPurchaseRepository.AddPurchaseAsync and IShopRepository.AddShopAsync, return a plain Task with
 * no int of their own. GetCloudKit looks up a sync class by its type argument.
 */
using System.Threading.Tasks;
using Jalvelix.EF;

namespace Jalvelix.IContracts
{
    public interface IRepositoryUnitOfWork : IUnitOfWork<DatabaseContext>
    {
        IPreferenceRepository PreferenceRepository { get; }

        IVehicleRepository VehicleRepository { get; }

        IVehicleInsuranceRepository VehicleInsuranceRepository { get; }

        IMaintenanceRepository MaintenanceRepository { get; }

        IExpenseRepository ExpenseRepository { get; }

        IShopRepository ShopRepository { get; }

        IInsuranceCompanyRepository InsuranceCompanyRepository { get; }

        IDashboardRepository DashboardRepository { get; }

        IAppMessageRepository AppMessageRepository { get; }

        IThemeRepository ThemeRepository { get; }

        IThemeRepository Themes { get; }

        ISeedDataRepository SeedDataRepository { get; }

        IServiceRepository ServiceRepository { get; }

        IPurchaseRepository PurchaseRepository { get; }

        IMileageRepository MileageRepository { get; }

        IEmergencyContactRepository EmergencyContactRepository { get; }

        IEmergencyContactRepository _EmergencyContactRepository { get; }

        IMediaRepository MediaRepository { get; }

        ISupportingDocumentRepository SupportingDocumentRepository { get; }

        Task<int> Commit();

        Task Rollback();

        /// <summary>
        /// The iCloud class of the kind asked for while iCloud sync is on; else null.
        /// </summary>
        T GetCloudKit<T>() where T : class;
    }
}
