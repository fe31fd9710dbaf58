/*
 * Holds one photo or video of a vehicle as an editable model, with Clear setting the defaults that
 * every new item starts from. A database Media row comes in through the constructor that takes it
 * and goes back out through the Media property, which builds a new row from the backing fields on
 * each read. The setters of DateTaken, LastUpdatedDate and CreatedDate also write a formatted
 * display string, so those strings follow the date last assigned rather than being worked out when
 * read. Several read-only members give the same id, vehicle id, type, description and pin flag
 * under other names. MediaPluginFile only stores the parts of a chosen file that are set on it.
 */
using System;
using System.Threading;
using Xamarin.Forms;
using Xamarin.Essentials;
using Jalvelix.Validation;
using System.Runtime.CompilerServices;
using Jalvelix.Services;
using Jalvelix.Enums;

namespace Jalvelix.Models
{
    /// <summary>
    /// Apart from the three date setters, each property is a plain read and write of its backing
    /// field. No setter here raises a property-change notification, so this class does not tell a
    /// bound view when a value changes.
    /// </summary>
    public class MediaItem : ValidatableBase
    {
        /// <summary>
        /// MediaId, Guid and RowGuid all read this same field, so the three names can never
        /// disagree.
        /// </summary>
        private Guid _Id;
        private Guid _VehicleId;
        private string _Name;
        private string _Description;
        private string _FileName;
        /// <summary>
        /// Clear sets Image. MediaType reads this same value cast to eMediaType, so it gives
        /// whichever eMediaType member has the same number.
        /// </summary>
        private MediaFileType _MediaFileType;
        private bool _IsSelected;
        private bool _IsTagged;
        /// <summary>
        /// Kept apart from _MediaFileType and not derived from it. The database row and the Media
        /// property carry only the file type, not this flag.
        /// </summary>
        private bool _IsVideo;
        /// <summary>
        /// Null after Clear, and the constructor from a database row leaves it null; the Media
        /// property does not carry it back either.
        /// </summary>
        private ImageSource _Image;
        private string _VideoFileName;
        private string _Duration;
        private string _FilePath;
        private string _VideoFilePath;
        private DateTime _LastUpdatedDate;
        private DateTime _DateTaken;
        /// <summary>
        /// Written by the DateTaken and LastUpdatedDate setters as well as by its own setter, so it
        /// holds whatever text was set last.
        /// </summary>
        private string _DateTakenString;
        private DateTime _CreatedDate;
        private string _CreatedDateDisplay;
        private byte[] _ImageBytes;
        /// <summary>
        /// Holds a TransactionType value as an int. Clear sets NoChange, and neither the database
        /// row nor the Media property carries it.
        /// </summary>
        private int _CloudKitTransactionType;
        private string _FolderName;
        private string _Extension;
        private bool _IsPinned;
        private int _MediaIndex;
        private bool _NeedsRefresh;
        private int _Sequence;
        private bool _IsSubAlbumPlaceHolder;

        #region Properties

