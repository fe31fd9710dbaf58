using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Jalvelix.Business;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.IContracts.iOS;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Services;
using Jalvelix.Specification;
using Jalvelix.Specification.Business;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The vehicle's photos by year: loading them, adding photos from the library, opening, previewing and
    /// deleting one, as the photos' collection view asks.
    /// </summary>
    public partial class VehiclePhotosPageViewModel
    {
        #region Loading

        /// <summary>
        /// The years of the vehicle's photos, the latest first, and the photos of the year selected.
        /// </summary>
        public async Task LoadMedia(VehicleItem vehicle)
        {
            IsLoadingMedia = true;

            var years = (await _VehicleAgent.GetMediaYearsAsync(vehicle.Id, MediaFileType.Image)).ToList();
            var media = new List<MediaItem>();

            if (years.Count > 0)
            {
                var year = years[Math.Min(_SelectedDateFilterIndex, years.Count - 1)];
                ISpecification<Media> specification = new MediaYearSpecification(year, (int)MediaFileType.Image, vehicle.Id);
                if (!string.IsNullOrEmpty(_Filter))
                    specification = new AndSpecification<Media>(specification, new MediaSearchSpecification(_Filter, (int)MediaFileType.Image));

                media = (await _MediaAgent.GetMediaAsync(specification)).OrderByDescending(m => m.DateTaken).ToList();

                var directory = DependencyService.Get<IFileService>().GetFileDirectory();
                media.ForEach(m => { m.FilePath = Path.Combine(directory, m.FileName); m.MediaIndex = media.IndexOf(m); });
            }

            PhotoYearBag = new ObservableCollection<Models.SegmentItem>(years.Select(y => new Models.SegmentItem { Text = y.ToString() }));
            MediaBag = new ObservableRangeCollection<MediaItem>(media);
            BagCount = media.Count;
            NoRecordsFound = BagCount == 0;
            Message = _NoRecordsFound ? ResxLocalizationService.GetStringResource("NoRecordsFound") : string.Empty;

            IsLoadingMedia = false;
        }

        /// <summary>
        /// Adds the photos that the person picks from the library to the vehicle; their files stay in the app's
        /// data folder, where the picker put them.
        /// </summary>
        public async Task AddPhotosAsync()
        {
            var photos = await _PHPickerService.PickPhotosAsync();
            if (photos == null || photos.Count == 0)
                return;

            var media = photos.Select(p => new MediaItem
            {
                Id = Guid.NewGuid(),
                VehicleId = _Vehicle.Id,
                Name = p.FileName,
                FileName = p.FileName,
                FilePath = p.Path,
                Extension = p.Extension,
                MediaFileType = MediaFileType.Image,
                DateTaken = p.DateTaken,
            }).ToList();

            await _MediaAgent.AddMediaAsync(media, _Vehicle);
            await LoadMedia(_Vehicle);
        }

        #endregion

        #region ICollectionViewViewModel

        public ObservableRangeCollection<MediaItem> MediaItems => _MediaBag;

        /// <summary>
        /// A tap on a cell: the first section holds the add tile (then the edit tile), the second the photos.
        /// </summary>
        public async Task ItemSelected(int section, int item)
        {
            if (section == 0 && item == 0)
                await AddPhotosAsync();
            else if (section == 1)
                await _Navigation.PushAsync(new MediaSwipePage(this, _MediaBag, _MediaBag[item]));
        }

        /// <summary>
        /// Takes the photo off the vehicle, with its file.
        /// </summary>
        public async Task Delete(MediaItem media)
        {
            var fileService = DependencyService.Get<IFileService>();
            fileService.DeleteMedia(Path.GetFileNameWithoutExtension(media.FileName), fileService.GetFileDirectory(), null);

            await _MediaAgent.DeleteMediaAsync(media.Id);
            await LoadMedia(_Vehicle);
            Update(new List<ChangedMediaItem> { new ChangedMediaItem { Id = media.Id, ChangeType = MediaChangeType.Deleted } });
        }

        /// <summary>
        /// Shows the photo, to swipe through the vehicle's photos from it.
        /// </summary>
        public async Task Preview(MediaItem media)
        {
            await _Navigation.PushAsync(new PhotoSwipePage(this, _MediaBag, media));
        }

        #endregion

        #region ICellUpdatable

        public async Task<bool> Confirm(string title, string message, string accept, string cancel)
        {
            return await Application.Current.MainPage.DisplayAlert(title, message, accept, cancel);
        }

        public async Task ShowErrorAsync(Exception exception)
        {
            await ShowErrorAsync(exception.Message, exception);
        }

        public async Task ShowErrorAsync(string message, Exception exception)
        {
            await Application.Current.MainPage.DisplayAlert(ResxLocalizationService.GetStringResource("Error"), message, ResxLocalizationService.GetStringResource("Ok"));
        }

        /// <summary>
        /// Shows the media as a swipe page changed it, and tells those that follow the page's cells.
        /// </summary>
        public void UpdateSnapshot(MediaItem media, int index, EventHandler<List<ChangedMediaItem>> cellItemChanged)
        {
            var shown = _MediaBag.Select((m, i) => new { m.Id, i }).FirstOrDefault(m => m.Id == media.Id);
            if (shown != null)
                _MediaBag[shown.i] = media;

            var changed = new List<ChangedMediaItem> { new ChangedMediaItem { Id = media.Id, ChangeType = MediaChangeType.Changed } };
            cellItemChanged?.Invoke(this, changed);
            Update(changed);
        }

        #endregion
    }
}
