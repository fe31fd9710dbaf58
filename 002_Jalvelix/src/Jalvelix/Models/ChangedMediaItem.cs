/*
 * Pairs a media record's Id with the kind of change made to it.
 */
using System;
using Jalvelix;
using Jalvelix.Repositories;
using Jalvelix.Enums;

namespace Jalvelix.Models {
    public class ChangedMediaItem 
	{
		public Guid Id { get; set; }
        public MediaChangeType ChangeType { get; set; }
    }
}
