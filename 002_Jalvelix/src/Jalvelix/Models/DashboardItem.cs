using System;
using Xamarin.Forms;
using Jalvelix.Validation;
using Jalvelix.ViewModels;

namespace Jalvelix.Models {
	/// <summary>
	/// The dashboard's summary of a vehicle: its name, its Id, its total expenses, the period and
	/// its image.
	/// </summary>
	public class DashboardItem : TrackableObject 
	{
		string _PrimaryVehicle;
		Guid _VehicleId;
		string _TotalExpenses;
		string _Period;
		string _ImagePath;
		string _ImageFullPath;

		public string PrimaryVehicle {
			get { return _PrimaryVehicle; }
			set {
				if (_PrimaryVehicle != value) {
					_PrimaryVehicle = value;
				}
			}
		}
		public Guid VehicleId {
			get { return _VehicleId; }
			set {
				if (_VehicleId != value) {
					_VehicleId = value;
				}
			}
		}
		/// <summary>
		/// TotalExpenses holds text, whereas the category totals below are decimals.
		/// </summary>
		public string TotalExpenses {
			get { return _TotalExpenses; }
			set {
				if (_TotalExpenses != value) {
					_TotalExpenses = value;
				}
			}
		}
		public string Period {
			get { return _Period; }
			set {
				if (_Period != value) {
					_Period = value;
				}
			}
		}
		public string ImagePath {
			get { return _ImagePath; }
			set {
				if (_ImagePath != value) {
					_ImagePath = value;
				}
			}
		}
		public string ImageFullPath {
			get { return _ImageFullPath; }
			set {
				if (_ImageFullPath != value) {
					_ImageFullPath = value;
				}
			}
		}

		#region Totals

		/// <summary>
		/// 1 where the dashboard's summary holds no expense, else 0.
		/// </summary>
		public int DashboardCode { get; set; }

		/// <summary>
		/// The totals of the dashboard's categories.
		/// </summary>
		public decimal Maintenance { get; set; }
		/// <summary>
		/// Fuel through Installment are category totals like Maintenance, and nothing in this class
		/// sums them into TotalExpenses.
		/// </summary>
		public decimal Fuel { get; set; }
		public decimal AutoPart { get; set; }
		public decimal AutoWash { get; set; }
		public decimal Rental { get; set; }
		public decimal Parking { get; set; }
		public decimal TollWay { get; set; }
		public decimal Other { get; set; }
		public decimal Installment { get; set; }

		#endregion

		#region Date

		/// <summary>
		/// The vehicle of a day's expenses, their amount, who added them and the job the vehicle did; this app
		/// records neither a person nor a job.
		/// </summary>
		public VehicleItem Vehicle { get; set; }
		/// <summary>
		/// Amount is text, not a number.
		/// </summary>
		public string Amount { get; set; }
		public string AddedBy { get; set; }
		public string VehicleJobName { get; set; }

		#endregion
    }
}
