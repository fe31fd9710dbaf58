using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The scheduled services that are not deleted, unless the agent asks for the deleted ones.
    /// </summary>
    public class ServiceSpec : Specification<ScheduledService>
    {
        public bool IsDeleted { get; set; }

        public override Expression<Func<ScheduledService, bool>> Predicate()
        {
            return s => s.IsDeleted == IsDeleted;
        }
    }
}
