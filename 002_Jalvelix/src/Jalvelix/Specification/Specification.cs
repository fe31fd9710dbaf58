/*
 * Abstract base for the specifications here. Each subclass expresses its criteria as a predicate
 * expression over T.
 */
using System;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
     public abstract class Specification<T> : ISpecification<T> where T : class, new()
    {
        public abstract Expression<Func<T, bool>> Predicate();
    }
}
