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

        }

        public override ISpecification<T> LeftSpecification => _LeftSpecification;

        public override ISpecification<T> RightSpecification => _RightSpecification;
    }
}
