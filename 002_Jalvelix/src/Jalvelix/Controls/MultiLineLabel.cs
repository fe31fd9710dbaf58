/*
 * Adds no members to Label, and the constructor only runs the base.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class MultiLineLabel : Label
    {
        public MultiLineLabel()
        {
        }
    }
   
}
