/*
 * Drives a swipeable viewer over a list of media items. The constructor copies the given items
 * into MediaBag and selects the starting item through ConfigureCurrentMediaItem, which sets Media,
 * the caption and the message text. For photos it also checks whether the file exists in the file
 * service's directory. When the file is missing, the user is asked to confirm a download, which
 * fetches the item again through the media agent, swaps it into MediaBag on the main thread and
 * records it in ChangedMediaItems. UpdateSnapshot and UpdateMediaCaption pass items, an index and
 * the CellItemChanged handler to the ICellUpdatable given by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;
using Jalvelix.Helpers;
using Xamarin.Forms;
using Jalvelix.Models;
using System.Windows.Input;
using System.Threading.Tasks;
using System.Threading;
using Color = Xamarin.Forms.Color;

namespace Jalvelix.ViewModels
{
    public class MediaSwipePageViewModel : ViewModelBase, IUpdatableViewModel
    {
        /// <summary>
        /// Never raised here; its current delegate value is passed along with every UpdateSnapshot
        /// call to the ICellUpdatable, so that object can invoke whatever handlers were subscribed
        /// at the time of the call.
        /// </summary>
        public event EventHandler<List<ChangedMediaItem>> CellItemChanged;
        /// <summary>
        /// Supplies the confirm dialog, error reporting and snapshot updates;
        /// ConfigureCurrentMediaItem has a separate branch for when it is null.
        /// </summary>
        private ICellUpdatable _UpdatableViewModel;
        private INavigation _Navigation;
        private IMediaAgent _MediaAgent;
        private ObservableRangeCollection<MediaItem> _MediaBag;
        private bool _CanShowMedia;
        private string _MediaCaption;
        private MediaItem _Media;
        private string _Message;
        private bool _CanNavigateToSelectedMedia;
        private IFileService _FileService;
        /// <summary>
        /// Lookups below pick the first entry of the wanted subtype, so any later entry of the same
        /// type is never found by them.
        /// </summary>
        private List<ChangedMediaItem> _ChangedMediaItems;
        private ICommand photoCommand;
        private Color txtColor;

        public MediaItem Media { get => _Media; set => SetProperty(ref _Media, value); }

        public string Message { get => _Message; set => SetProperty(ref _Message, value); }

        /// <summary>
        /// These setters write the field directly instead of going through SetProperty as Media,
        /// Message and MediaCaption do.
        /// </summary>
        public bool CanNavigateToSelectedMedia { get => _CanNavigateToSelectedMedia; set => _CanNavigateToSelectedMedia = value; }
        /// <summary>
        /// Set-only; the constructor uses it to store the service resolved through
        /// DependencyService.
        /// </summary>
        private IFileService FileService { set => _FileService = value; }
        public List<ChangedMediaItem> ChangedMediaItems { get => _ChangedMediaItems; set => _ChangedMediaItems = value; }
        public bool CanShowMedia
        {
            get => _CanShowMedia;
            set { _CanShowMedia = value; }
        }

        public ObservableRangeCollection<MediaItem> MediaBag
        {
            get => _MediaBag;
            set { _MediaBag = value; }
        }

        public Color TextColor { set => txtColor = value; }

        public string MediaCaption
        {
            get => _MediaCaption;
            set
            {
                SetProperty(ref _MediaCaption, value);
            }
        }

        /// <summary>
        /// MediaBag and the file service must be assigned before ConfigureCurrentMediaItem runs,
        /// because it reads both. If media is not in photos, IndexOf returns -1, no item is
        /// selected, Media stays null and CanShowMedia becomes false. ConfigureCurrentMediaItem is
        /// async void, so the constructor returns before any dialog or fetch it starts has
        /// finished.
        /// </summary>
        public MediaSwipePageViewModel(
            ICellUpdatable vm,
            IEnumerable<MediaItem> photos, 
            MediaItem media,
            INavigation navigation,
            IMediaAgent mediaAgent,
            Pages.MediaSwipePage page)
        {
            _UpdatableViewModel = vm;
            _Navigation = navigation;
            _MediaAgent = mediaAgent;
            FileService = DependencyService.Get<IFileService>();
            ChangedMediaItems = new List<ChangedMediaItem>();
            MediaBag = new ObservableRangeCollection<MediaItem>(photos);

         // The command parameter must be an int that is a valid index into MediaBag.
         photoCommand = new Command<int>(ExecutePhotoAsync);

            ConfigureCurrentMediaItem(_MediaBag.IndexOf(media));

        }
        public ICommand PhotoCommand { get => photoCommand; }

        /// <summary>
        /// Builds the expected local path from the file directory and the item's file name. Only
        /// when no file exists there does it ask whether to download; an existing file leads to no
        /// action.
        /// </summary>
        async void ExecutePhotoAsync(int photoIndex)
        {
            string localFilePath = System.IO.Path.Combine(_FileService.GetFileDirectory(), _MediaBag[photoIndex].FileName);

            if (!System.IO.File.Exists(localFilePath))
            {
                if (await _UpdatableViewModel.Confirm("Not Downloaded", "This picture has not been downloaded yet", "Download", "Cancel"))
                {
                    await downloadTappedmedia(photoIndex);
                }
            }
        }

        /// <summary>
        /// errorNumber records the last step reached, so the catch at the end can report roughly
        /// where a failure happened. A negative index leaves Media at whatever it held before
        /// instead of clearing it.
        /// </summary>
        public async void ConfigureCurrentMediaItem(int index)
        {
            int errorNumber = 0;
            try
            {
                errorNumber = 5;
                if (index >= 0)
                {
                    Media = _MediaBag[index];
                    MediaCaption = _Media.Name;
                    errorNumber = 6;
                }
                errorNumber = 8;

                // Nothing in this method sets CanShowMedia back to true; it only turns false when
                // no item is selected.
                if (this._Media == null)
                {
                    CanShowMedia = false;
                }
                else
                {
                    errorNumber = 9;
                    // Both length branches assign the full text, so a 300-character text and a
                    // 20-character one are shown the same way. Null or empty text clears the
                    // message.
                    if (_Media.TextContent != null && _Media.TextContent.Length > 0)
                    {
                        errorNumber = 10;
                        if (_Media.TextContent.Length > 280)
                        {
                            errorNumber = 11;
                            Message = _Media.TextContent;
                        }
                        else
                        {
                            errorNumber = 12;
                            Message = _Media.TextContent;
                        }
                    }
                    else
                    {
                        Message = string.Empty;
                    }
                    errorNumber = 13;
                    if (_Media != null && _Media.MediaType == Jalvelix.Models.eMediaType.Photo)
                    {
                        // Reads MediaBag by index again rather than using Media, so a negative
                        // index combined with a Media kept from an earlier call throws here and is
                        // reported by the catch.
                        string localFilePath = System.IO.Path.Combine(_FileService.GetFileDirectory(), _MediaBag[index].FileName);
                        ChangedContentMediaItem currentChangedMediaItem = null;
                        errorNumber = 14;
                        if (!System.IO.File.Exists(localFilePath))
                        {
                            errorNumber = 15;
                            // When a bottom-content change has been recorded, the missing file is
                            // reported as an error carrying that entry's exception instead of a
                            // download being offered.
                            ChangedBottomContentMediaItem changedBottomContentMediaItem = this._ChangedMediaItems.Where(x => x is ChangedBottomContentMediaItem).FirstOrDefault() as ChangedBottomContentMediaItem;
                            if (changedBottomContentMediaItem != null)
                            {
                                errorNumber = 16;
                                await _UpdatableViewModel.ShowErrorAsync($"loading photo {index} (1 of 2).  Description - Media File does not exist locally but BottomContentChanged was true.", changedBottomContentMediaItem.ChangeException);
                            }
                            else
                            {
                                errorNumber = 17;
                                // With an ICellUpdatable present the user decides about the
                                // download. Without one, the item is fetched directly, and the
                                // entry built for it stays in a local variable rather than being
                                // added to _ChangedMediaItems.
                                if (_UpdatableViewModel != null)
                                {
                                    errorNumber = 18;
                                    if (await _UpdatableViewModel.Confirm("Not Downloaded", "This picture has not been downloaded yet", "Download", "Cancel"))
                                    {
                                        errorNumber = 19;
                                        await downloadTappedmedia(index);
                                    }
                                }
                                else
                                {
                                    errorNumber = 20;
                                    currentChangedMediaItem = this._ChangedMediaItems.Where(x => x is ChangedContentMediaItem).FirstOrDefault() as ChangedContentMediaItem;
                                    if (currentChangedMediaItem == null && _MediaAgent != null)
                                    {
                                        errorNumber = 21;
                                        currentChangedMediaItem = new ChangedContentMediaItem()
                                        {
                                            CurrentIndex = index,
                                            MyContentHasChanged = false,
                                            NewImageMediaItem = null,
                                        };
                                        errorNumber = 22;
                                        var changedImage = await _MediaAgent.GetSingleMediaAsync(_Media.MediaId);
                                        if (changedImage != null)
                                        {
                                            errorNumber = 23;
                                            currentChangedMediaItem.MyContentHasChanged = true;
                                            errorNumber = 24;
                                            currentChangedMediaItem.NewImageMediaItem = changedImage;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The file exists locally, so the item is refreshed from the media
                            // agent in the background, and only if no content-change entry exists
                            // yet.
                            errorNumber = 16;
                            if (_MediaAgent != null)
                            {
                                errorNumber = 17;
                                currentChangedMediaItem = this._ChangedMediaItems.Where(x => x is ChangedContentMediaItem).FirstOrDefault() as ChangedContentMediaItem;
                                if (currentChangedMediaItem == null)
                                {
                                    errorNumber = 18;
                                    currentChangedMediaItem = new ChangedContentMediaItem()
                                    {
                                        CurrentIndex = index,
                                        MyContentHasChanged = false,
                                        NewImageMediaItem = null,
                                    };
                                    errorNumber = 19;
                                    // The task is not awaited, so the method carries on at once.
                                    // On a non-null result, the entry is filled and appended to
                                    // _ChangedMediaItems from the worker thread. A failed fetch is
                                    // swallowed and the task yields false.
                                    Task<bool> responseFromListChange =
                                            Task.Run(async () =>
                                            {
                                                try
                                                {

                                                    var changedImage = await _MediaAgent.GetSingleMediaAsync(_Media.MediaId);
                                                    if (changedImage != null)
                                                    {
                                                        errorNumber = 20;
                                                        currentChangedMediaItem.MyContentHasChanged = true;
                                                        errorNumber = 21;
                                                        currentChangedMediaItem.NewImageMediaItem = changedImage;
                                                        errorNumber = 22;
                                                        this._ChangedMediaItems.Add(currentChangedMediaItem);
                                                        errorNumber = 23;
                                                        return true;
                                                    }

                                                }
                                                catch (Exception e)
                                                {
                                                }
                                                return false;

                                            });
                                }
                            }
                        }
                        errorNumber = 24;
                    }
                    errorNumber = 25;
                    // Video items get no handling here beyond the step marker.
                    if (_Media.MediaType == Jalvelix.Models.eMediaType.Video)
                    {
                        errorNumber = 26;
                    }

                }
                errorNumber = 15;

            }
            catch (Exception e)
            {
                // Reports the index, the exception message and the step number. For example, a
                // fetch failing after step 22 in the direct branch reads "Error Number 22".
                await _UpdatableViewModel.ShowErrorAsync($"loading photo {index} (2 of 2).  Description - {e.Message}.  Error Number {errorNumber}.", e);
            }

        }
        /// <summary>
        /// Returns immediately and clears the caption on a background thread after 700 ms. A
        /// caption set within that window, say by UpdateMediaCaption 300 ms later, is cleared as
        /// well.
        /// </summary>
        public void ResetMediaCaption()
        {
              Task.Run(async ()=>
            {
                try
                {
                   
                    string clearCaption = string.Empty;
                    await Task.Delay(TimeSpan.FromMilliseconds(700), CancellationToken.None);
                    MediaCaption = clearCaption;
                }
                catch(Exception e)
                {

                }
                return;

            });
        }
        /// <summary>
        /// Finds the position of the current item by MediaId; First throws if no item in MediaBag
        /// has that id. It then sends one or two neighbours, always paired with the current item's
        /// index rather than the neighbour's own.
        /// </summary>
        public async void UpdateSnapshot()
        {
            var indexOfCurrentMedia = _MediaBag.Select((value, index) => new { value.MediaId, index })
                                        .Where(x => x.MediaId == _Media.MediaId).Select(x => x.index)
                                        .First();
            // Position 0 wraps around to the last item. In a bag of 5, position 0 sends item 4,
            // position 4 sends item 3, and position 2 sends item 3 and then item 1. In a bag of
            // one, the item is sent as its own neighbour.
            if (indexOfCurrentMedia == 0)
            {
               _UpdatableViewModel.UpdateSnapshot(_MediaBag.Last(), indexOfCurrentMedia, this.CellItemChanged);
            }
            else if (indexOfCurrentMedia == _MediaBag.Count-1)
            {
                _UpdatableViewModel.UpdateSnapshot(_MediaBag[indexOfCurrentMedia-1], indexOfCurrentMedia, this.CellItemChanged);
            }
            else 
            {
                _UpdatableViewModel.UpdateSnapshot(_MediaBag[indexOfCurrentMedia + 1], indexOfCurrentMedia, this.CellItemChanged);
                _UpdatableViewModel.UpdateSnapshot(_MediaBag[indexOfCurrentMedia-1], indexOfCurrentMedia, this.CellItemChanged);
            }
        }

        /// <summary>
        /// Shows the caption saved for the media, here and on the page of the vehicle's photos.
        /// </summary>
        public void UpdateMediaCaption(MediaItem media)
        {
            // If media is not found in MediaBag, IndexOf gives -1 and that is passed as the index.
            MediaCaption = media.Name;
            _UpdatableViewModel.UpdateSnapshot(media, _MediaBag.IndexOf(media), CellItemChanged);
        }

        /// <summary>
        /// Replaces the item at mediaIndex with a freshly fetched copy. The fetch runs in a
        /// Task.Run that is not awaited, so the returned task finishes before the fetch does, and a
        /// failed fetch is swallowed with a false result. The outer catch only sees errors raised
        /// while starting that work.
        /// </summary>
        async Task downloadTappedmedia(int mediaIndex)
        {
            MediaItem media = _MediaBag[mediaIndex];
            try
            {
                if (_MediaAgent != null)
                {

                    Task<bool> responseFromListChange =
                            Task.Run(async () =>
                            {
                                try
                                {

                                    var changedImage = await _MediaAgent.GetSingleMediaAsync(media.MediaId);
                                    if (changedImage != null)
                                    {
                                        // Reassigns the captured local, so the entry below stores
                                        // the fetched copy rather than the item read from
                                        // MediaBag.
                                        media = changedImage;
                                        // Both branches share a single content-change entry, which
                                        // is created on the first download and overwritten
                                        // afterwards. Downloading index 3 and then index 5 leaves
                                        // one entry holding index 5 and item 5's new copy.
                                        ChangedContentMediaItem changedMediaItem = _ChangedMediaItems.Where(x => x is ChangedContentMediaItem).FirstOrDefault() as ChangedContentMediaItem;
                                        if (changedMediaItem == null)
                                        {
                                            changedMediaItem = new ChangedContentMediaItem();
                                            // The bag swap is posted to the main thread because
                                            // MediaBag is an observable collection, while this
                                            // code runs on a worker thread.
                                            Device.BeginInvokeOnMainThread(() => _MediaBag[mediaIndex] = changedImage);
                                            changedMediaItem.NewImageMediaItem = media;
                                            changedMediaItem.CurrentIndex = mediaIndex;
                                            changedMediaItem.MyContentHasChanged = true;
                                            _ChangedMediaItems.Add(changedMediaItem);
                                        } 
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(() => _MediaBag[mediaIndex] = changedImage);
                                            changedMediaItem.NewImageMediaItem = media;
                                            changedMediaItem.CurrentIndex = mediaIndex;
                                            changedMediaItem.MyContentHasChanged = true;
                                        }
                                        return true;
                                    }

                                }
                                catch (Exception e)
                                {
                                }
                                return false;

                            });
                }

            }
            catch (Exception e)
            {
                await _UpdatableViewModel.ShowErrorAsync(e);
            }
        }
    }
}
