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

        public async Task<int> SeedNonUserDataAsync()
        {
            try
            {
                /*In addition to API preference defaults */
                var baseSoftwareVersionPreference = new EF.Models.Preference()
                {
                    Id = new Guid("77124c, eb - 9064 - 4ec1 - 86ea - 311de5de0d15"), //Hardcheck required
                    SourceId = new Guid("their source ID c477e0ab-39a2-4b8b-aff9-2424847a2279"),
                    Created = DateTime.UtcNow,
                    Modified = DateTime.UtcNow,
                    IsDeleted = 0,
                    VersionNumber = 1.0,
                    RelatedId = new Guid("477e0ab-39a2-4b8b-aff9-2424847a2279"), //We'll be seeding this value using DataSeedCreatorApp,
                    Value = "1.1.0",
                    Description = "This is the version of the Software in use on the user's device"
                };

                await _UnitOfWork.PreferenceRepository.InsertAsync(baseSoftwareVersionPreference);

                return await _UnitOfWork.Commit();
            }
            catch
            {
                throw;
            }

        }
    }
}
