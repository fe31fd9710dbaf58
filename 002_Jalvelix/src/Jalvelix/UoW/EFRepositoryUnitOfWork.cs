/*
 * Holds one DatabaseContext and hands out repositories built on it. They are resolved lazily and
 * cached by interface, so all of them share one change tracker. SaveAsync and Commit both end in
 * SaveChangesAsync. A transaction begun here stays in _Transaction until CommitTransaction or
 * Rollback clears it, or Dispose disposes it. Dispose disposes the context, whichever constructor
 * supplied it, so the unit and its repositories cannot be used afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Services;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Storage;

namespace Jalvelix.UoW
{
    /// <summary>
    /// One DatabaseContext and the repositories that work on it: what they change is saved,
    /// or rolled back, together.
    /// </summary>
    public class EFRepositoryUnitOfWork : IRepositoryUnitOfWork
    {
        readonly DatabaseContext _Context;
        /// <summary>
        /// One repository instance per interface type for the life of this unit.
        /// </summary>
        readonly Dictionary<Type, object> _Repositories = new Dictionary<Type, object>();
        /// <summary>
        /// Null whenever no transaction is open.
        /// </summary>
        IDbContextTransaction _Transaction;

        public EFRepositoryUnitOfWork()
            : this(new DatabaseContext())
        {
        }

        public EFRepositoryUnitOfWork(DatabaseContext context)
        {
            _Context = context;
        }

        #region Repositories

        public IPreferenceRepository PreferenceRepository => Repository<IPreferenceRepository>();

        public IVehicleRepository VehicleRepository => Repository<IVehicleRepository>();

        public IVehicleInsuranceRepository VehicleInsuranceRepository => Repository<IVehicleInsuranceRepository>();

        public IMaintenanceRepository MaintenanceRepository => Repository<IMaintenanceRepository>();

        public IExpenseRepository ExpenseRepository => Repository<IExpenseRepository>();

        public IShopRepository ShopRepository => Repository<IShopRepository>();

        public IInsuranceCompanyRepository InsuranceCompanyRepository => Repository<IInsuranceCompanyRepository>();

        public IDashboardRepository DashboardRepository => Repository<IDashboardRepository>();

        public IAppMessageRepository AppMessageRepository => Repository<IAppMessageRepository>();

        public IThemeRepository ThemeRepository => Repository<IThemeRepository>();

        /// <summary>
        /// Returns the same cached instance as ThemeRepository, as _EmergencyContactRepository does
        /// for EmergencyContactRepository.
        /// </summary>
        public IThemeRepository Themes => ThemeRepository;

        public ISeedDataRepository SeedDataRepository => Repository<ISeedDataRepository>();

        public IServiceRepository ServiceRepository => Repository<IServiceRepository>();

        public IPurchaseRepository PurchaseRepository => Repository<IPurchaseRepository>();

        public IMileageRepository MileageRepository => Repository<IMileageRepository>();

        public IEmergencyContactRepository EmergencyContactRepository => Repository<IEmergencyContactRepository>();

        public IEmergencyContactRepository _EmergencyContactRepository => EmergencyContactRepository;

        public IMediaRepository MediaRepository => Repository<IMediaRepository>();

        public ISupportingDocumentRepository SupportingDocumentRepository => Repository<ISupportingDocumentRepository>();

        /// <summary>
        /// The repository class that implements the interface, created once on this unit's context.
        /// </summary>
        T Repository<T>() where T : class
        {
            if (!_Repositories.TryGetValue(typeof(T), out var repository))
            {
                // Takes the first concrete class in this assembly that implements T. When two
                // classes qualify, the order of GetTypes decides which one is used.
                var type = typeof(EFRepositoryUnitOfWork).Assembly.GetTypes()
                    .FirstOrDefault(t => t.IsClass && !t.IsAbstract && typeof(T).IsAssignableFrom(t))
                    ?? throw new NotSupportedException($"No repository implements {typeof(T).Name}.");
                // The class needs a constructor taking a DatabaseContext; otherwise Activator
                // throws MissingMethodException here.
                _Repositories[typeof(T)] = repository = Activator.CreateInstance(type, _Context);
            }
            return (T)repository;
        }

        #endregion

        #region iCloud

        /// <summary>
        /// The iCloud class of the kind asked for, as the iOS start registers it, while iCloud sync is on; else null.
        /// </summary>
        public T GetCloudKit<T>() where T : class
        {
            // Blocks the calling thread until the preference is read. With no preference row,
            // cloudKitSync is null, the comparison is false, and the method returns null.
            var cloudKitSync = PreferenceRepository.GetPreferenceByTypeAsync((int)PreferenceType.CloudKitSync).GetAwaiter().GetResult();
            return cloudKitSync?.Value == (int)CloudKitSyncValueType.Yes ? ServiceContainer.Resolve<T>() : null;
        }

        #endregion

        #region IUnitOfWork

        public Task<int> SaveChangesAsync()
        {
            return _Context.SaveChangesAsync();
        }

        /// <summary>
        /// Saves what the unit's repositories changed, as the agents call it.
        /// </summary>
        public Task<int> SaveAsync()
        {
            return SaveChangesAsync();
        }

        /// <summary>
        /// Saves what the repositories changed.
        /// </summary>
        public Task<int> Commit()
        {
            return SaveChangesAsync();
        }

        /// <summary>
        /// Leaves out what the repositories changed and has not been saved, and the open transaction.
        /// </summary>
        public async Task Rollback()
        {
            if (_Transaction != null)
                await _Transaction.RollbackAsync();
            _Transaction = null;
            // Detaches every tracked entity. Without this, unsaved additions and edits would still
            // be written by the next SaveChangesAsync.
            _Context.ChangeTracker.Clear();
        }

        public void ConfigureTrackingAndValidation(bool autoDetectChangesEnabled)
        {
            // With false, EF Core's SaveChanges no longer detects property edits on its own, so
            // DetectChanges must be called before saving them.
            _Context.ChangeTracker.AutoDetectChangesEnabled = autoDetectChangesEnabled;
        }

        public void AddRange<T>(IEnumerable<T> group) where T : class
        {
            _Context.Set<T>().AddRange(group);
        }

        public void DetectChanges()
        {
            _Context.ChangeTracker.DetectChanges();
        }

        public void RemoveRange<T>(IEnumerable<T> group) where T : class
        {
            _Context.Set<T>().RemoveRange(group);
        }

        public IDbContextTransaction BeginTransaction()
        {
            // Kept so that CommitTransaction, Rollback or Dispose can end it. EF Core throws
            // InvalidOperationException when a second transaction is begun while one is open.
            return _Transaction = _Context.Database.BeginTransaction();
        }

        public async Task<IDbContextTransaction> BeginTransactionAsync()
        {
            return _Transaction = await _Context.Database.BeginTransactionAsync();
        }

        public void CommitTransaction()
        {
            // Saves first so that pending changes belong to the transaction being committed. If
            // this throws, _Transaction stays set and Rollback can still undo it.
            _Context.SaveChanges();
            _Transaction?.Commit();
            _Transaction = null;
        }

        public void Dispose()
        {
            // Ends the transaction before the context that owns its connection.
            _Transaction?.Dispose();
            _Context.Dispose();
        }

        #endregion
    }
}
