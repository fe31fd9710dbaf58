/*
 * Selects the media whose Id appears in a given list; EF translates Contains on the captured list
 * into an IN test.
 */
using System;
using System.Collections.Generic;
using Jalvelix.EF.Models;
using System.Linq.Expressions;

namespace Jalvelix.Specification.Business
{
    /// <summary>
    /// The media of those ids.
    /// </summary>
    public class MediaByIdsSpecification : Specification<Media>
    {
        private List<Guid> _Ids;

        public MediaByIdsSpecification(List<Guid> ids) : base()
        {
            _Ids = ids;
        }

        public override Expression<Func<Media, bool>> Predicate()
        {
            // An empty list matches no media.
            return m => _Ids.Contains(m.Id);
        }
    }
}
