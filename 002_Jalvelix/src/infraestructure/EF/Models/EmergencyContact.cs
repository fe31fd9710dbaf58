using System;

namespace Jalvelix.EF.Models
{
    public class EmergencyContact
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Phone { get; set; }
        public string Notes { get; set; }
        public string LastUpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
