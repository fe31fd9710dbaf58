using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CloudKit;
using Foundation;
using UIKit;
using Jalvelix.iOS;
using Jalvelix.iOS.Enums;

namespace Jalvelix.iOS.CloudKit
{
	/// <summary>
	/// The container, databases, zone, batch size, local database and value conversions shared by
	/// the iCloud sync classes.
	/// </summary>
	public abstract class CloudKitBase
	{
		/// <summary>
		/// The zone name where all the app data is stored.
		/// </summary>
		public const string ZoneName = "vagnzone";

		/// <summary>
		/// A constant used to determine the maximum records batch load.
		/// </summary>
		/// <remarks>
		/// CloudKit uses this max limitation to determine the max load, but does 
		/// return a query cursor that would indicate the rest of the records when
		/// following the cloudkit flow. This value was also verified in the 
		/// documentation. The current value is set to 200.
		/// https://developer.apple.com/library/prerelease/ios/documentation/CloudKit/Reference/CKQueryOperation_Class/index.html#//apple_ref/occ/instm/CKQueryOperation/resultsLimit
		/// </remarks>
		public const int _MaxBatchLoad = 200;

		/// <summary> The private jalvelix zone for all Jalvelix Records </summary>
		private CKRecordZone jalvelixZone;

		/// <summary> A reference to the app delegate that we are running in. </summary>
		public AppDelegate DB
		{
			get;
		}

		/// <summary> Sets the jalvelix zone. </summary>
		public CKRecordZone JalvelixZone
		{
			set { this.jalvelixZone = value; }
		}

		protected CloudKitBase()
		{
			// The cast throws unless the application's delegate is this app's AppDelegate, so
			// instances can only be made once that delegate exists.
			this.DB = (AppDelegate)UIApplication.SharedApplication.Delegate;
		}

		#region Containers and databases

		/// <summary> The app's iCloud container. </summary>
		public static CKContainer Container => CKContainer.DefaultContainer;

		protected CKContainer _CloudKitContainer => Container;

		protected CKContainer _CloudContainer => Container;

		/// <summary> The database of the user's own records. </summary>
		protected CKDatabase Database => Container.PrivateCloudDatabase;

		protected CKDatabase _Database => Database;

		/// <summary> The database that every user of the app reads. </summary>
		protected CKDatabase PublicDatabase => Container.PublicCloudDatabase;

		protected CKDatabase PublicCloudDatabase => PublicDatabase;

		protected CKDatabase CKPublicDatabase => PublicDatabase;

		/// <summary> The queue that runs the classes' background operations. </summary>
		protected NSOperationQueue OperationQueue { get; } = new NSOperationQueue();

		/// <summary> The zone of the app's records. </summary>
		protected CKRecordZone Zone { get; set; } = new CKRecordZone(ZoneName);

		protected CKRecordZone _PetrolJalvelixZone => Zone;

		/// <summary>
		/// Every id made by RecordId lies in this zone.
		/// </summary>
		protected CKRecordZoneID RecordZoneId => Zone.ZoneId;

		/// <summary> The records saved by one operation, at most. </summary>
		protected const int UploadStepSize = _MaxBatchLoad;

		/// <summary>
		/// UploadStepSize, BatchLimit and MaxBatchSize are all the same 200.
		/// </summary>
		protected const int BatchLimit = _MaxBatchLoad;

		protected const int MaxBatchSize = _MaxBatchLoad;

		/// <summary> The key of a record's Id where the record holds it. </summary>
		protected const string Id = "Id";

		/// <summary> The local database, as the classes read and write it. </summary>
		protected LocalDatabase _DbContext { get; } = new LocalDatabase();

		/// <summary> The code and message of the last error met. </summary>
		protected int _Error { get; set; }

		protected string ErrorStatus { get; set; }

		#endregion

		#region Zones

		/// <summary>
		/// These zone members return only the local zone object; none of them contacts the server.
		/// </summary>
		protected Task<CKRecordZone> GetCurrentRecordZone() => Task.FromResult(Zone);

		protected Task<CKRecordZone> GetRecordZones() => GetCurrentRecordZone();

		protected Task<CKRecordZone> SetRecordZone() => GetCurrentRecordZone();

		protected Task<CKRecordZone> Setup() => GetCurrentRecordZone();

		protected Task InitalizeDatabaseAsync() => Task.CompletedTask;

