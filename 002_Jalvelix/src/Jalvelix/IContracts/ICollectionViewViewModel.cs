using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.Helpers;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// A view model whose media show in an iOS collection view: what its delegates ask of it when a person taps
    /// a cell or picks an action of a cell's menu.
    /// </summary>
    public interface ICollectionViewViewModel
    {
        ObservableRangeCollection<MediaItem> MediaItems { [MethodImpl(MethodImplOptions.NoInlining)] get; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task ItemSelected(int section, int item);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task Delete(MediaItem media);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task Preview(MediaItem media);
    }
}
