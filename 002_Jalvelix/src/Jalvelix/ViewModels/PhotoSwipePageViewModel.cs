/*
 * Backs a swipeable photo viewer over a media list, tracking the shown position in CurrentPhoto
 * and the shown item in Photo. SetCurrentPhoto reads the item at CurrentPhoto. For a photo whose
 * file is missing under the file service directory, it prompts through the ICellUpdatable and can
 * refetch the item through the media agent. Refetched items replace their MediaBag slot on the
 * main thread and are logged in ChangedMediaItems as a ChangedContentMediaItem, while errors go to
 * ShowErrorAsync. UpdateMediaCaption writes an edited item back into the bag and forwards it to
 * the ICellUpdatable.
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
using Color = Xamarin.Forms.Color;

namespace Jalvelix.ViewModels
{
    public class PhotoSwipePageViewModel : ViewModelBase, IUpdatableViewModel
    {
        private ICellUpdatable _UpdatableViewModel;
        private INavigation _Navigation;
        private IMediaAgent _MediaAgent;
        private ObservableRangeCollection<MediaItem> _MediaBag;
        /// <summary>
        /// SetCurrentPhoto reads this field, so it must be set before each call. Changing
        /// CurrentPhoto alone reloads nothing.
        /// </summary>
        private int _CurrentPhoto;
        private bool _CanShowMedia;
        private MediaItem _Photo;
        private IFileService _FileService;
        private List<ChangedMediaItem> _ChangedMediaItems;
        private ICommand photoCommand;
        private Color txtColor;

        /// <summary>
        /// Photo, CurrentPhoto, CanShowMedia and MediaBag assign their fields without calling
        /// SetProperty or OnPropertyChanged.
        /// </summary>
        public MediaItem Photo { get => _Photo; set => _Photo = value; }
        private IFileService FileService { set => _FileService = value; }
        public List<ChangedMediaItem> ChangedMediaItems { get => _ChangedMediaItems; set => _ChangedMediaItems = value; }
        public int CurrentPhoto {
            get => _CurrentPhoto;
            set { _CurrentPhoto = value; }
        }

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

        public PhotoSwipePageViewModel(
            ICellUpdatable vm,
            IEnumerable<MediaItem> photos,
            MediaItem photo,
            INavigation navigation,
            IMediaAgent mediaAgent,
            Pages.PhotoSwipePage page)
        {
            _UpdatableViewModel = vm;
            _Navigation = navigation;
            _MediaAgent = mediaAgent;
            FileService = DependencyService.Get<IFileService>();
            ChangedMediaItems = new List<ChangedMediaItem>();
            MediaBag = new ObservableRangeCollection<MediaItem>(photos);
            // This is -1 when photo is not in the list; SetCurrentPhoto then leaves Photo null and
            // turns CanShowMedia off.
            CurrentPhoto = _MediaBag.IndexOf(photo);

            // SetCurrentPhoto is async void and runs before the command is created. It returns at
            // its first await, so the constructor never waits for a prompt or fetch.
            SetCurrentPhoto();
            photoCommand = new Command<int>(ExecutePhotoAsync);

        }
        public ICommand PhotoCommand { get => photoCommand; }

        /// <summary>
        /// Tap handler bound through PhotoCommand. It prompts and downloads only when the item's
        /// local file is missing, and an existing file makes the tap do nothing.
        /// </summary>
        async void ExecutePhotoAsync(int photoIndex)
        {
            string localFilePath = System.IO.Path.Combine(_FileService.GetFileDirectory(), _MediaBag[photoIndex].FileName);

            if (!System.IO.File.Exists(localFilePath))
            {
               if (await _UpdatableViewModel.Confirm("Not Downloaded", "This picture has not been downloaded yet", "Download", "Cancel"))
                {
                    await downloadTappedPhoto(photoIndex);
                }
            }
        }

        /// <summary>
        /// No caption or message is set here, and failures reach ShowErrorAsync with the bare
        /// exception and no step number.
        /// </summary>
        public async void SetCurrentPhoto()
        {
            MediaItem media = null;
            try
            {

                // A negative position leaves media null even if an earlier call set _Photo.
                // CanShowMedia then goes false while Photo keeps its old item.
                if (_CurrentPhoto >= 0)
                {
                    media = _MediaBag[_CurrentPhoto];
                    _Photo = media;
                }


                // Items that are neither null nor photos fall through with no further work.
                if (media == null)
                {
                    CanShowMedia = false;
                }
                else if (media.MediaType == Jalvelix.Models.eMediaType.Photo)
                {
                    string localFilePath = System.IO.Path.Combine(_FileService.GetFileDirectory(), media.FileName);
                    ChangedContentMediaItem currentChangedMediaItem = null;
                    if (!System.IO.File.Exists(localFilePath))
                    {
                        // If a ChangedBottomContentMediaItem has been logged, the missing file
                        // becomes an error carrying that item's ChangeException, with no prompt.
                        ChangedBottomContentMediaItem changedBottomContentMediaItem = this._ChangedMediaItems.Where(x => x is ChangedBottomContentMediaItem).FirstOrDefault() as ChangedBottomContentMediaItem;
                        if (changedBottomContentMediaItem != null)
                        {
                            await _UpdatableViewModel.ShowErrorAsync("Media File does not exist locally but BottomContentChanged was true.", changedBottomContentMediaItem.ChangeException);
                        }
                        else
                        {
                            // Cancel leaves the bag and Photo untouched; Download passes the same
                            // position to downloadTappedPhoto.
                            if (_UpdatableViewModel != null)
                            {
                                if (await _UpdatableViewModel.Confirm("Not Downloaded", "This picture has not been downloaded yet", "Download", "Cancel"))
                                {
                                    await downloadTappedPhoto(_CurrentPhoto);
                                }
                            }
                            else
                            {
                                // Without an ICellUpdatable, the fetch is awaited here and
                                // replaces Photo. The record stays local and MediaBag is
                                // unchanged.
                                currentChangedMediaItem = this._ChangedMediaItems.Where(x => x is ChangedContentMediaItem).FirstOrDefault() as ChangedContentMediaItem;
                                if (currentChangedMediaItem == null && _MediaAgent != null)
                                {
                                    currentChangedMediaItem = new ChangedContentMediaItem()
                                    {
                                        CurrentIndex = _CurrentPhoto,
                                        MyContentHasChanged = false,
                                        NewImageMediaItem = null,
                                    };
                                    var changedImage = await _MediaAgent.GetSingleMediaAsync(media.MediaId);
                                    if (changedImage != null)
                                    {
                                        _Photo = changedImage;
                                        currentChangedMediaItem.MyContentHasChanged = true;
                                        currentChangedMediaItem.NewImageMediaItem = changedImage;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // The file is local, so only a background refresh runs, and only while no
                        // ChangedContentMediaItem is logged yet.
                        if (_MediaAgent != null)
                        {
                            currentChangedMediaItem = this._ChangedMediaItems.Where(x => x is ChangedContentMediaItem).FirstOrDefault() as ChangedContentMediaItem;
                            if (currentChangedMediaItem == null)
                            {
                                currentChangedMediaItem = new ChangedContentMediaItem()
                                {
                                    CurrentIndex = _CurrentPhoto,
                                    MyContentHasChanged = false,
                                    NewImageMediaItem = null,
                                };
                                // This task is not awaited. When the agent returns an item, Photo
                                // is replaced and the record logged from a pool thread, while a
                                // null result or any exception gives false and changes nothing.
                                Task<bool> responseFromListChange =
                                        Task.Run(async () =>
                                        {
                                            try
                                            {

                                                var changedImage = await _MediaAgent.GetSingleMediaAsync(media.MediaId);
                                                if (changedImage != null)
                                                {
                                                    _Photo = changedImage;
                                                    currentChangedMediaItem.MyContentHasChanged = true;
                                                    currentChangedMediaItem.NewImageMediaItem = changedImage;
                                                    this._ChangedMediaItems.Add(currentChangedMediaItem);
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
                }

            }
            catch (Exception e)
            {
                await _UpdatableViewModel.ShowErrorAsync(e);
            }

        }

        /// <summary>
        /// Shows the caption saved for the photo, here and on the page of the vehicle's photos.
        /// </summary>
        public void UpdateMediaCaption(MediaItem media)
        {
            // An item that IndexOf cannot find leaves the bag unchanged but is still forwarded
            // with index -1. The handler argument is null here.
            var index = _MediaBag.IndexOf(media);
            if (index >= 0)
                _MediaBag[index] = media;
            _UpdatableViewModel.UpdateSnapshot(media, index, null);
        }

        /// <summary>
        /// The slot is read before the try, so an out-of-range index throws to the caller. The
        /// fetch runs unawaited, so only a failure while starting it reaches ShowErrorAsync.
        /// </summary>
        private async Task downloadTappedPhoto(int photoIndex)
        {
            MediaItem media = _MediaBag[photoIndex];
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
                                        media = changedImage;
                                        // Reuses the first logged ChangedContentMediaItem,
                                        // overwriting its index and item, and adds a new record
                                        // only when none exists. Photo itself is not updated by
                                        // this path.
                                        ChangedContentMediaItem changedMediaItem = _ChangedMediaItems.Where(x => x is ChangedContentMediaItem).FirstOrDefault() as ChangedContentMediaItem;
                                        if (changedMediaItem == null)
                                        {
                                            changedMediaItem = new ChangedContentMediaItem();
                                            // MediaBag is an observable collection, so the slot
                                            // replacement is queued to the main thread. The record
                                            // is filled at once on the pool thread and may hold
                                            // the new item before the bag does.
                                            Device.BeginInvokeOnMainThread(() => _MediaBag[photoIndex] = changedImage);
                                            changedMediaItem.NewImageMediaItem = media;
                                            changedMediaItem.CurrentIndex = photoIndex;
                                            changedMediaItem.MyContentHasChanged = true;
                                            _ChangedMediaItems.Add(changedMediaItem);
                                        }
                                        else
                                        {
                                            Device.BeginInvokeOnMainThread(() => _MediaBag[photoIndex] = changedImage);
                                            changedMediaItem.NewImageMediaItem = media;
                                            changedMediaItem.CurrentIndex = photoIndex;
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
