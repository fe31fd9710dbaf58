// Stand-in for Xamarin.Forms (not served here): the alerts that ask a person something. Each is answered from
// what a person (a test) queued beforehand; with nothing queued, the person cancels.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public partial class Page
    {
        // What a person answers to the alerts that ask, in order: the text of the button tapped.
        internal static readonly Queue<string> Answers = new Queue<string>();

        // A two-button alert: true when the person taps accept.
        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Alerts.Add(message);
            var answer = Answers.Count > 0 ? Answers.Dequeue() : cancel;
            return Task.FromResult(answer == accept);
        }
    }
}
