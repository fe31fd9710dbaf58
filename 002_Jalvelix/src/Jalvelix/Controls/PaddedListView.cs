using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class PaddedListView : ListView
    {
        public PaddedListView()
        {
        }
    }
}
