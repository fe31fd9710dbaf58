/*
 * Builds the filter that picks Media rows of one file type, optionally narrowed to those whose
 * Name, Description or FileName contains a search text.
 */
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
            _Filter = filter;
            _MediaType = mediaType;
        }

        /// <summary>
        /// The media of the type whose caption, description or file name holds the filter.
        /// </summary>
        public override Expression<Func<Media, bool>> Predicate()
        {
            // The expression is rebuilt on each call from the stored fields. With filter "car" and
            // type 1, a type-1 item matches if any of the three strings holds "car"; with a null
            // or empty filter, every type-1 item matches.
            _Predicate = m => m.MediaFileType == _MediaType
                              && (string.IsNullOrEmpty(_Filter)
                                  || m.Name.Contains(_Filter) || m.Description.Contains(_Filter) || m.FileName.Contains(_Filter));
            return _Predicate;
        }
    }
}
