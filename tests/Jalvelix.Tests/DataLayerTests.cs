/*
 * Checks the data layer below the pages: specifications turned into LINQ predicates and run
 * against DatabaseContext, the unit of work's transactions, and the base repository's handling of
 * soft-deleted rows. Each test starts the app with AppStart.Launch, writes rows through
 * IRepositoryUnitOfWork or EntityRepositoryBase, and reads them back through a new
 * DatabaseContext, so each assert checks rows as they were saved.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Repositories;
using Jalvelix.Services;
using Jalvelix.Specification;
using Jalvelix.Specification.Business;
using Jalvelix.UoW;
using Xunit;

namespace Jalvelix.Tests
{
    public class DataLayerTests
    {
        /// <summary>
        /// Name is built from the make, so Honda gives Honda car; the other text fields get fixed
        /// values and Year is left at its default.
        /// </summary>
        static Vehicle NewVehicle(string make, bool isDeleted = false)
            => new Vehicle { Id = Guid.NewGuid(), Name = make + " car", Make = make, Model = "M", LicensePlate = "P", IsDeleted = isDeleted };

        [Fact]
        public async Task Specifications_CombinedWithAndOrNot_SelectTheRightRows()
        {
            AppStart.Launch();
            // The deleted Honda keeps the default Year, so it fails the recent check as well as
            // being deleted.
            Vehicle honda = NewVehicle("Honda"), toyota = NewVehicle("Toyota"), deletedHonda = NewVehicle("Honda", true);
            honda.Year = 2010;
            toyota.Year = 1995;
            using (var uow = ServiceContainer.Resolve<IRepositoryUnitOfWork>())
            {
                uow.AddRange(new[] { honda, toyota, deletedHonda });
                await uow.SaveChangesAsync();
            }

            using var context = new DatabaseContext();
            // Predicate() gives an expression that Where runs in the query; ids come back in
            // database order, so results with several rows are sorted before comparing.
            Guid[] Select(ISpecification<Vehicle> spec) => context.Vehicles.Where(spec.Predicate()).Select(v => v.Id).ToArray();

            var recent = new DirectSpecification<Vehicle>(v => v.Year >= 2000);
            Assert.Equal(new[] { honda.Id }, Select(new AndSpecification<Vehicle>(new VehicleSearchSpecification("Honda"), recent)));
            Assert.Empty(Select(new AndSpecification<Vehicle>(new VehicleSearchSpecification("Toyota"), recent)));
            // Or of the two searches returns both live vehicles but not the deleted Honda, so a
            // plain search leaves deleted rows out.
            Assert.Equal(new[] { honda.Id, toyota.Id }.OrderBy(i => i),
                         Select(new OrSpecification<Vehicle>(new VehicleSearchSpecification("Honda"), new VehicleSearchSpecification("Toyota"))).OrderBy(i => i));
            // Not negates the whole search, deleted filter included, so the deleted Honda comes
            // back with the Toyota.
            Assert.Equal(new[] { toyota.Id, deletedHonda.Id }.OrderBy(i => i),
                         Select(new NotSpecification<Vehicle>(new VehicleSearchSpecification("Honda"))).OrderBy(i => i));
            // isDeleted true turns the search to deleted rows only.
            Assert.Equal(new[] { deletedHonda.Id }, Select(new VehicleSearchSpecification("Honda", isDeleted: true)));
            // TrueSpecification matches every row, deleted ones too.
            Assert.Equal(3, Select(new TrueSpecification<Vehicle>()).Length);
            Assert.Throws<ArgumentNullException>(() => new AndSpecification<Vehicle>(recent, null));
        }

        [Fact]
        public async Task ScheduledServiceSearch_FiltersPastDueUpcomingAndCompleted()
        {
            AppStart.Launch();
            var vehicle = NewVehicle("Honda");
            var shop = new Shop { Id = Guid.NewGuid(), Name = "Shop" };
            // Due dates are relative to today: minus 3 days is past due and plus 3 is upcoming,
            // unless the service is completed.
            ScheduledService Service(int days, bool completed) => new ScheduledService
            {
                Id = Guid.NewGuid(), Title = "S", VehicleId = vehicle.Id, ShopId = shop.Id,
                ServiceDueDate = DateTime.Today.AddDays(days), IsCompleted = completed
            };
            ScheduledService pastDue = Service(-3, false), upcoming = Service(3, false), completed = Service(-3, true);
            // The vehicle and shop the services point at are added in the same save.
            using (var uow = ServiceContainer.Resolve<IRepositoryUnitOfWork>())
            {
                uow.AddRange(new[] { vehicle });
                uow.AddRange(new[] { shop });
                uow.AddRange(new[] { pastDue, upcoming, completed });
                await uow.SaveChangesAsync();
            }

            using var context = new DatabaseContext();
            Guid[] Select(ServiceFilterType filter, Guid? vehicleId) => context.ScheduledServices
                .Where(new ScheduledServiceSearchSpecification(vehicleId, (int)filter).Predicate()).Select(s => s.Id).OrderBy(i => i).ToArray();

            // A null vehicle id drops the vehicle filter and an unknown id matches nothing even
            // with All; Completed covers only the finished service, and PastDueAndUpcoming only
            // the unfinished ones.
            Assert.Equal(new[] { pastDue.Id }, Select(ServiceFilterType.PastDue, vehicle.Id));
            Assert.Equal(new[] { upcoming.Id }, Select(ServiceFilterType.Upcoming, null));
            Assert.Equal(new[] { completed.Id }, Select(ServiceFilterType.Completed, null));
            Assert.Equal(new[] { pastDue.Id, upcoming.Id }.OrderBy(i => i), Select(ServiceFilterType.PastDueAndUpcoming, null));
            Assert.Equal(3, Select(ServiceFilterType.All, vehicle.Id).Length);
            Assert.Empty(Select(ServiceFilterType.All, Guid.NewGuid()));
        }

        [Fact]
        public async Task UnitOfWork_SavesWhatItCommits_AndRollsBackTheRest()
        {
            AppStart.Launch();
            var kept = NewVehicle("Kept");
            var rolledBack = NewVehicle("RolledBack");

            using (var uow = ServiceContainer.Resolve<IRepositoryUnitOfWork>())
            {
                // Changes saved inside a transaction are undone by Rollback, so the rolled-back
                // vehicle never shows up below.
                var transaction = uow.BeginTransaction();
                uow.AddRange(new[] { rolledBack });
                await uow.SaveChangesAsync();
                transaction.Rollback();
            }
            using (var uow = ServiceContainer.Resolve<IRepositoryUnitOfWork>())
            {
                // CommitTransaction is reached with no SaveChangesAsync, yet the kept vehicle is
                // still found, so committing saves pending changes.
                await uow.BeginTransactionAsync();
                uow.AddRange(new[] { kept });
                uow.CommitTransaction();
            }

            using var context = new DatabaseContext();
            Assert.Equal(new[] { kept.Id }, context.Vehicles.Select(v => v.Id).ToArray());
        }

        [Fact]
        public async Task BaseRepository_ReadsLeaveSoftDeletedRowsOut()
        {
            AppStart.Launch();
            Vehicle active = NewVehicle("Active"), deleted = NewVehicle("Deleted");
            using (var context = new DatabaseContext())
            {
                // Both rows are added through one repository and context; DeleteSoft returns 1 for
                // an existing id and 0 for an id that is not there.
                var repository = new EntityRepositoryBase<Vehicle, DatabaseContext>(context);
                repository.Add(active);
                repository.Add(deleted);
                Assert.Equal(1, await repository.DeleteSoft(deleted.Id));
                Assert.Equal(0, await repository.DeleteSoft(Guid.NewGuid()));
            }

            using (var context = new DatabaseContext())
            {
                var repository = new EntityRepositoryBase<Vehicle, DatabaseContext>(context);
                // A new context reads what was saved: Get(false) gives live rows, Get(true) only
                // soft-deleted ones, and GetSingle finds the deleted row too.
                Assert.Equal(new[] { active.Id }, (await repository.Get(false)).Select(v => v.Id));
                Assert.Equal(new[] { deleted.Id }, (await repository.Get(true)).Select(v => v.Id));
                Assert.Equal(deleted.Id, (await repository.GetSingle(v => v.Make == "Deleted")).Id);
                // DeleteAsync returns 1 for the one row removed, after which no live rows remain.
                Assert.Equal(1, await repository.DeleteAsync(await repository.GetSingle(v => v.Id == active.Id)));
                Assert.Empty(await repository.Get(false));
            }
        }
    }
}
