/*
 * Holds one menu entry's name, menu type and text colour; the setters skip equal values but raise
 * no change notice.
 */
using Jalvelix.Enums;
using Jalvelix.Validation;
using Xamarin.Forms;
using Jalvelix.ViewModels;

namespace Jalvelix.Models {
    public class AppMenuItem : TrackableObject 
	{
		string _Name;
		MenuType _MenuType;

		public string Name {
			get { return _Name; }
			set {
				if (_Name != value) {
					_Name = value;
				}
			}
		}

		public MenuType MenuType {
			get { return _MenuType; }
			set {
				if (_MenuType != value) {
					_MenuType = value;
				}
			}
		}

		public Color TextColor {get; set;}
    }
}
