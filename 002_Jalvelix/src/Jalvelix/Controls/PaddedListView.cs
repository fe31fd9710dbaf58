using Xamarin.Forms;

namespace Jalvelix.Controls
{
    /// <summary>
    /// Padding is a plain property, not bindable, so bindings cannot target it.
    /// </summary>
    public class PaddedListView : ListView
    {
        public PaddedListView()
        {
        }

        /// <summary>
        /// The space around the list's rows.
        /// </summary>
        public Thickness Padding { get; set; }
    }
}
