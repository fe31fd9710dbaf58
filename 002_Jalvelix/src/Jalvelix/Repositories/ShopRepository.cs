using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;

namespace Jalvelix.Repositories
{
	public class ShopRepository : EntityRepositoryBase<Shop, DatabaseContext>, IShopRepository
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public ShopRepository(DatabaseContext context) : base(context)
		{
		}

		/// <summary>
		/// The context, and its save, under the names that this repository's first members use.
		/// </summary>
		DatabaseContext _context => _Context;

		Task<int> SaveChangesAsync() => _Context.SaveChangesAsync();

		#region Shops

		public async Task<Shop> GetShopByIdAsync(Guid id)
		{
			return await _Context.Shops.FirstOrDefaultAsync(s => s.Id == id);
		}

		public async Task<IEnumerable<Shop>> GetShopsAsync(bool isDeleted = false)
		{
			// IsDeleted must equal the flag, so true returns only deleted shops.
			return await _Context.Shops.Where(s => s.IsDeleted == isDeleted).OrderBy(s => s.Name).ToListAsync();
		}

		public async Task<IEnumerable<Shop>> GetWithSpecificationAsync(ISpecification<Shop> specification)
		{
			return await _Context.Shops.Where(specification.Predicate()).OrderBy(s => s.Name).ToListAsync();
		}

		public async Task AddShopAsync(Shop shop)
		{
			if (shop.Id == Guid.Empty)
				shop.Id = Guid.NewGuid();

			shop.LastUpdatedDate = DateTime.UtcNow.ToString("o");
			await _Context.Shops.AddAsync(shop);
		}

		public Task UpdateShop(Shop shop)
		{
			shop.LastUpdatedDate = DateTime.UtcNow.ToString("o");
			// Same rule as UpdateScheduledService: a tracked instance with this Id gets the values
			// copied onto it rather than a second attach, which would throw.
			var tracked = _Context.Shops.Local.FirstOrDefault(s => s.Id == shop.Id);

			if (tracked == null)
				_Context.Shops.Update(shop);
			else if (!ReferenceEquals(tracked, shop))
				_Context.Entry(tracked).CurrentValues.SetValues(shop);

			// The work is synchronous; the Task only meets the interface.
			return Task.CompletedTask;
		}

		/// <summary>
		/// Marks the shop deleted; the unit of work saves it.
		/// </summary>
		public async Task<int> DeleteShopAsync(Shop shop)
		{
			// Soft delete: the flag is set and the unit of work saves it; 0 means the id was not
			// found.
			var stored = await GetShopByIdAsync(shop.Id);
			if (stored == null)
				return 0;

			stored.IsDeleted = true;
			return 1;
		}

		public async Task<int> DeleteAllShopsAsync()
		{
			var shops = await _Context.Shops.Where(s => !s.IsDeleted).ToListAsync();
			foreach (var shop in shops)
				shop.IsDeleted = true;

			return shops.Count;
		}

		/// <summary>
		/// Adds the shops that are new and updates the others, by Id (as iCloud hands them over).
		/// </summary>
		public async Task<List<ShopItem>> AddOrUpdateShopAsync(List<Shop> shops)
		{
			foreach (var shop in shops)
			{
				// AnyAsync checks saved rows only, so Ids in the list must be distinct or the
				// second add of a new Id fails.
				if (await _Context.Shops.AnyAsync(s => s.Id == shop.Id))
					await UpdateShop(shop);
				else
					await AddShopAsync(shop);
			}

			// One save for the whole batch.
			await SaveChangesAsync();

			return shops.Select(s => new ShopItem { Shop = s }).ToList();
		}

		public async Task<int> PurgeShopAsync(Guid id)
		{
			// Hard delete through Delete, which saves at once; 1 when a shop was removed.
			return await Delete(id) == null ? 0 : 1;
		}

		/// <summary>
		/// How many records of each kind name the shop.
		/// </summary>
		public async Task<IEnumerable<RelatedRecord>> GetShopRelatedRecordsAsync(Guid id)
		{
			// The counts are awaited one at a time because a DbContext runs one operation at a
			// time. Documents are counted through their maintenance's ShopId, so documents without
			// a maintenance are not counted.
			return new List<RelatedRecord>
			{
				new RelatedRecord { Name = nameof(DatabaseContext.Maintenances), Count = await _Context.Maintenances.CountAsync(m => m.ShopId == id && !m.IsDeleted) },
				new RelatedRecord { Name = nameof(DatabaseContext.ScheduledServices), Count = await _Context.ScheduledServices.CountAsync(s => s.ShopId == id && !s.IsDeleted) },
				new RelatedRecord { Name = nameof(DatabaseContext.SupportingDocuments), Count = await _Context.SupportingDocuments.CountAsync(d => d.Maintenance.ShopId == id) },
			};
		}

		/// <summary>
		/// How many shops, not deleted, have the name.
		/// </summary>
		public async Task<int> GetShopsCountsByNameAsync(string name)
		{
			return await _Context.Shops.CountAsync(s => s.Name == name && !s.IsDeleted);
		}

		/// <summary>
		/// The supporting documents of the shop's maintenances.
		/// </summary>
		public async Task<IEnumerable<SupportingDocument>> GetAllSupportingDocumentsWithMatchingShopIdAsync(Guid id)
		{
			return await _Context.SupportingDocuments.Where(d => d.Maintenance.ShopId == id).ToListAsync();
		}

		#endregion

		public async Task<List<ShopItem>> GetShopsWithFirstImages(List<Shop> shops)
		{
			var shopItems = new List<ShopItem>();

			foreach (var shop in shops)
			{
				using (var imageService = new ImageService(shop.ImagesFolderName, shop.FirstImageFileName))
				{
					shopItems.Add(new ShopItem
					{
						Shop = shop,
						Image = imageService.GetImage()
					});
				}
			}

			return shopItems;
		}

		/// <summary>
		/// Delete a shop by finding its guid id.
		/// </summary>
		/// <param name="id">Guid - the id of the object we wish to delete.</param>
		public virtual async Task<Shop> Delete(Guid id)
		{
			// Saves straight away, unlike DeleteShopAsync; returns null when no shop has the id.
			var shop = await _context.Shops.FirstOrDefaultAsync(s => s.Id == id);
			if (shop == null)
				return null;

			_context.Shops.Remove(shop);
			await _context.SaveChangesAsync();

			return shop;
		}

		public async Task<int> Add(Shop shop)
		{
			await _context.Set<Shop>().AddAsync(shop);
			var numOfEntries = await SaveChangesAsync();

			return numOfEntries;
		}
	}
}