		#endregion

		#region Records

		/// <summary>
		/// The id of a record in the app's zone.
		/// </summary>
		protected CKRecordID RecordId(Guid id) => new CKRecordID(id.ToString().ToUpper(), RecordZoneId);

		/// <summary>
		/// A record of the type for each item, under the item's id: the one that the database holds, else a new one, filled by the class's own SetRecord.
		/// </summary>
		protected async Task<List<CKRecord>> NewRecords<TItem>(CKDatabase database, IEnumerable<TItem> items, string recordType, Func<TItem, Guid> id, Action<TItem, CKRecord> setRecord)
		{
			var records = new List<CKRecord>();
			foreach (var item in items)
			{
				var source = new TaskCompletionSource<CKRecord>();
				// A fetch error, or a record of another type under that id, gives a new record. A
				// failed fetch therefore yields a fresh record rather than an error. Ids are the
				// Guid's text in upper case.
				database.FetchRecord(RecordId(id(item)), (held, error) => source.TrySetResult(held?.RecordType == recordType ? held : new CKRecord(recordType, RecordId(id(item)))));
				var record = await source.Task;
				setRecord(item, record);
				records.Add(record);
			}
			return records;
		}

		/// <summary>
		/// Deletes the record of the id from the database; whether it was deleted.
		/// </summary>
		protected Task<bool> DeleteRecordAsync(CKDatabase database, Guid id)
		{
			var source = new TaskCompletionSource<bool>();
			// True only when the delete reports no error. A record that does not exist counts as
			// false.
			database.DeleteRecord(RecordId(id), (recordId, error) => source.TrySetResult(error == null));
			return source.Task;
		}

		#endregion

		#region Errors

		/// <summary>
		/// The result that the error stands for.
		/// </summary>
		protected Error GetCloudKitError(NSError error)
		{
			// No error maps to Error.None.
			if (error == null)
				return Error.None;

			// Codes not listed here map to Error.Error.
			switch ((CKErrorCode)(long)error.Code)
			{
				case CKErrorCode.LimitExceeded:
					return Error.LimitExceeded;
				case CKErrorCode.NetworkFailure:
				case CKErrorCode.NetworkUnavailable:
				case CKErrorCode.ServiceUnavailable:
				case CKErrorCode.ZoneBusy:
					return Error.NetworkIssue;
				default:
					return Error.Error;
			}
		}

		protected Error DecodeError(NSError error) => GetCloudKitError(error);

		protected void DisplayErrorMessage(string message)
		{
			ErrorStatus = message;
			System.Diagnostics.Debug.WriteLine($"CloudKit: {message}");
		}

		protected void DisplayOptrationErrorInformation(NSError error) => DisplayErrorMessage(error.LocalizedDescription);

		/// <summary>
		/// Keeps what the finished query's error says.
		/// </summary>
		protected void OnBatchCompleted(NSError error)
		{
			// Overwritten on every call, so only the latest query's result is kept.
			_Error = (int)GetCloudKitError(error);
			if (error != null)
				DisplayOptrationErrorInformation(error);
		}

		/// <summary>
		/// Null or empty text shows as "-" in the error messages.
		/// </summary>
		protected string FormatString(string value) => string.IsNullOrEmpty(value) ? "-" : value;

		#endregion

		#region Values

		/// <summary>
		/// A record's yes or no: a number, or its text.
		/// </summary>
		protected static bool Coerce(NSObject value) => value is NSNumber number ? number.BoolValue : bool.TryParse(value?.ToString(), out var flag) && flag;

		/// <summary>
		/// A record's moment as the app keeps it: local time, as text.
		/// </summary>
		protected static string GetLocalTimeFromUTC(NSDate date) => date == null ? null : ((DateTime)date).ToLocalTime().ToString(System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>
		/// The app's moment (local time, as text) as a record holds it.
		/// </summary>
		protected static NSDate getUTCDateFromLocalTime(string date) => (NSDate)(DateTime.TryParse(date, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var value) ? value : DateTime.Now).ToUniversalTime();

		/// <summary>
		/// Booleans are stored as NSNumber; Coerce and the readers turn them back with BoolValue.
		/// </summary>
		protected static NSNumber getBoolNumberFrom(bool value) => NSNumber.FromBoolean(value);

		#endregion
	}
}
