/*
 * Deletes, removes and saves files under a root directory: a null directory argument falls back to
 * the class's Directory, and a null file or folder name returns doing nothing. DeleteMedia and
 * DeleteFile take a base name without extension and remove every match from a fixed list of ten
 * extensions, while DeleteDocument removes one exact name. The SaveFile overloads read the whole
 * input stream into memory, overwrite the target file and then mark it, and any folder they
 * create, as excluded from iCloud backup. Exceptions from writing propagate to the caller.
 */
using System;
using System.Threading.Tasks;
using Foundation;
using Jalvelix.iOS;
using Jalvelix.iOS.Services;
using Jalvelix.Attributes.iOS;
using Jalvelix.IContracts.iOS;
using Xamarin.Forms;

[assembly: Dependency(typeof(FileService))]
namespace Jalvelix.iOS.Services
{
    public partial class FileService : IFileService
    {
        /// <summary>
        ///  Remove a media file based on its GUID file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="folder"></param>
        /// <param name="directory"></param>
        public void DeleteMedia(string fileName, string directory, string folder)
        {
            // The path has no extension. The checks below try each of ten extensions and delete
            // every match, so "abc" in "/d/Media" may remove both "/d/Media/abc.jpg" and
            // "/d/Media/abc.pdf".
            string pathToDelete;

            if (fileName == null)
            {
                return;
            }

            if (directory == null)
            {
                directory = Directory;
            }

            if (folder == null)
            {
                pathToDelete = System.IO.Path.Combine(directory, fileName);
            }
            else
            {
                pathToDelete = System.IO.Path.Combine(directory, folder, fileName);

            }

            // Each deletion is guarded by File.Exists, so a missing file or folder just skips that
            // extension.
            if (System.IO.File.Exists(pathToDelete + ".jpg"))
            {
                System.IO.File.Delete(pathToDelete + ".jpg");
            }
            if (System.IO.File.Exists(pathToDelete + ".png"))
            {
                System.IO.File.Delete(pathToDelete + ".png");
            }
            if (System.IO.File.Exists(pathToDelete + ".mp4"))
            {
                System.IO.File.Delete(pathToDelete + ".mp4");
            }
            if (System.IO.File.Exists(pathToDelete + ".m4a"))
            {
                System.IO.File.Delete(pathToDelete + ".m4a");
            }
            if (System.IO.File.Exists(pathToDelete + ".3gp"))
            {
                System.IO.File.Delete(pathToDelete + ".3gp");
            }
            if (System.IO.File.Exists(pathToDelete + ".wav"))
            {
                System.IO.File.Delete(pathToDelete + ".wav");
            }
            if (System.IO.File.Exists(pathToDelete + ".mp3"))
            {
                System.IO.File.Delete(pathToDelete + ".mp3");
            }
            if (System.IO.File.Exists(pathToDelete + ".docx"))
            {
                System.IO.File.Delete(pathToDelete + ".docx");
            }
            if (System.IO.File.Exists(pathToDelete + ".pdf"))
            {
                System.IO.File.Delete(pathToDelete + ".pdf");
            }
            if (System.IO.File.Exists(pathToDelete + ".upd"))
            {
                System.IO.File.Delete(pathToDelete + ".upd");
            }
        }

        /// <summary>
        /// Null folderName does nothing, and a null directory uses Directory. The clear runs only
        /// when the folder exists.
        /// </summary>
        public void RemoveFolder(string folderName, string directory)
        {
            string path;
            if (folderName == null)
            {
                return;
            }

            if (directory == null)
            {
                path = System.IO.Path.Combine(Directory, folderName);
            }
            else
            {
                path = System.IO.Path.Combine(directory, folderName);
            }
            if (System.IO.Directory.Exists(path))
            {
                Jalvelix.Browse.BrowseExplorer.ClearAppDir(path, true);
            }
        }

