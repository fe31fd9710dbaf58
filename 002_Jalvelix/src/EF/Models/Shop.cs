using System;
using System.Collections.Generic;

namespace Jalvelix.EF.Models
{
	public class Shop
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public string Website { get; set; }
		public string Address { get; set; }
		public string City { get; set; }
		public string State { get; set; }
		public string ZipCode { get; set; }
		public string Country { get; set; }
		public string Phone { get; set; }
		public string Fax { get; set; }
		public bool IsPrimaryShop { get; set; }
		public string ImagesFolderName { get; set; }
		public string FirstImageFileName { get; set; }
		public List<Maintenance> Maintenances { get; set; }
		public string LastUpdatedDate { get; set; }
		public bool IsDeleted { get; set; }
	}
}
