using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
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
			var shop = await _context.Shops.FirstOrDefaultAsync(s => s.Id == id);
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
