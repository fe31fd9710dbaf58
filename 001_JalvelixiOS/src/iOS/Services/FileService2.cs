/*
 * Saves pictures under the app data folder. SavePicture builds AppDataDirectory/location, with
 * "Gallery" as the default, and ensures that folder exists. SaveFile buffers the stream,
 * overwrites the target file and marks it excluded from iCloud backup.
 */
using System;
using System.Threading.Tasks;
using Jalvelix.iOS;
using Jalvelix.iOS.Services;
using Jalvelix.Attributes.iOS;
using Jalvelix.IContracts;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileService2))]
namespace Jalvelix.iOS.Services
{
	public class FileService2:IFileService2
	{
        /// <summary>
        /// Saves the picture in the folder given, in the app's data folder.
        /// </summary>
        public Task SavePicture(string name, System.IO.Stream data, string location = "Gallery")
        {
            // For example, location "Gallery" and name "p.jpg" end up at
            // AppDataDirectory/Gallery/p.jpg.
            var folder = System.IO.Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, location);
            System.IO.Directory.CreateDirectory(folder);
            return SaveFile(folder, name, data);
        }

        /// <summary>
        /// Does not create location. It must already exist, which SavePicture ensures before
        /// calling.
        /// </summary>
        public async Task SaveFile(string location, string name, System.IO.Stream data)
        {
            try
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    data.CopyTo(ms);
                    var a = ms.ToArray();
                    // iCloud backup blocker
                    using (var fileStream = System.IO.File.Open(System.IO.Path.Combine(location, name), System.IO.FileMode.Create))
                    {
                        await fileStream.WriteAsync(a, 0,
                                  (int)a.Length);
                    }
                    // Marks the file only after its stream is closed. A failure before this point
                    // propagates through the rethrow, and the file is then left unmarked.
                    System.IO.Path.Combine(location, name).MarkFileNoBackup();
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
}
