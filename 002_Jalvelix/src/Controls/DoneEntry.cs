/*
 * An Entry subtype that adds no behavior, so it acts exactly like a standard Entry.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class DoneEntry : Entry
    {
        public DoneEntry()
        {
        }
    }
}
