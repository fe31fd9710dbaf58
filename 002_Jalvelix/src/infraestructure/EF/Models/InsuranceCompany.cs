using System;

namespace Jalvelix.EF.Models
{
    public class InsuranceCompany
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string PolicyNumber { get; set; }
        public string Phone { get; set; }
        public string Website { get; set; } 
        public string Address { get; set; } 
        public string Notes { get; set; } 
        public string Email { get; set; }
        public string LastUpdatedDate { get; set; }
        public bool IsDeleted { get; set; }
    }
}
