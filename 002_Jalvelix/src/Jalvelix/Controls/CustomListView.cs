/*
 * Adds no members to ListView, so only its type sets it apart.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class CustomListView : ListView
    {
        public CustomListView()
        {
        }
    }
}
