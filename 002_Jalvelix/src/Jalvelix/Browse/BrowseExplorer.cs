using System.IO;

namespace Jalvelix.Browse
{
    /// <summary>
    /// The app's folders on the device.
    /// </summary>
    public static class BrowseExplorer
    {
        /// <summary>
        /// Empties the folder: its files, and its subfolders when asked; the folder itself stays.
        /// </summary>
        public static void ClearAppDir(string path, bool recursive)
        {
            foreach (var file in Directory.GetFiles(path))
                File.Delete(file);

            if (recursive)
                foreach (var folder in Directory.GetDirectories(path))
                    Directory.Delete(folder, true);
        }
    }
}
