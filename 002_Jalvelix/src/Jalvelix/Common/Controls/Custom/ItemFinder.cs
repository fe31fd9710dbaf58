/*
 * Plain class with no base type and a constructor that sets nothing.
 */
namespace Jalvelix.Controls
{
    public class ItemFinder
    {
        public ItemFinder()
        {
        }
    }
}
