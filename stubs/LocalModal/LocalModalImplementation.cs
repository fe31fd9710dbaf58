// Stand-in for the memo modal (not served here): makes the dialogs. What a person records is what a test or a
// run queued beforehand; with nothing queued, the person cancels.
using System.Collections.Generic;

namespace Jalvelix.IViews
{
    public class LocalModalImplementation
    {
        // The memos a person records: the audio file of each.
        internal static readonly Queue<string> Memos = new Queue<string>();

        public ISuportDocsMemoModalService CreateMemoDialog(object owner) => new SuportDocsMemoModal();
    }
}
