/*
 * Combines two non-null child specifications so that an item passes only when both children accept
 * it.
 */
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
      public class AndSpecification<T> : ComplexSpecification<T> where T : class, new()
    {
        private ISpecification<T> _RightSpecification;
        private ISpecification<T> _LeftSpecification;

        public AndSpecification(ISpecification<T> leftChild, ISpecification<T> rightChild)
        {
            SpecificationValidator.Validate(leftChild, rightChild);

            _LeftSpecification = leftChild;
            _RightSpecification = rightChild;
        }

        public override ISpecification<T> LeftSpecification => _LeftSpecification;

        public override ISpecification<T> RightSpecification => _RightSpecification;

        public override System.Linq.Expressions.Expression<System.Func<T, bool>> Predicate()
        {
            // Both children's predicates are built again on each call and merged with AndAlso. The
            // left side is therefore evaluated first, and the right side is skipped when the left
            // is false.
            return Extensions.ExpressionGraphBuilder.And(_LeftSpecification.Predicate(), _RightSpecification.Predicate());
        }
    }
}
