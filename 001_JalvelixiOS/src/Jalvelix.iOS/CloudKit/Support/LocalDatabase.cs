using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF;
using Microsoft.EntityFrameworkCore;

namespace Jalvelix.iOS.CloudKit
{
    /// <summary>
    /// The local database (DatabaseContext) as the CloudKit classes read and write it: the records not sent to
    /// iCloud yet (TransmitStatus 0), and iCloud's records written in as sent (TransmitStatus 1).
    /// </summary>
    public class LocalDatabase
    {
        const string TransmitStatus = nameof(TransmitStatus);

        static Guid IdOf<T>(T entity) where T : class => (Guid)typeof(T).GetProperty("Id").GetValue(entity);

        public async Task<int> CountUntransmitted<T>() where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            return await db.Set<T>().CountAsync(e => Microsoft.EntityFrameworkCore.EF.Property<int>(e, TransmitStatus) == 0);
        }

        public async Task<List<T>> GetUntransmitted<T>() where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            return await db.Set<T>().AsNoTracking().Where(e => Microsoft.EntityFrameworkCore.EF.Property<int>(e, TransmitStatus) == 0).ToListAsync();
        }

        public async Task<List<T>> GetAll<T>() where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            return await db.Set<T>().AsNoTracking().ToListAsync();
        }

        /// <summary>
        /// Marks the records sent.
        /// </summary>
        public async Task MarkTransmitted<T>(IEnumerable<T> entities) where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            foreach (var entity in entities)
            {
                var local = await db.Set<T>().FindAsync(IdOf(entity));
                if (local != null)
                    Sent(db.Entry(local));
            }
            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Adds iCloud's records that the local database lacks, as sent unless said otherwise.
        /// </summary>
        public async Task Insert<T>(IEnumerable<T> entities, bool sent = true) where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            foreach (var entity in entities)
            {
                if (await db.Set<T>().FindAsync(IdOf(entity)) != null)
                    continue;
                db.Entry(entity).Property(TransmitStatus).CurrentValue = sent ? 1 : 0;
                db.Set<T>().Add(entity);
            }
            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Writes into the local records the values that iCloud's records hold in place of those this device sent
        /// (what asSent gives for a local record): the changes that another device made. A record changed here and
        /// not sent yet keeps its values.
        /// </summary>
        public async Task Apply<T>(IEnumerable<T> fromCloud, Func<T, T> asSent) where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            foreach (var cloud in fromCloud)
            {
                var local = await db.Set<T>().FindAsync(IdOf(cloud));
                if (local == null)
                    continue;
                var entry = db.Entry(local);
                if ((int)entry.Property(TransmitStatus).CurrentValue == 0)
                    continue;

                var sent = asSent(local);
                bool changed = false;
                foreach (var property in entry.Properties.Where(p => !p.Metadata.IsPrimaryKey() && p.Metadata.Name != TransmitStatus))
                {
                    var info = typeof(T).GetProperty(property.Metadata.Name);
                    if (info == null)
                        continue;
                    var value = info.GetValue(cloud);
                    if (Equals(info.GetValue(sent), value))
                        continue;
                    property.CurrentValue = value;
                    changed = true;
                }
                if (changed)
                    Sent(entry);
            }
            await db.SaveChangesAsync();
        }

        /// <summary>
        /// Adds the record, or writes its values over the local one's, as sent.
        /// </summary>
        public void InsertOrReplace<T>(T entity) where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            var local = db.Set<T>().Find(IdOf(entity));
            if (local == null)
                db.Set<T>().Add(entity);
            else
                db.Entry(local).CurrentValues.SetValues(entity);
            Sent(db.Entry(local ?? entity));
            db.SaveChanges();
        }

        public void Delete<T>(Guid id) where T : class
        {
            using var db = new DatabaseContext { IsICloudSync = true };
            var local = db.Set<T>().Find(id);
            if (local == null)
                return;
            db.Set<T>().Remove(local);
            db.SaveChanges();
        }

        static void Sent(Microsoft.EntityFrameworkCore.ChangeTracking.EntityEntry entry)
        {
            entry.Property(TransmitStatus).CurrentValue = 1;
            if (entry.State != EntityState.Added)
                entry.Property(TransmitStatus).IsModified = true;
        }
    }
}
