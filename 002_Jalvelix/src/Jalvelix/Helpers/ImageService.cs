using System;
using System.IO;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvelix.Helpers
{
    /// <summary>
    /// The image that a folder of the app's data folder keeps under a file name.
    /// </summary>
    public class ImageService : IDisposable
    {
        readonly string _Path;

        public ImageService(string folderName, string fileName)
        {
            if (folderName != null && fileName != null)
                _Path = Path.Combine(FileSystem.AppDataDirectory, folderName, fileName);
        }

        /// <summary>
        /// The image, or none where the file is not there.
        /// </summary>
        public ImageSource GetImage()
        {
            return _Path != null && File.Exists(_Path) ? ImageSource.FromFile(_Path) : null;
        }

        public void Dispose()
        {
        }
    }
}
