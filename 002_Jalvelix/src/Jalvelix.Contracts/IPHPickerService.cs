/*
 * Declares a picker contract that returns lists of MediaFile for photos or videos. One photo
 * overload takes no arguments; the other forms take a target directory and folder name.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Models;

namespace Jalvelix.IContracts
{
    public interface IPHPickerService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IList<MediaFile>> PickPhotosAsync();

        /// <summary>
        /// Beyond directory and folder name, this adds photoSelectionLimit as an int cap on how
        /// many photos can be selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IList<MediaFile>> PickPhotosAsync(string directory, string folderName, int photoSelectionLimit);

        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<IList<MediaFile>> PickVideosAsync(string directory, string folderName);
    }
}
