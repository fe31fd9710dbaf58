using System;
using System.Threading.Tasks;

namespace Jalvelix.ViewModels.iOS
{
    /// <summary>
    /// How long a video on the device plays.
    /// </summary>
    public interface IiOSVideoLengthService
    {
        Task<TimeSpan> GetVideoLongAsync(string path);
    }
}
