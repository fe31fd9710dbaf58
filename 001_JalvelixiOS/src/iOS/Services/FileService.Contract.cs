using System.IO;
using System.Threading.Tasks;
using Jalvelix.Statics;
using Xamarin.Essentials;

namespace Jalvelix.iOS.Services
{
    /// <summary>
    /// The files of the app's data folder: the IFileService members that the first part leaves out.
    /// </summary>
    public partial class FileService
    {
        /// <summary>
        /// The app's data folder, where the files go when no folder is given.
        /// </summary>
        string Directory => FileSystem.AppDataDirectory;

        public Task SaveFile(string name, Stream data, string directory, string folder)
        {
            return SaveFile(directory, folder, name, data);
        }

        public Task SaveFileToTemp(string name, Stream data)
        {
            return SaveFile(Path.Combine(Path.GetTempPath(), name), data);
        }

        /// <summary>
        /// Where a new photo or video of that name is kept until it is attached.
        /// </summary>
        public string GetOutputMediaFile(string fileName)
        {
            return Path.Combine(Path.GetTempPath(), fileName);
        }

        /// <summary>
        /// The folder where the photos picked from the library are kept.
        /// </summary>
        public string GetFileDirectory()
        {
            return Path.Combine(Directory, AccessTypes.public_);
        }

        public bool SaveiCloudFile(string cloudKitPath, string directory, string folderName, string fileName)
        {
            if (cloudKitPath == null || !File.Exists(cloudKitPath))
                return false;

            var folder = Path.Combine(directory ?? Directory, folderName ?? string.Empty);
            System.IO.Directory.CreateDirectory(folder);
            File.Copy(cloudKitPath, Path.Combine(folder, fileName), true);
            return true;
        }

        public bool SaveiCloudSupportingDocumentFile(string cloudKitPath, string folderName, string fileName)
        {
            return SaveiCloudFile(cloudKitPath, Directory, folderName, fileName);
        }

        public bool DuplicateFile(string directory, string folderName, string originalFileName, string duplicateFileName)
        {
            return CopyMedia(directory, folderName, originalFileName, directory, folderName, duplicateFileName);
        }

        public bool CopyMedia(string sourceDirectory, string sourceFolderName, string sourceFileName, string destinationDirectory, string destinationFolderName, string destinationFileName)
        {
            var source = Path.Combine(sourceDirectory ?? Directory, sourceFolderName ?? string.Empty, sourceFileName);
            if (!File.Exists(source))
                return false;

            var folder = Path.Combine(destinationDirectory ?? Directory, destinationFolderName ?? string.Empty);
            System.IO.Directory.CreateDirectory(folder);
            File.Copy(source, Path.Combine(folder, destinationFileName), true);
            return true;
        }

        public bool MoveMedia(string directory, string sourceFolderName, string sourceFileName, string destinationFolderName, string destinationFileName)
        {
            if (!CopyMedia(directory, sourceFolderName, sourceFileName, directory, destinationFolderName, destinationFileName))
                return false;

            File.Delete(Path.Combine(directory ?? Directory, sourceFolderName ?? string.Empty, sourceFileName));
            return true;
        }

        public bool MoveFromTmpDirectory(string sourceFileName, string destinationFileName, string destinationDirectory, string destinationFolder)
        {
            if (!CopyMedia(Path.GetTempPath(), null, sourceFileName, destinationDirectory, destinationFolder, destinationFileName))
                return false;

            File.Delete(Path.Combine(Path.GetTempPath(), sourceFileName));
            return true;
        }

        /// <summary>
        /// Moves a vehicle's image from the data folder into the vehicle's own folder.
        /// </summary>
        public bool MoveOldVehicleImages(string vehicleId, string sourceFileName, string destinationFileName)
        {
            return MoveMedia(Directory, null, sourceFileName, vehicleId, destinationFileName);
        }
    }
}
