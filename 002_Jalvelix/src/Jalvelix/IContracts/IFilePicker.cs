/*
 * Declares file operations: picking a file as FileData, saving from bytes or from a stream into a
 * directory and folder, editing, opening, viewing and deleting folders. Most calls locate a file
 * by a directory, a folder name and a file name passed as separate strings.
 */
using System.Threading.Tasks;
using System.IO;
using Jalvelix.Browse;

namespace Jalvelix.IContracts
{
    public interface IFilePicker
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<FileData> PickFile();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<bool> SaveFileAsync(byte[] fileToSave, string directory, string folderName, string fileName);
        /// <summary>
        /// The stream overload puts the file name first, then the directory and folder, while the
        /// byte-array overload puts the file name last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<bool> SaveFileAsync(string name, Stream data, string directory, string folderName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void OpenFile(string directory, string folderName, string file);
        /// <summary>
        /// Returns a bool directly, not a Task, so callers get the result without awaiting.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        bool DeleteFolderAsync(string directory, string folderName, string rootDirectory);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task<bool> EditFileAsync(byte[] fileToSave, string directory, string folderName, string fileName, string originalFileName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task ViewDocument(string rootDirectory, string folderName, string fileName);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        Task ViewMediaByPath(string fileName, string path);
    }
}
