using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Jalvelix.EF.Models
{
    /// <summary>
    /// Guid is NotMapped and reads and writes Id, so the sync and the database always see one and
    /// the same key.
    /// </summary>
    public class EmergencyContact
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Notes { get; set; }
        public string LastUpdatedDate { get; set; }
        public bool IsDeleted { get; set; }

        /// <summary>
        /// 1 once the iCloud sync has sent the record, 0 until then.
        /// </summary>
        public int TransmitStatus { get; set; }

        /// <summary>
        /// The record's Id, as the iCloud sync names it.
        /// </summary>
        [NotMapped]
        public Guid Guid { get => Id; set => Id = value; }
    }
}
