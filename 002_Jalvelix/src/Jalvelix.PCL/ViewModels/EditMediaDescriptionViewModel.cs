/*
 * Edits a media item's description on its own page. The text is held in Description, which starts
 * from the item's value. It is written back only when Save runs. Save then stores the item, shows
 * the text in the parent swipe page's Message and pops the page on the main thread.
 */
using Jalvelix.IContracts;
using FormsToolkit;
using System.ComponentModel;
using Jalvelix.Models;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Jalvelix.ViewModels
{
    public class EditMediaDescriptionViewModel : ViewModelBase
    {
        INavigation _Navigation;
        IMediaAgent _MediaAgent;
        MediaItem _Media;
        MediaSwipePageViewModel _Parent;
        string _Description;

        public MediaItem Media { get => _Media; set { _Media = value; OnPropertyChanged("Media"); } }
        public string Description { get => _Description; set { _Description = value; OnPropertyChanged("Description"); } }

        public EditMediaDescriptionViewModel(INavigation navigation, IMediaAgent mediaAgent, MediaSwipePageViewModel parent, MediaItem media)
        {
            _Navigation = navigation;
            _MediaAgent = mediaAgent;
            _Parent = parent;
            _Media = media;
            // This is a working copy, so edits land here first. Leaving the page without Save
            // keeps the item's own description unchanged.
            _Description = media.Description;

            SaveCommand = new Command(OnSave);
        }

        public ICommand SaveCommand { get; }

        /// <summary>
        /// Saves the description, shows it under the media and closes the page.
        /// </summary>
        async void OnSave()
        {
            // The text is copied into the item before the update, so the stored item carries the
            // new description.
            _Media.Description = _Description;
            await _MediaAgent.UpdateMediaAsync(_Media, false);
            _Parent.Message = _Description;

            await Device.InvokeOnMainThreadAsync(() => _Navigation.PopAsync());
        }
    }
}
