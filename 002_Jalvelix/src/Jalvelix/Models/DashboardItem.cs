using System;
using Xamarin.Forms;
using Jalvelix.Validation;
using Jalvelix.ViewModels;

namespace Jalvelix.Models {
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
    }
}
