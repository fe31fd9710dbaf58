using Jalvelix.IContracts;
using Jalvelix.Services.Helpers;

namespace Jalvelix.Services
{
    //-------------------Core Services-----------------------------------

    public class DashboardService : IDashboardService
    {
        #region privates
        public IRepositoryUnitOfWork _UnitOfWork = null;
        #endregion

        public DashboardService( IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
        }
    }
}
