/*
 * Abstract base for specifications made of two children. It declares left and right child
 * properties that each subclass must supply.
 */
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public abstract class ComplexSpecification<T> : Specification<T> where T : class, new()
    {
        public abstract ISpecification<T> RightSpecification { get; }
        public abstract ISpecification<T> LeftSpecification { get; }
    }
}
