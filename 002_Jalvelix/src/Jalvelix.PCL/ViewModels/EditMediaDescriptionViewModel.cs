using Jalvelix.IContracts;
using FormsToolkit;
using System.ComponentModel;
using Jalvelix.Models;
using Jalvelix.Util;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class EditMediaDescriptionViewModel : ViewModelBase
    {
        INavigation _Navigation;
        IMediaAgent _MediaAgent;
        MediaItem _Media;
        MediaSwipePageViewModel _Parent;
        string _Description;

        public MediaItem Media { set { _Media = value; OnPropertyChanged("Media"); } }
        public string Description { set { _Description = value; OnPropertyChanged("Description"); } }

        public EditMediaDescriptionViewModel(INavigation navigation, IMediaAgent mediaAgent, MediaSwipePageViewModel parent, MediaItem media)
        {
            _Navigation = navigation;
            _MediaAgent = mediaAgent;
            _Parent = parent;
            _Media = media;
        }
    }
}
