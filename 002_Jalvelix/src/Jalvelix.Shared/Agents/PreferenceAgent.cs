using System.Collections.Generic;
using System.Threading.Tasks;
using Jalvelix.DomainObjects;
using Jalvelix.EF.Models;
using Jalvelix.IContracts;
using Jalvelix.UoW;

namespace Jalvelix.Agents
{
    public class PreferenceAgent : AgentBase, IPreferenceAgent
    {
        public PreferenceAgent() { }

        public async Task<int> Add(Preference preference)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var id = await uow._preferences.Add(preference);
                return id;
            }
        }

        public async Task<IEnumerable<Preference>> Get()
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._preferences.Get();
                return result;
            }
        }

        public async Task<Preference> Get(int type)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var result = await uow._preferences.GetPreference(type);
                return result;
            }
        }

        public async Task<int> Update(Preference preference)
        {
            using (var uow = new EFRepositoryUnitOfWork(db, user))
            {
                var id = await uow._preferences.Update(preference);
                return id;
            }
        }
    }
}
