/*
 * Maps the app's records to one SQLite file in the app-data directory through Entity Framework
 * Core. Each DbSet exposes a table, and OnModelCreating sets how dates, amounts and odometer
 * values are converted on their way to and from their columns. OnConfiguring chooses the file when
 * a context is first used. Every save first runs MarkChangedRecordsUnsent, which sets
 * TransmitStatus back to 0 on edited records unless IsICloudSync was set to true before the save.
 */
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.EF
{
    using Microsoft.EntityFrameworkCore;
    using System;
    using System.IO;
    using Xamarin.Essentials;

    public class DatabaseContext : DbContext
    { 
        /// <summary>
        /// Each DbSet is a table the app queries and saves through; an entity type also enters the
        /// model by being named in OnModelCreating, as UsageStats is.
        /// </summary>
        public DbSet<AppMessage> AppMessages { get; set; }
        public DbSet<AppTheme> AppThemes { get; set; }
        public DbSet<Maintenance> Maintenances { get; set; }
        public DbSet<Expense> Expenses { get; set; }
        public DbSet<Preference> Preferences { get; set; }
        public DbSet<Shop> Shops { get; set; }
        public DbSet<Vehicle> Vehicles { get; set; }
        public DbSet<ScheduledService> ScheduledServices { get; set; }
        public DbSet<InsuranceCompany> InsuranceCompanies { get; set; }
        public DbSet<VehicleInsurance> VehicleInsurances { get; set; }
        public DbSet<JalvelixEvent> JalvelixEvents { get; set; }
        public DbSet<Purchase> Purchases { get; set; }
        public DbSet<Mileage> Mileages { get; set; }
        public DbSet<EmergencyContact> EmergencyContacts { get; set; }
        public DbSet<VehicleImage> VehicleImages { get; set; }
        public DbSet<Media> Medias { get; set; }
        public DbSet<SupportingDocument> SupportingDocuments { get; set; }
        /// <summary>
        /// Full path of the SQLite file, filled in by OnConfiguring; it stays null until the
        /// context is first used and may stay null if the fallback branch runs.
        /// </summary>
        public string DatabasePath { get; set; }

        /// <summary>
        /// No options are passed in, so the provider and the file come only from OnConfiguring.
        /// </summary>
        public DatabaseContext()
        {
        }

        #region The iCloud sync's sent flag

        /// <summary>
        /// Whether the context writes what the iCloud sync sent or fetched: it keeps the records' sent flag.
        /// </summary>
        public bool IsICloudSync { get; set; }

        /// <summary>
        /// EF Core's parameterless SaveChanges calls this overload with true, so every synchronous
        /// save resets the flags; the reset runs before base.SaveChanges so that the new values are
        /// written in the same save.
        /// </summary>
        public override int SaveChanges(bool acceptAllChangesOnSuccess)
        {
            MarkChangedRecordsUnsent();
            return base.SaveChanges(acceptAllChangesOnSuccess);
        }

        /// <summary>
        /// SaveChangesAsync(token) also lands here, and the flags are reset synchronously before
        /// the save task starts.
        /// </summary>
        public override System.Threading.Tasks.Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, System.Threading.CancellationToken cancellationToken = default)
        {
            MarkChangedRecordsUnsent();
            return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
        }

        /// <summary>
        /// A record changed here is to be sent to iCloud again: its sent flag (TransmitStatus) goes back to 0,
        /// unless the change is the sync's own.
        /// </summary>
        void MarkChangedRecordsUnsent()
        {
            // Records the sync has just sent or fetched must keep their TransmitStatus; resetting
            // it would queue them to be sent again.
            if (IsICloudSync)
                return;

            // Entries() runs change detection first, so edits made to tracked objects already show
            // as Modified here.
            foreach (var entry in ChangeTracker.Entries())
            {
                // Only Modified entries whose type has a TransmitStatus are touched: added and
                // deleted records keep their values, and types such as AppTheme are skipped, since
                // Property() with an unknown name would throw. Example: an Expense loaded with
                // TransmitStatus 1 and given a new Amount is saved with TransmitStatus 0.
                if (entry.State == EntityState.Modified && entry.Metadata.FindProperty("TransmitStatus") != null)
                    entry.Property("TransmitStatus").CurrentValue = 0;
            }
        }

        #endregion

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // This is read outside the try, so an exception from it skips the fallback below.
            var basePath = FileSystem.AppDataDirectory;

            try
            {
                // The file name comes from dbSchema.Sellario_DB; both branches below open this
                // full path.
                DatabasePath = Path.Combine(basePath, dbSchema.Sellario_DB);

                System.Diagnostics.Debug.WriteLine($"DatabasePath {DatabasePath}");

                // Both branches build the same connection string, and SQLite creates the file on
                // first open when it is missing.
                if (!File.Exists(DatabasePath))
                {
                    optionsBuilder.UseSqlite($"Data Source={DatabasePath}");
                }
                else
                {
                    optionsBuilder.UseSqlite($"Data Source={DatabasePath}");
                }
            }
            catch (System.Exception ex)
            {
                System.Diagnostics.Debug.WriteLine($"Exception {ex.Message}");
                // The fallback name has no directory part, so it resolves against the current
                // working directory instead of the app-data directory.
                optionsBuilder.UseSqlite("Data Source = SellarioDB.db3");
            }
        }

        /// <summary>
        /// Each HasConversion takes the model-to-column conversion first and the column-to-model
        /// one second; the helper methods it calls decide the stored formats.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {

            // The four dates are written through ToNullableString and read through ToDateTime; the
            // odometer values go the other way, written through ToNullableDouble and read back as
            // strings.
            modelBuilder.Entity<Maintenance>(entity =>
                        {

                            entity.Property(e => e.MaintenanceDate)
                                  .HasConversion(
                                                 v => v.ToNullableString(),
                                                 v => v.ToDateTime());

                            entity.Property(e => e.ExpiryDate)
                                  .HasConversion(
                                                 v => v.ToNullableString(),
                                                 v => v.ToDateTime());

                            entity.Property(e => e.UsableLife)
                                  .HasConversion(
                                                 v => v.ToNullableString(),
                                                 v => v.ToDateTime());

                            entity.Property(e => e.ReplacementReminderDate)
                                  .HasConversion(
                                                 v => v.ToNullableString(),
                                                 v => v.ToDateTime());

                            entity.Property(e => e.OdometerReading)
                                  .HasConversion(
                                                 v => v.ToNullableDouble(),
                                                 v => v.ToNullableString());

                            entity.Property(e => e.OdometerReadingToNotifyAt)
                                  .HasConversion(
                                                 v => v.ToNullableDouble(),
                                                 v => v.ToNullableString());

                            entity.Property(e => e.Amount)
                                  .HasConversion(
                                                 v => v.ToDouble(),
                                                 v => v.ToDecimal());
                        });

            modelBuilder.Entity<Expense>(entity =>
                         {
                             entity.Property(e => e.Amount)
                                  .HasConversion(
                                                 v => v.ToDouble(),
                                                 v => v.ToDecimal());
                         });

            modelBuilder.Entity<Vehicle>(entity =>
                          {
                              entity.Property(e => e.OdometerReading)
                                    .HasConversion(
                                                   v => v.ToNullableDouble(),
                                                   v => v.ToNullableString());
                              // The unit is written as ToNullableInt returns it and cast back to
                              // int on read.
                              entity.Property(e => e.OdometerReadingUnit)
                                    .HasConversion(
                                                   v => v.ToNullableInt(),
                                                   v => (int)v);

                              entity.Property(e => e.OdometerReadingToNotifyAt)
                                    .HasConversion(
                                                   v => v.ToNullableDouble(),
                                                   v => v.ToNullableString());

                              entity.Property(e => e.NumberPlateExpiryDate)
                                    .HasConversion(
                                                   v => v.ToNullableString(),
                                                   v => v.ToDateTime());
                          });

            modelBuilder.Entity<Preference>(entity =>
                        {
                            entity.Property(e => e.PreferenceName)
                                  .HasConversion(
                                                 v => v,
                                                 v => v);

                            entity.Property(e => e.LastUpdatedDate)
                                  .HasConversion(
                                                 v => v.ToNullableString(),
                                                 v => v.ToDateTime());

                            entity.Property(e => e.DateCreated)
                                  .HasConversion(
                                                 v => v.ToNullableString(),
                                                 v => v.ToDateTime());
                        });
            modelBuilder.Entity<Purchase>(entity =>
            {

                entity.Property(e => e.PurchaseDate)
                      .HasConversion(
                                     v => v.ToNullableString(),
                                     v => v.ToDateTime());
                // Unlike the other dates here, LastPurchasedDate is written with plain ToString,
                // and ExpiryDate below is read through ToNullableDateTime.
                entity.Property(e => e.LastPurchasedDate)
                      .HasConversion(
                                     v => v.ToString(),
                                     v => v.ToDateTime());
                entity.Property(e => e.ExpiryDate)
                      .HasConversion(
                                     v => v.ToNullableString(),
                                     v=>v.ToNullableDateTime());
                entity.Property(e => e.PurchaseType)
                      .HasConversion(
                                     v => (int)v,
                                     v => (int?)v);
                entity.Property(e => e.Amount)
                      .HasConversion(
                                     v => v.ToDouble(),
                                     v => v.ToDecimal());
            });
            // UsageStats has no DbSet above; naming it here puts it in the model, and the bare
            // Property calls keep the default column mapping.
            modelBuilder.Entity<UsageStats>(entity =>
            {

                entity.Property(e => e.AppLaunchedDate);
                entity.Property(e => e.ExpenseAddedDate);
                entity.Property(e => e.MaintenanceAddedDate);
                entity.Property(e => e.NumberOfLogins);
                entity.Property(e => e.PlatformVersion);
                entity.Property(e => e.PlatformName);
                entity.Property(e => e.Device);
                entity.Property(e => e.Model);
                entity.Property(e => e.Type);
                entity.Property(e => e.VehicleImageAddedDate);
                entity.Property(e => e.VehicleModelAddedDate);
                entity.Property(e => e.PurchaseAddedDate);

                entity.Property(e => e.GetReminded);
                entity.Property(e => e.OdometerOverload);
                entity.Property(e => e.OverallExpense);
                entity.Property(e => e.SpecificVehicle);
                entity.Property(e => e.WhenDidLastApplicationUpgradeHappen);
                entity.Property(e => e.WhichPreferencesAreActivated);

                // This is the only UsageStats column with a conversion: ToNullableInt on write and
                // an int? cast on read.
                entity.Property(e => e.NoOfVehicleAdded)
                        .HasConversion(
                                     v => v.ToNullableInt(),
                                     v => (int?)v);
            });
        }
    }
}
