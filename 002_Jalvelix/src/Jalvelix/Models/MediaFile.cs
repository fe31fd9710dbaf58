/*
 * Describes a photo or video file by path, name, extension, date taken, type and stream. Each
 * constructor that takes a path fills the name, the extension and a date taken from the file
 * system. The other constructors can add a delegate that opens the content, an action that
 * releases it, and a date read from text. GetStream uses the delegate when one is set and gives a
 * result, and otherwise opens the file at the path. Dispose runs the release action only when one
 * was given.
 */
using System.IO;
using Jalvelix.Enums;
using Xamarin.Forms;
using System;

namespace Jalvelix.Models
{
    public class MediaFile
    {
        string _FileName = string.Empty;
        string _VideoFileName = string.Empty;
        string _VideoThumbnailName = string.Empty;
        /// <summary>
        /// A new file's date taken is the moment it was made, until a constructor replaces it.
        /// </summary>
        DateTime _DateTaken = DateTime.Now;
        string _Duration = string.Empty;
        string _Path = string.Empty;
        string _Extension = string.Empty;
        MediaFileType _Type;
        Stream _ImageStream;
        bool _HasError;

        /// <summary>
        /// An optional source of the content; when it is null, GetStream reads the file at the
        /// path.
        /// </summary>
        Func<Stream> _GetStream;
        /// <summary>
        /// An optional release action, which Dispose runs.
        /// </summary>
        Action _Dispose;

        public string FileName { get { return _FileName; } set { _FileName = value; } }
        public string VideoFileName { get { return _VideoFileName; } set { _VideoFileName = value; } }
        public string VideoThumbnailName { get { return _VideoThumbnailName; } set { _VideoThumbnailName = value; } }
        public DateTime DateTaken { get { return _DateTaken; } set { _DateTaken = value; } }
        public string Duration { get { return _Duration; } set { _Duration = value; } }
        public string Path { get { return _Path; } set { _Path = value; } }
        public string Extension { get { return _Extension; } set { _Extension = value; } }
        public MediaFileType Type { get { return _Type; } set { _Type = value; } }
        public Stream ImageStream { get { return _ImageStream; } set { _ImageStream = value; } }
        public bool HasError { get { return _HasError; } set { _HasError = value; } }
        public MediaFile() { }

        /// <summary>
        /// The file at the path.
        /// </summary>
        public MediaFile(string path)
        {
            _Path = path;
            _FileName = System.IO.Path.GetFileName(path);
            _Extension = System.IO.Path.GetExtension(path);
            // A missing file takes the current time instead of a creation time.
            _DateTaken = File.Exists(path) ? File.GetCreationTime(path) : DateTime.Now;
        }

        /// <summary>
        /// The file at the path, read through the stream given, and let go of with the action given.
        /// </summary>
        public MediaFile(string path, Func<Stream> getStream, Action dispose) : this(path)
        {
            // The path constructor has already run, so the name, extension and date are set before
            // the stream source is stored.
            _GetStream = getStream;
            _Dispose = dispose;
        }

        /// <summary>
        /// How many bytes the file holds.
        /// </summary>
        /// <summary>
        /// A photo or video picked from the library and kept at the path given.
        /// </summary>
        public MediaFile(string sourcePath, string path, MediaFileType type, Func<System.Threading.Tasks.Task<Stream>> getStream, string dateTaken) : this(path)
        {
            _Type = type;
            // The async source is wrapped so GetStream can return a Stream. Each call starts the
            // task anew and blocks on its Result.
            _GetStream = () => getStream().Result;
            // Only text in the colon-separated year:month:day form with 24-hour time parses; null
            // or any other form keeps the date set by the path constructor. A null provider means
            // the current culture.
            if (DateTime.TryParseExact(dateTaken, "yyyy:MM:dd HH:mm:ss", null, System.Globalization.DateTimeStyles.None, out DateTime parsed))
                _DateTaken = parsed;
        }

        /// <summary>
        /// A file missing at the path reports 0 bytes.
        /// </summary>
        public long ContentLength => File.Exists(_Path) ? new FileInfo(_Path).Length : 0;

        /// <summary>
        /// The path is opened only when there is no delegate or the delegate returns null.
        /// </summary>
        public Stream GetStream() => _GetStream?.Invoke() ?? File.OpenRead(_Path);

        /// <summary>
        /// With no release action this does nothing.
        /// </summary>
        public void Dispose() => _Dispose?.Invoke();
    }
}
