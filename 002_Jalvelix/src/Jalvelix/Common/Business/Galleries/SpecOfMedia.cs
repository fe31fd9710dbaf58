using System;
using System.Linq.Expressions;
using Jalvelix.EF.Models;
using Jalvelix.Specification;

namespace Jalvelix.Business
{
    public class MediaSearchSpecification : Specification<Media>
    {
        private string _Filter;
        private int _MediaType;
        private Expression<Func<Media, bool>> _Predicate;

        public MediaSearchSpecification(string filter, int mediaType)
        {
        }
    }
}
