using System;
using Jalvelix.IContracts;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalvelix.Specification
{
    public class NotSpecification<T> : Specification<T> where T : class, new()
    {
        private Expression<Func<T, bool>> originalCriteria;


        public NotSpecification(ISpecification<T> originalSpecification): base()
        {

        }

        public NotSpecification(Expression<Func<T, bool>> originalSpecification)
        {
            
        }
    }
}
