/*
 * Declares saving a named picture from a stream; when no location is given, the value "Gallery" is
 * used.
 */
using System.IO;
using System.Threading.Tasks;

namespace Jalvelix.IContracts
{
    public interface IFileService2
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task SavePicture(string name, Stream data, string location = "Gallery");
    }
}
