/*
 * Contains a private nested ExpressionVisitor that declares a read-only map from parameters to
 * parameters. Its private constructor takes such a map.
 */
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public static class PredicateBuilder
    {
          class ParameterRebinder : ExpressionVisitor
        {
            readonly Dictionary<ParameterExpression, ParameterExpression> map;

            ParameterRebinder(Dictionary<ParameterExpression, ParameterExpression> map)
            {

            }
        }
    }
}
