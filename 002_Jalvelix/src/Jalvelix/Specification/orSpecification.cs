using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class OrSpecification<T> : ComplexSpecification<T> where T : class, new()
    {
        private ISpecification<T> rightSpecification;
        private ISpecification<T> leftSpecification;

        public override ISpecification<T> RightSpecification => rightSpecification;

        public override ISpecification<T> LeftSpecification => leftSpecification;
    }
}
