using Jalvelix.IContracts;
using Jalvelix.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;

namespace Jalvelix.Repositories
{
    public class EntityRepositoryBase<TEntity, EfContext>
                                    : IRepository<TEntity>
                                      where TEntity : class, new()
                                      where EfContext : DbContext, new()
    {
        protected EfContext _Context;

        public EntityRepositoryBase(object context)
        {
            _Context = (EfContext)context;
        }

        public virtual void Add(TEntity item)
        {
            _Context.Set<TEntity>().Add(item);
            _Context.SaveChanges();
        }

        public virtual void Update(TEntity item)
        {
            _Context.SaveChanges();
        }
    }
}
