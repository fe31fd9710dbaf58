/*
 * A Picker whose write-only Image property stores the given value in StyleId.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class TransparentPicker : Picker
    {
        public TransparentPicker()
        {
        }

        public string Image { set => StyleId = value; } //Overried StyleID to set

    }
}
