using System.ComponentModel;
using Jalvelix;
using Jalvelix.Repositories;

namespace Jalvelix.Models {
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
    }
}
