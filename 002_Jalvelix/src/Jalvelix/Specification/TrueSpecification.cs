/*
 * A specification that accepts every instance. Its predicate ignores the argument and yields true,
 * so joining it with And leaves the other side's result unchanged.
 */
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class TrueSpecification<T> : Specification<T> where T : class, new()
    {
        public override System.Linq.Expressions.Expression<System.Func<T, bool>> Predicate()
        {
            return t => true;
        }
    }
}
