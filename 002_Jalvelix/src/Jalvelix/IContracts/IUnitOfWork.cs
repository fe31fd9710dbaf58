/*
 * Declares a disposable unit of work over an Entity Framework Core DbContext type, covering
 * saving, batch add and remove, change detection and transactions. It extends IDisposable, so
 * holders should dispose it, for example with a using block.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Jalvelix.IContracts
{
    public interface IUnitOfWork<EfContext>:IDisposable
        where EfContext : DbContext
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<int> SaveChangesAsync();
        /// <summary>
        /// Only a change-tracking switch is passed in; change detection is a separate DetectChanges
        /// call.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ConfigureTrackingAndValidation(bool autoDetectChangesEnabled);
        [MethodImpl(MethodImplOptions.NoInlining)]
        void AddRange<T>(IEnumerable<T> group) where T : class;
        [MethodImpl(MethodImplOptions.NoInlining)]
        void DetectChanges();
        [MethodImpl(MethodImplOptions.NoInlining)]
        void RemoveRange<T>(IEnumerable<T> group) where T : class;
        [MethodImpl(MethodImplOptions.NoInlining)]
        IDbContextTransaction BeginTransaction();
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IDbContextTransaction> BeginTransactionAsync();
        /// <summary>
        /// Takes no transaction argument, so which transaction it commits rests on the
        /// implementation's own state, not on an IDbContextTransaction the Begin calls return.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void CommitTransaction();
    }
}
