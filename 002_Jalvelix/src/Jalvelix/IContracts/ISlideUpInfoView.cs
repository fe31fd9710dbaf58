/*
 * Contract for a view that exposes GetTableView, which returns nothing.
 */
namespace Jalvelix.IContracts
{
    public interface ISlideUpInfoView
    {
        void GetTableView();
    }
}
