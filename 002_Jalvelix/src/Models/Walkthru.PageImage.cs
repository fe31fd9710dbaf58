/*
 * Gives Walkthru a private field that holds a Xamarin.Forms Image.
 */
using Xamarin.Forms;

namespace Jalvelix.Models
{
    public partial class Walkthru
    {
        Image _PageImage;
    }
}
