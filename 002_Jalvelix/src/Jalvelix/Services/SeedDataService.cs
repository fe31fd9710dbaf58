using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.IContracts;

namespace Jalvelix.Services
{
    /*
        In order for this SeedService to work
        first run DataSeedCreatorApp to insert RelatedRecords and use the created default Ids for the inserts in SeedDataService here
        Ensure the correct RelatedRecord Ids are being used in the Constants.cs/SyncedEntities IList to ensure safe CRUD functions throughout the app
    */
    public class SeedDataService : ISeedDataService
    {
        public IRepositoryUnitOfWork _UnitOfWork;
        public SeedDataService(IRepositoryUnitOfWork unitOfWork)
        {
            _UnitOfWork = unitOfWork;
           
        }

        /// <summary>
        /// Themes are initialized before the seed data, and both are saved by the single Commit at
        /// the end. Any exception propagates unchanged, with no rollback attempt.
        /// </summary>
        public async Task<int> SeedData()
        {
            try
            {
                /*In addition to API preference defaults */
                await _UnitOfWork.ThemeRepository.InitializeThemes();

                await _UnitOfWork.SeedDataRepository.InitializeData();

                return await _UnitOfWork.Commit();
            }
            catch
            {
                throw;
            }

        }
    }
}
