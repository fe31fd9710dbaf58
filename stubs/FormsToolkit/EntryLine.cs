// Stand-in for FormsToolkit (not served here): the entry drawn as a line, which here is a plain entry.
using Xamarin.Forms;

namespace FormsToolkit
{
    public class EntryLine : Entry
    {
    }
}
