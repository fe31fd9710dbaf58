/*
 * Merges two lambdas of the same delegate type into one, joining their bodies with a supplied
 * operator. The second body is rewritten through Rebinder so it refers to the first lambda's
 * parameters. And and Or apply this with AndAlso and OrElse.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Extensions
{
    public static class ExpressionGraphBuilder
    {
        /// <summary>
        /// Joins two expressions with the merge (and, or), the second one reading the first one's parameters.
        /// </summary>
        public static Expression<T> Compose<T>(this Expression<T> first, Expression<T> second, System.Func<Expression, Expression, Expression> merge)
        {
            // Parameters are paired by position, mapping each parameter of second to the parameter
            // of first at the same index. If second had fewer parameters than first, the index
            // lookup would throw.
            var graph = first.Parameters.Select((f, i) => new { f, s = second.Parameters[i] }).ToDictionary(p => p.s, p => p.f);
            var secondBody = Rebinder.ReplaceParameters(graph, second.Body);

            // The result keeps first's parameter list, so both merged bodies refer to one shared
            // parameter set.
            return Expression.Lambda<T>(merge(first.Body, secondBody), first.Parameters);
        }

        public static Expression<System.Func<T, bool>> And<T>(this Expression<System.Func<T, bool>> first, Expression<System.Func<T, bool>> second)
        {
            return first.Compose(second, Expression.AndAlso);
        }

        public static Expression<System.Func<T, bool>> Or<T>(this Expression<System.Func<T, bool>> first, Expression<System.Func<T, bool>> second)
        {
            return first.Compose(second, Expression.OrElse);
        }
    }
}
