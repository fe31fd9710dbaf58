using System;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    public class ShopsByDeletedFilterSpecification : Specification<Shop>
    {
        public ShopsByDeletedFilterSpecification(bool isDeleted) : base()
        {
            IsDeleted = isDeleted;
        }

        public bool IsDeleted { get; set; }

        /// <summary>
        /// The shops whose deleted flag is the one asked for.
        /// </summary>
        public override Expression<Func<Shop, bool>> Predicate()
        {
            return s => s.IsDeleted == IsDeleted;
        }
    }
}
