using System.Collections.Generic;

namespace Jalvelix.Models
{
    /// <summary>
    /// The documents attached to a record on the documents page so far.
    /// </summary>
    public class SupportDocumentCacheStore
    {
        public List<DocumentItem> Documents { get; } = new List<DocumentItem>();

        public void AddRange(DocumentItem document)
        {
            Documents.Add(document);
        }
    }
}
