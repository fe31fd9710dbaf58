using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using System.Runtime.CompilerServices;

namespace Jalvelix.Services
{
    public class AppMessageService: IAppMessageService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        private IAppMessageCloudKit _AppMessageCloudKit;

        public AppMessageService(IRepositoryUnitOfWork unitOfWork)
        {

        }


    }
}
