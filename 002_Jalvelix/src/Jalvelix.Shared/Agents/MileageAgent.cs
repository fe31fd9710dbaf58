using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.DomainObjects;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class MileageAgent : AgentBase, IMileageAgent
    {
        public MileageAgent() { }

        public async Task<int> AddExpense(Mileage expense)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                expense.CreatorUserLocalId = user.Id;
                expense.CreatorUserRemoteId = user.RemoteId;
                var id = await uow._mileages.Add(expense);
                return id;
            }
        }

        public async Task<int> AddMileage(Mileage mileage)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                mileage.OdometerIdentificator = mileage.OdometerIdentificator.GetValueOrDefault();
                mileage.CreatorUserLocalId = user.Id;
                mileage.CreatorUserRemoteId = user.RemoteId;

                var id = await uow._mileages.Add(mileage);
                return id;
            }
        }

        public async Task<IEnumerable<Mileage>> Get(ISpecification<Mileage> specification)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._mileages.Get(specification);
                return result;
            }
        }

        public async Task<IEnumerable<Mileage>> GetAllMileage(bool isDeleted)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._mileages.Get<Mileage>(i => i.JourneyId == null, isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<Mileage>> GetAllMileages(Guid vehicleId, bool isDeleted)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._mileages.Get<Mileage>(i => i.JourneyId == null && i.VehicleId == vehicleId, isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<Mileage>> GetAllMileages(Guid vehicleId, DateTime filterDate, bool isDeleted)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._mileages.Get<Mileage>(i => i.JourneyId == null && i.VehicleId == vehicleId && i.CreationDate.Date <= filterDate, isDeleted);
                return result;
            }
        }

        public async Task<IEnumerable<Mileage>> GetAllMileages(Guid vehicleId, int year, bool isDeleted)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._mileages.Get<Mileage>(i => i.JourneyId == null && i.VehicleId == vehicleId && i.CreationDate.Year == year, isDeleted);
                return result;
            }
        }

        public async Task<int> Update(Mileage expense)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var id = await uow._mileages.Update(expense);
                return id;
            }
        }

        public async Task<int> SoftDelete(Guid id)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var oldExpense = await uow._mileages.GetOne<Mileage>(i => i.Id == id);
                var number = await uow._mileages.SoftDelete(oldExpense);
                return number;
            }
        }
    }
}
