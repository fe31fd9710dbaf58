using System;
using CloudKit;
using UIKit;
using Jalvelix.iOS;

namespace Jalvelix.iOS.CloudKit
{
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
			this.DB = (AppDelegate)UIApplication.SharedApplication.Delegate;
		}
	}
}
