/*
 * Declares the file operations the iOS side offers: saving streams to a named folder or a temp
 * location, copying, moving and duplicating files, deleting files, folders and documents, and
 * saving files from iCloud paths. Locations are passed as separate directory, folder and file name
 * strings instead of one path, except DeleteFolder, which takes a single path. Members returning
 * bool report an outcome, while the void deletes and the Task saves return none.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Jalvelix.IContracts.iOS;

public interface IFileService
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    Task SaveFile(string name, Stream data, string directory, string folder);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task SaveFileToTemp(string name, Stream data);

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool SaveiCloudFile(string cloudKitPath, string directory, string folderName, string fileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    void DeleteMedia(string fileName, string directory, string folder);

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool DuplicateFile(string directory, string folderName, string originalFileName, string duplicateFileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool MoveMedia(string directory, string sourceFolderName, string sourceFileName, string destinationFolderName, string destinationFileName);

    /// <summary>
    /// Names only the source file, with no source directory; the destination is given as a
    /// directory plus a folder.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    bool MoveFromTmpDirectory(string sourceFileName, string destinationFileName, string destinationDirectory, string destinationFolder);

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool CopyMedia(string sourceDirectory, string sourceFolderName, string sourceFileName, string destinationDirectory, string destinationFolderName, string destinationFileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    void DeleteFile(string directory, string fileName);

    /// <summary>
    /// Takes the vehicle id as a string, not a Guid.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    bool MoveOldVehicleImages(string vehicleId, string sourceFileName, string destinationFileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    void DeleteDocument(string directory, string folder, string fileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    void DeleteFolder(string path);

    [MethodImpl(MethodImplOptions.NoInlining)]
    bool SaveiCloudSupportingDocumentFile(string cloudKitPath, string folderName, string fileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    string GetOutputMediaFile(string fileName);

    [MethodImpl(MethodImplOptions.NoInlining)]
    string GetFileDirectory();
}
