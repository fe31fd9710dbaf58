// Stand-in for the memo modal (not served here): the dialog that records a voice memo.
using System.Threading.Tasks;

namespace Jalvelix.IViews
{
    public interface ISuportDocsMemoModalService
    {
        string RecordingErrorMessage { get; set; }

        string RecordingMessage { get; set; }

        string PlayButtonTitle { get; set; }

        string PauseButtonTitle { get; set; }

        string StopButtonTitle { get; set; }

        // The audio file of the memo recorded; null when the person cancels.
        Task<string> Show();
    }
}
