// Stand-in for the memo modal (not served here): shows nothing; the memo recorded is the one queued.
using System.Threading.Tasks;

namespace Jalvelix.IViews
{
    class SuportDocsMemoModal : ISuportDocsMemoModalService
    {
        public string RecordingErrorMessage { get; set; }

        public string RecordingMessage { get; set; }

        public string PlayButtonTitle { get; set; }

        public string PauseButtonTitle { get; set; }

        public string StopButtonTitle { get; set; }

        public Task<string> Show()
            => Task.FromResult(LocalModalImplementation.Memos.Count > 0 ? LocalModalImplementation.Memos.Dequeue() : null);
    }
}
