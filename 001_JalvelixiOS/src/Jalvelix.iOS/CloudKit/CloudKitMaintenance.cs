using Jalvelix.iOS;
using CloudKit;

namespace Jalvelix.iOS.CloudKit
{
	/// <summary>
	/// A CLoudKit maintenance API to perform various CloudKit performance improving and data integrity,
	/// validation, review methods.
	/// </summary>
	public class CloudKitMaintenance : CloudKitBase, Jalvelix.IContracts.ICloudKitMaintenance
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CloudKitMaintenance"/>
		/// CloudKit Maintenance object.
		/// </summary>

		public CloudKitMaintenance()
		{
		}

	}
}
