/*
 * Declares a view-model contract holding a settable MediaBag of MediaItem models and a call to
 * update one item's caption.
 */
using System.Runtime.CompilerServices;
using Jalvelix.Helpers;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IUpdatableViewModel
    {
        ObservableRangeCollection<MediaItem> MediaBag { [MethodImpl(MethodImplOptions.NoInlining)]get; [MethodImpl(MethodImplOptions.NoInlining)]set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        void UpdateMediaCaption(MediaItem media);
    }
}
