/*
 * Inverts a specification or a raw predicate expression. Either constructor rejects null and
 * stores the criteria to negate.
 */
using System;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class NotSpecification<T> : Specification<T> where T : class, new()
    {
        private Expression<Func<T, bool>> originalCriteria;


        public NotSpecification(ISpecification<T> originalSpecification): base()
        {
            SpecificationValidator.Validate(originalSpecification);

            // The child's predicate is taken once, here. A child that builds its expression per
            // call, like the scheduled-service search reading today's date, stays fixed at
            // construction time.
            originalCriteria = originalSpecification.Predicate();
        }

        public NotSpecification(Expression<Func<T, bool>> originalSpecification)
        {
            SpecificationValidator.Validate(originalSpecification, nameof(originalSpecification));

            originalCriteria = originalSpecification;
        }

        public override Expression<Func<T, bool>> Predicate()
        {
            // Negates the stored body and reuses its original parameters, so the new lambda stays
            // bound to the same parameter.
            return Expression.Lambda<Func<T, bool>>(Expression.Not(originalCriteria.Body), originalCriteria.Parameters);
        }
    }
}
