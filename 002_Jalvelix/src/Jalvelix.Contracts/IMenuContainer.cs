/*
 * Declares a single method that returns the menu's detail items as an ObservableCollection, so
 * bound views can track later changes to it.
 */
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts
{
    public interface IMenuContainer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        ObservableCollection<IItemDetail> GetMenuDetailItems();
    }
}