        public void DeleteFile(string directory, string fileName)
        {
            if (fileName == null)
            {
                return;
            }
            // Any directory containing "Static", such as "/x/StaticAssets", is replaced by
            // Directory just as null is.
            if ((directory == null) || (directory.Contains("Static")))
            {
                directory = Directory;
            }
            // Same ten-extension sweep as DeleteMedia, without a subfolder part.
            var path = System.IO.Path.Combine(directory, fileName);
            if (System.IO.File.Exists(path + ".jpg"))
            {
                System.IO.File.Delete(path + ".jpg");
            }
            if (System.IO.File.Exists(path + ".png"))
            {
                System.IO.File.Delete(path + ".png");
            }
            if (System.IO.File.Exists(path + ".mp4"))
            {
                System.IO.File.Delete(path + ".mp4");
            }
            if (System.IO.File.Exists(path + ".m4a"))
            {
                System.IO.File.Delete(path + ".m4a");
            }
            if (System.IO.File.Exists(path + ".3gp"))
            {
                System.IO.File.Delete(path + ".3gp");
            }
            if (System.IO.File.Exists(path + ".wav"))
            {
                System.IO.File.Delete(path + ".wav");
            }
            if (System.IO.File.Exists(path + ".mp3"))
            {
                System.IO.File.Delete(path + ".mp3");
            }
            if (System.IO.File.Exists(path + ".docx"))
            {
                System.IO.File.Delete(path + ".docx");
            }
            if (System.IO.File.Exists(path + ".pdf"))
            {
                System.IO.File.Delete(path + ".pdf");
            }
            if (System.IO.File.Exists(path + ".upd"))
            {
                System.IO.File.Delete(path + ".upd");
            }
        }

        /// <summary>
        /// Unlike DeleteFile, fileName is taken with its extension, and at most one file is
        /// removed.
        /// </summary>
        public void DeleteDocument(string directory, string folder, string fileName)
        {
            if (fileName == null)
            {
                return;
            }

            if (directory == null)
            {
                directory = Directory;
            }
            string path;
            if (folder == null)
            {
                path = System.IO.Path.Combine(directory, fileName);
            }
            else
            {
                path = System.IO.Path.Combine(directory, folder, fileName);
            }

            if (System.IO.File.Exists(path))
            {
                System.IO.File.Delete(path);
            }
        }

        public void DeleteFolder(string path)
        {
            // Deletes recursively with no existence check, so a missing path throws
            // DirectoryNotFoundException.
            System.IO.Directory.Delete(path, true);
        }

        public async Task SaveFile(string directory, string folder, string name, System.IO.Stream data)
        {
            string rootDirectory;

            if (directory != null)
            {
                rootDirectory = directory;
            }
            else
            {
                rootDirectory = Directory;
            }

            // With a null directory, the folder goes under Directory.
            var path = System.IO.Path.Combine(rootDirectory, folder);

            if (!System.IO.Directory.Exists(path))
            {
                // Only a newly created folder is marked no-backup; an existing folder is left as
                // it is.
                System.IO.Directory.CreateDirectory(path).FullName
                    .MarkDirectoryNoBackup();
            }

            var filePath = System.IO.Path.Combine(path, name);
            try
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    // Copies from the stream's current position to its end, so the whole content
                    // is held in memory before writing.
                    data.CopyTo(ms);
                    var a = ms.ToArray();
                    // iCloud backup blocker
                    using (var fileStream = System.IO.File.Open(filePath, System.IO.FileMode.Create))
                    {
                        await fileStream.WriteAsync(a, 0,
                                  (int)a.Length);
                    }
                    // Marked after the using block closes the file, so the flag is set on the
                    // finished file.
                    filePath.MarkFileNoBackup();
                }
            }
            catch (Exception e)
            {
                // Rethrows with the original stack; the catch adds nothing else.
                throw;
            }
        }

        /// <summary>
        /// name is the full target path, used as given.
        /// </summary>
        public async Task SaveFile(string name, System.IO.Stream data)
        {
            try
            {
                using (var ms = new System.IO.MemoryStream())
                {
                    data.CopyTo(ms);
                    var a = ms.ToArray();
                    // iCloud backup blocker
                    using (var fileStream = System.IO.File.Open(name, System.IO.FileMode.Create))
                    {
                        await fileStream.WriteAsync(a, 0,
                                  (int)a.Length);
                    }
                    name.MarkFileNoBackup();
                }
            }
            catch (Exception e)
            {
                throw;
            }
        }
    }
}
