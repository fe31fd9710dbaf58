/*
 * Holds one app theme: its Id, its name, whether it is current, and sync bookkeeping fields.
 */
using System;

namespace Jalvelix.Models
{
    public class AppThemeItem
    {
		public Guid Id { get; set; }
        public string Name { get; set; }
        public bool IsCurrent { get; set; }
        public string LastUpdatedDate { get; set; }
        public int CloudKitTransactionType { get; set; }
    }
}
