/*
 * Wraps a ready-made predicate expression as a specification. The constructor rejects a null
 * expression through SpecificationValidator, and Predicate returns that same stored expression on
 * every call.
 */
using System;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class DirectSpecification<T> : Specification<T> where T : class, new()
    {
        private readonly Expression<Func<T, bool>> predicate;

        public DirectSpecification(Expression<Func<T, bool>> Predicate)
        {
            SpecificationValidator.Validate(Predicate, nameof(Predicate));

            predicate = Predicate;
        }

        public override Expression<Func<T, bool>> Predicate()
        {
            return predicate;
        }
    }
}
