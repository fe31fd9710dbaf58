using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The maintenances that are not deleted, unless the agent asks for the deleted ones.
    /// </summary>
    public class MaintenanceSpecification : Specification<Maintenance>
    {
        public MaintenanceSpecification() : base()
        {
        }

        public bool IsDeleted { get; set; }

        public override Expression<Func<Maintenance, bool>> Predicate()
        {
            return m => m.IsDeleted == IsDeleted;
        }
    }
}
