/*
 * Declares a single method that asynchronously returns a picked image as a Stream.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    public interface IPhotoPickerService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        Task<Stream> GetImageStreamAsync();
    }
}
