/*
 * Generic repository contract for an entity class with a parameterless constructor, giving
 * synchronous Add and Update plus direct access to its Entity Framework Core DbSet.
 */
using Microsoft.EntityFrameworkCore;

namespace Jalvelix.IContracts
{
    public interface IRepository<TEntity>
        where TEntity : class, new()
    {
        void Add(TEntity item);

        void Update(TEntity entity);

        DbSet<TEntity> GetSet();
    }
}
