/*
 * An Entry subtype with no added members, so it behaves exactly like a standard Xamarin.Forms
 * Entry.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class BorderlessEntry : Entry
    {
        public BorderlessEntry()
        {
        }
    }
}
