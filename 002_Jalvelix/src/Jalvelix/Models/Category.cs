using System.ComponentModel;
using System.Threading.Tasks;
using Jalvelix;
using Jalvelix.Repositories;
using Jalvelix.Enums;

namespace Jalvelix.Models {
    /// <summary>
    /// A category that also serves as a filter of scheduled services.
    /// </summary>
    public class Category : INotifyPropertyChanged 
	{
		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
		}

		bool _IsFiltered;
		bool _IsEnabled;

		public string Name { get; set; }
		public bool IsGame { get; set; }
		public int GameType { get; set; }
        public int Id { get; set; }
		public string Color { get; set; }

		public bool IsFiltered {
			get { return _IsFiltered; }
			set {
				if (_IsFiltered != value) {
					_IsFiltered = value;
					OnPropertyChanged ("IsFiltered");
				}
			}
		}
		public bool IsEnabled {
			get { return _IsEnabled; }
			set {
				if (_IsEnabled != value) {
					_IsEnabled = value;
					OnPropertyChanged ("IsEnabled");
				}
			}
		}

		#region The scheduled services' filters

		ServiceFilterType _Enum;
		bool _IsTrue;
		string _TextColor;
		bool _UnsavedBaseline;
		bool _UnsavedChangeHandled;

		/// <summary>
		/// The scheduled services that the filter lets through.
		/// </summary>
		public ServiceFilterType Enum {
			get { return _Enum; }
			set {
				// Unlike IsTrue, this setter notifies on every set, even when the value is
				// unchanged.
				_Enum = value;
				OnPropertyChanged ("Enum");
			}
		}

		/// <summary>
		/// The person's choice of the filter.
		/// </summary>
		public bool IsTrue {
			get { return _IsTrue; }
			set {
				if (_IsTrue != value) {
					_IsTrue = value;
					OnPropertyChanged ("IsTrue");
				}
			}
		}

		public string TextColor {
			get { return _TextColor; }
			set {
				_TextColor = value;
				OnPropertyChanged ("TextColor");
			}
		}

		/// <summary>
		/// Whether the filter is on.
		/// </summary>
		public bool UnsavedBaseline {
			get { return _UnsavedBaseline; }
			set {
				if (_UnsavedBaseline != value) {
					_UnsavedBaseline = value;
					OnPropertyChanged ("UnsavedBaseline");
				}
			}
		}

		/// <summary>
		/// Set when the person has turned the filter on or off, for the view model to handle.
		/// </summary>
		public bool UnsavedChangeHandled {
			get { return _UnsavedChangeHandled; }
			set {
				// This setter notifies on every set, even when the value is unchanged.
				_UnsavedChangeHandled = value;
				OnPropertyChanged ("UnsavedChangeHandled");
			}
		}

		/// <summary>
		/// ID is Id widened to a nullable int, so it is never null.
		/// </summary>
		public int? ID => Id;

		public ServiceFilterType Filter => Enum;

		/// <summary>
		/// Whether the filter is the one chosen.
		/// </summary>
		public bool IsSelected { get; set; }

		public string TabLabel { get; set; }

		public bool ShowPastDueIcon { get; set; }

		/// <summary>
		/// The person's change has been handled.
		/// </summary>
		public void ResetStateHandlerStatus ()
		{
			// Sets the field directly, so no UnsavedChangeHandled notice is raised.
			_UnsavedChangeHandled = false;
		}

		/// <summary>
		/// Shows the filter chosen: its name, what it lets through and its colours.
		/// </summary>
		public Task ToggleFile (Category category)
		{
			// A null category throws NullReferenceException. Enum and TextColor raise their own
			// notices, but Name and Color do not, so Name is announced by hand after the copy and
			// Color never is.
			Name = category.Name;
			Enum = category.Enum;
			Color = category.Color;
			TextColor = category.TextColor;
			OnPropertyChanged ("Name");
			// The work is synchronous, and the returned Task has already completed.
			return Task.CompletedTask;
		}

		#endregion
    }
}
