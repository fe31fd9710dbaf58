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

        }
    }
}