        /// <summary>
        /// Clear does not touch this flag, so a new item starts false until the constructor from a
        /// row copies the row's value.
        /// </summary>
        public bool NeedsRefresh
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _NeedsRefresh;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _NeedsRefresh = value; }
        }

        public int CloudKitTransactionType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CloudKitTransactionType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CloudKitTransactionType = value; }
        }

        public string FolderName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _FolderName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _FolderName = value; }
        }

        public bool IsPinned
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsPinned;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsPinned = value; }
        }

        public string Extension
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Extension;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Extension = value; }
        }

        public int Sequence
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Sequence;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Sequence = value; }
        }

        public int MediaIndex
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _MediaIndex;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _MediaIndex = value; }
        }

        public bool IsSubAlbumPlaceHolder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsSubAlbumPlaceHolder;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsSubAlbumPlaceHolder = value; }
        }

        public Guid Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Id = value; }
        }

        public Guid VehicleId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VehicleId = value; }
        }

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Description = value; }
        }

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _FileName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _FileName = value; }
        }

        public MediaFileType MediaFileType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _MediaFileType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _MediaFileType = value; }
        }

        public string FilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _FilePath;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _FilePath = value; }
        }

        public string VideoFilePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VideoFilePath;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VideoFilePath = value; }
        }

        public string VideoFileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VideoFileName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VideoFileName = value; }
        }

        public string Duration
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Duration;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Duration = value; }
        }

        public ImageSource Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Image;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Image = value; }
        }

        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsSelected = value; }
        }

        public bool IsTagged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsTagged;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsTagged = value; }
        }

        public bool IsVideo
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsVideo;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsVideo = value; }
        }

        public byte[] ImageBytes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _ImageBytes = value; }
        }

        public DateTime LastUpdatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _LastUpdatedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _LastUpdatedDate = value;

                // Follows the same rule as DateTaken's setter and writes the same DateTakenString,
                // so whichever of the two dates is assigned later decides the text.
                if (_LastUpdatedDate == Constants.DefaultDate)
                {
                    _DateTakenString = AppLanguageResources.LocaleNotTaken;
                }
                else
                {
                    // In this custom format each slash becomes the current culture's date
                    // separator. Month and day are padded to two digits and the year has four, so
                    // the month stays first even in cultures that write the day first.
                    _DateTakenString = _LastUpdatedDate.ToString("MM/dd/yyyy");
                }
            }
        }

        public DateTime CreatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CreatedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _CreatedDate = value;

                // The standard "d" format uses the short date pattern of the current thread's
                // culture, so the field order and separator follow that culture. The text is fixed
                // when the date is set and is not redone if the culture changes later.
                _CreatedDateDisplay = _CreatedDate.ToString("d", Thread.CurrentThread.CurrentCulture);
            }
        }

        public string CreatedDateDisplay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CreatedDateDisplay;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _CreatedDateDisplay = value; }
        }

        public DateTime DateTaken
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _DateTaken;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _DateTaken = value;

                // A date equal to the default that Clear assigns counts as not taken, so the
                // localized not-taken text is shown instead of a formatted date.
                if (_DateTaken == Constants.DefaultDate)
                {
                    _DateTakenString = AppLanguageResources.LocaleNotTaken;
                }
                else
                {
                    _DateTakenString = _DateTaken.ToString("MM/dd/yyyy");
                }
            }
        }

        public string DateTakenString
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _DateTakenString;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _DateTakenString = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// The constructor that takes a database row chains to this one, so both start from Clear's
        /// defaults before any field is copied.
        /// </summary>
        public MediaItem()
        {
            Clear();
        }

        public void Clear()
        {
            Id = Constants.GuidDefault;
            _VehicleId = Constants.GuidDefault;
            _Name = string.Empty;
            _Description = string.Empty;
            _FileName = string.Empty;
            _MediaFileType = MediaFileType.Image;
            _FilePath = string.Empty;
            _IsSelected = false;
            _IsTagged = false;

            _Image = null;
            _ImageBytes = null;

            // These go through the properties, not the fields, so the setters also fill
            // DateTakenString and CreatedDateDisplay. With all three at the default date,
            // DateTakenString ends as the not-taken text and CreatedDateDisplay as the default
            // date in short form.
            LastUpdatedDate = Constants.DefaultDate;
            CreatedDate = Constants.DefaultDate;
            DateTaken = Constants.DefaultDate;

            // The folder, video and list fields are reset here as well. NeedsRefresh, Vehicle and
            // the two blobs are left as they are.
            FolderName = string.Empty;
            IsSelected = false;

            IsVideo = false;
            VideoFileName = string.Empty;
            Duration = string.Empty;
            VideoFilePath = string.Empty;

            IsPinned = false;
            Extension = string.Empty;
            Sequence = 0;
            MediaIndex = 0;
            IsSubAlbumPlaceHolder = false;
            // Stored as the enum's int value, so a freshly cleared or loaded item counts as
            // unchanged until a caller sets another transaction type.
            CloudKitTransactionType = (int)TransactionType.NoChange;
        }

        /// <summary>
        /// The media as the database holds it.
        /// </summary>
        public EF.Models.Media Media => new EF.Models.Media
        {
            Id = _Id,
            VehicleId = _VehicleId,
            Name = _Name,
            Description = _Description,
            FileName = _FileName,
            Extension = _Extension,
            MediaFileType = (int)_MediaFileType,
            Duration = _Duration,
            VideoFileName = _VideoFileName,
            IsPinned = _IsPinned,
            IsTagged = _IsTagged,
            LastUpdatedDate = _LastUpdatedDate,
            DateTaken = _DateTaken,
            NeedsRefresh = _NeedsRefresh,
            Sequence = _Sequence,
        };

        /// <summary>
        /// The media that the database holds, as an item.
        /// </summary>
        public MediaItem(EF.Models.Media media) : this()
        {
            // This runs after this(), so any field the row does not carry keeps the value Clear
            // gave it, for example FilePath, FolderName, CreatedDate, IsSelected or IsVideo.
            Id = media.Id;
            VehicleId = media.VehicleId;
            Name = media.Name;
            Description = media.Description;
            FileName = media.FileName;
            Extension = media.Extension;
            // This is a plain numeric cast, so a stored number outside the enum's named values is
            // kept as that number and raises no error.
            MediaFileType = (MediaFileType)media.MediaFileType;
            Duration = media.Duration;
            VideoFileName = media.VideoFileName;
            IsPinned = media.IsPinned;
            IsTagged = media.IsTagged;
            // The order matters here. DateTaken's setter runs last, so DateTakenString ends up
            // formatted from DateTaken. Swapping these two lines would leave it showing the
            // last-updated date instead.
            LastUpdatedDate = media.LastUpdatedDate;
            DateTaken = media.DateTaken;
            NeedsRefresh = media.NeedsRefresh;
            Sequence = media.Sequence;
        }

        /// <summary>
        /// The media's id, as the swipe pages and the caption name it.
        /// </summary>
        public Guid MediaId => _Id;

        /// <summary>
        /// Whether the media is a photo or a video.
        /// </summary>
        public eMediaType MediaType => (eMediaType)_MediaFileType;

        /// <summary>
        /// The text that shows with the media: its description.
        /// </summary>
        public string TextContent => _Description;

        /// <summary>
        /// Whether the media is the one chosen as thumbnail: the pinned one.
        /// </summary>
        public bool IsThumbnailSelected => _IsPinned;

        /// <summary>
        /// The media's Id, as the iCloud sync names it.
        /// </summary>
        public Guid Guid => _Id;

        /// <summary>
        /// The Id of the vehicle the media is of, as the iCloud sync names it.
        /// </summary>
        public Guid VehicleGuid => _VehicleId;

        /// <summary>
        /// The name of the vehicle the media is of.
        /// </summary>
        public string Vehicle { get; set; }

        /// <summary>
        /// The media's Id, as its record in iCloud names it.
        /// </summary>
        public Guid RowGuid => _Id;

        /// <summary>
        /// The photo's file, as iCloud hands it on.
        /// </summary>
        public byte[] MediaBlob { get; set; }

        /// <summary>
        /// The video's file, as iCloud hands it on.
        /// </summary>
        public byte[] MediaVideoBlob { get; set; }

        /// <summary>
        /// Media items carry no rules, so this override adds no errors and raises no error change.
        /// </summary>
        public override void Validate()
        {
        }

        #endregion

    }

    /// <summary>
    /// Stores a chosen file in two forms, a MediaFile and a Xamarin.Essentials FileResult, together
    /// with a file name, a video thumbnail name and a path. Values only come in through the
    /// setters.
    /// </summary>
    public class MediaPluginFile
    {
        #region Private Fields

        private MediaFile _MediaFile;
        private FileResult _MediaFile2;
        private string _FileName;
        private string _VideoThumbnailName;
        private string _Path;

        #endregion

        #region Properties

        public MediaFile MediaFile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _MediaFile = value; }
        }

        public FileResult MediaFile2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _MediaFile2 = value; }
        }

        public string FileName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _FileName = value; }
        }

        public string VideoThumbnailName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VideoThumbnailName = value; }
        }

        public string Path
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Path = value; }
        }

        #endregion

        #region Public Methods

        public MediaPluginFile() { }

        #endregion
    }
}
