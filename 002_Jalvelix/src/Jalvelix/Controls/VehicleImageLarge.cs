/*
 * Adds no members to Image, so only its type sets it apart.
 */
using Xamarin.Forms;
namespace Jalvelix.Controls
{
    public class VehicleImageLarge : Image
    {
        public VehicleImageLarge()
        {
            
        }

    }
}
