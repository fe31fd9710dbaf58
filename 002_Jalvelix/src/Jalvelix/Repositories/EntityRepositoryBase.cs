/*
 * A generic repository over one entity set of an Entity Framework context, which the constructor
 * receives as a plain object and casts. Add, DeleteSoft and DeleteAsync save right away. Update
 * only saves, so it depends on changes already made to entities tracked by this same context. The
 * soft delete and the IsDeleted read name the Id and IsDeleted properties by string, so they work
 * only for entities that map those properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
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
            // When the object is not an EfContext this cast throws, so a wrong context type fails
            // at construction rather than on first use.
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

        public DbSet<TEntity> GetSet()
        {
            return _Context.Set<TEntity>();
        }

        /// <summary>
        /// The rows whose IsDeleted flag is the one asked for: false leaves the soft-deleted rows out.
        /// </summary>
        public virtual async Task<IEnumerable<TEntity>> Get(bool isDeleted)
        {
            // EF.Property reaches IsDeleted by name because TEntity itself declares no such
            // property; the filter still runs in the database query.
            return await GetSet().Where(e => Microsoft.EntityFrameworkCore.EF.Property<bool>(e, "IsDeleted") == isDeleted).ToListAsync();
        }

        public virtual async Task<TEntity> GetSingle(Expression<Func<TEntity, bool>> predicate)
        {
            return await GetSet().FirstOrDefaultAsync(predicate);
        }

        /// <summary>
        /// Marks the row as deleted; the reads of rows that are not deleted leave it out.
        /// </summary>
        public virtual async Task<int> DeleteSoft(Guid id)
        {
            var entity = await GetSet().FirstOrDefaultAsync(e => Microsoft.EntityFrameworkCore.EF.Property<Guid>(e, "Id") == id);
            // An unknown Id returns 0 without saving; otherwise the flag is set and the count of
            // rows written by the save is returned.
            if (entity == null)
                return 0;

            _Context.Entry(entity).Property("IsDeleted").CurrentValue = true;
            return await _Context.SaveChangesAsync();
        }

        public virtual async Task<int> DeleteAsync(TEntity entity)
        {
            GetSet().Remove(entity);
            return await _Context.SaveChangesAsync();
        }
    }
}
