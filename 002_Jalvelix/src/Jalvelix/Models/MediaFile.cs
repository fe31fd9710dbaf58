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
        DateTime _DateTaken = DateTime.Now;
        string _Duration = string.Empty;
        string _Path = string.Empty;
        string _Extension = string.Empty;
        MediaFileType _Type;
        Stream _ImageStream;
        bool _HasError;

        public string FileName { set { } }
        public string VideoFileName { set { } }
        public string VideoThumbnailName { set { } }
        public DateTime DateTaken { set { } }
        public string Duration { set { } }
        public string Path { set { } }
        public string Extension { set { } }
        public MediaFileType Type { set { } }
        public Stream ImageStream { set { } }
        public bool HasError { set { } }
        public MediaFile() { }
    }
}
