using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification.Extensions
{
    public static class ExpressionGraphBuilder
    {
    }
}
