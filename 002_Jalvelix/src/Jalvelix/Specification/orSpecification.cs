/*
 * Combines two non-null child specifications so that an item passes when at least one child
 * accepts it.
 */
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class OrSpecification<T> : ComplexSpecification<T> where T : class, new()
    {
        private ISpecification<T> rightSpecification;
        private ISpecification<T> leftSpecification;

        public OrSpecification(ISpecification<T> leftChild, ISpecification<T> rightChild)
        {
            SpecificationValidator.Validate(leftChild, rightChild);

            leftSpecification = leftChild;
            rightSpecification = rightChild;
        }

        public override ISpecification<T> RightSpecification => rightSpecification;

        public override ISpecification<T> LeftSpecification => leftSpecification;

        public override System.Linq.Expressions.Expression<System.Func<T, bool>> Predicate()
        {
            // Both predicates are built again on each call and merged with OrElse. The left side
            // is evaluated first, and the right side is skipped when the left is already true.
            return Extensions.ExpressionGraphBuilder.Or(leftSpecification.Predicate(), rightSpecification.Predicate());
        }
    }
}
