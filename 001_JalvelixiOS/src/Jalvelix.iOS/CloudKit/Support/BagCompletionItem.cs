using System.Collections.Generic;
using CloudKit;
using Foundation;
using Jalvelix.iOS.Enums;

namespace Jalvelix.iOS.Models
{
    /// <summary>
    /// What a CloudKit query operation handed back: the items it fetched, how it ended, and where the next batch
    /// starts (its cursor), under the names the CloudKit classes use.
    /// </summary>
    public class BagCompletionItem<T>
    {
        public BagCompletionItem()
        {
        }

        public BagCompletionItem(Error error) => Error = error;

        public BagCompletionItem(NSError error) => Error = error == null ? Error.None : Error.Error;

        public BagCompletionItem(List<T> items) => Items = items;

        public BagCompletionItem(Error error, List<T> items, bool isCompleted, nint cursorHandle = 0)
        {
            Error = error;
            Items = items;
            IsCompleted = isCompleted;
        }

        public List<T> Items { get; set; } = new List<T>();

        public List<T> _Items { get => Items; set => Items = value; }

        public List<T> Data { get => Items; set => Items = value; }

        public List<T> Result { get => Items; set => Items = value; }

        public int Count { get; set; }

        public bool IsCompleted { get; set; }

        public Error Error { get; set; }

        public Error CloudKitStatusCode { get => Error; set => Error = value; }

        public CKQueryCursor Cursor { get; set; }

        public CKQueryCursor CkQueryCursor { get => Cursor; set => Cursor = value; }

        public CKQueryOperation Operation { get; set; }
    }

    /// <summary>
    /// How saving a record ended.
    /// </summary>
    public class LocalizedError
    {
        public LocalizedError(NSError error) => Error = error;

        public NSError Error { get; }

        public bool IsError => Error != null;
    }

    /// <summary>
    /// A record as saved or fetched, and how that ended.
    /// </summary>
    public class RecordSaveResult<T>
    {
        public T Item { get; set; }

        public Error Error { get; set; }
    }
}

namespace Jalvelix.iOS.Models
{
    /// <summary>
    /// The keys of the user's profile record in iCloud.
    /// </summary>
    public static class ProfileCoreData
    {
        public const string RecordType = "Profile";
        public const string FirstNameKeyNKey = "FirstName";
        public const string LastNameKeyNKey = "LastName";
        public const string DisplayNameKeyNKey = "DisplayName";
        public const string ImageKeyNKey = "Image";
        public const string IdKeyNKey = "Id";
        public const string LastUpdatedDateKeyNKey = "LastUpdatedDate";
    }
}
