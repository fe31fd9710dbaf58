/*
 * Backs a popup that edits a media item's caption. Save stores the item through the media agent,
 * passes that same item to the parent view model, and then pops the page. Close only pops the
 * page. Both handlers pop on the main thread and then wait one second before they finish.
 */
using Jalvelix.IContracts;
using System;
using FormsToolkit;
using System.Diagnostics;
using Jalvelix.Models;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Windows.Input;

namespace Jalvelix.ViewModels
{
    public class EditMediaCaptionViewModel : ViewModelBase
    {
        INavigation _Navigation;
        IMediaAgent _MediaAgent;
        MediaItem _Media;
        ICommand saveCommand, closeCommand;
        IUpdatableViewModel _Parent;

        public MediaItem Media { get => _Media; set { _Media = value; OnPropertyChanged("Media"); } }

        public ICommand SaveCommand { get; }
        public ICommand CloseCommand { get; }

        public EditMediaCaptionViewModel(INavigation navigation, IMediaAgent mediaAgent, IUpdatableViewModel parent, MediaItem media)
        {
            _Navigation = navigation;
            _MediaAgent = mediaAgent;
            _Parent = parent;
            _Media = media;

            SaveCommand = new Command(OnSave);
            CloseCommand = new Command(OnClosePopup);
        }

        /// <summary>
        /// Nothing awaits this async void handler, so the command cannot tell when it ends or
        /// whether it failed. The parent is told only after the update has completed, so it never
        /// shows a caption that was not saved.
        /// </summary>
        async void OnSave()
        {
            await _MediaAgent.UpdateMediaAsync(_Media, false);
            Debug.WriteLine("Caption updated for media id = {0}", _Media.MediaId);
            _Parent.UpdateMediaCaption(_Media);

            await Device.InvokeOnMainThreadAsync(() => _Navigation.PopAsync()); //Hide the Popup
            await Task.Delay(TimeSpan.FromMilliseconds(1000)); //Wait for the popup to disappear
        }

        async void OnClosePopup()
        {
            await Device.InvokeOnMainThreadAsync(() => _Navigation.PopAsync()); //Hide the Popup
            await Task.Delay(TimeSpan.FromMilliseconds(1000)); //Wait for the popup to disappear
        }
    }
}
