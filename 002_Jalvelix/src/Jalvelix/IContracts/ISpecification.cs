/*
 * Query rule contract in which Predicate returns an expression tree rather than a compiled
 * delegate, so IQueryable providers can translate the filter.
 */
using System;
using System.Linq.Expressions;

namespace Jalvelix.IContracts
{
    public interface ISpecification<T> where T : class, new()
    {
        Expression<Func<T, bool>> Predicate();
    }
}
