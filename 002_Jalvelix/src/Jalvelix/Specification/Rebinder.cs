/*
 * An expression visitor that swaps parameters for other parameters according to a map.
 * ExpressionGraphBuilder uses it so that two lambdas end up sharing the first one's parameters.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class Rebinder : ExpressionVisitor
    {
        private readonly Dictionary<ParameterExpression, ParameterExpression> _Graph;


        public Rebinder(Dictionary<ParameterExpression, ParameterExpression> graph)
        {
            // A null map becomes an empty one, so visiting then leaves every parameter unchanged
            // instead of throwing.
            _Graph = graph ?? new Dictionary<ParameterExpression, ParameterExpression>();
        }

        public static Expression ReplaceParameters(Dictionary<ParameterExpression, ParameterExpression> graph, Expression expression)
        {
            return new Rebinder(graph).Visit(expression);
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            // A parameter missing from the map passes through as it is. A mapped one is replaced
            // before the base visitor returns it.
            if (_Graph.TryGetValue(node, out var replacement))
            {
                node = replacement;
            }

            return base.VisitParameter(node);
        }
    }
}
