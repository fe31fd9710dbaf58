/*
 * Two Xamarin.Forms ViewCell subclasses, CategoryCell and CategoryCell2, each with an empty
 * constructor.
 */
using Xamarin.Forms;

namespace Jalvelix.Controls
{
    public class CategoryCell : ViewCell
    {
        public CategoryCell()
        {
        }
    }

    public class CategoryCell2 : ViewCell
    {
        public CategoryCell2()
        {
        }
    }
}
