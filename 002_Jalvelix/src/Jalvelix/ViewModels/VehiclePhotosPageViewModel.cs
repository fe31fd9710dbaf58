/*
 * Holds the bindable state for a vehicle's photo page: the media list, the year segments used as
 * filters, the selected filter index, loading and empty-result flags and a message. Changing the
 * selected filter index starts a reload of media for the stored vehicle. The constructor captures
 * the vehicle and media agents, the navigation object and the picker service, and starts with both
 * collections empty. Media edits reported through Update are relayed to whoever subscribed to
 * CellItemChanged.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using Xamarin.Forms;

using Jalvelix.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Pages;
using Jalvelix.Resources;
using System.Collections.ObjectModel;

using Jalvelix.EF.Models;

namespace Jalvelix.ViewModels
{
    public partial class VehiclePhotosPageViewModel : ViewModelBase, ICellUpdatable, ICollectionViewViewModel
    {

        #region Private Variables

        private IVehicleAgent _VehicleAgent;
        private IMediaAgent _MediaAgent;

        private ObservableRangeCollection<MediaItem> _MediaBag;
        private ObservableCollection<Models.SegmentItem> _PhotoYearBag;

        private string _PhotoPath;
        private INavigation _Navigation;

        private IPHPickerService _PHPickerService;

        private int _SelectedDateFilterIndex;
        private bool _IsLoadingMedia;
        private VehicleItem _Vehicle;
        private string _Message;
        private bool _NoRecordsFound;

        private string _Filter;

        #endregion

        #region Events

        /// <summary>
        /// Declared with new, so it hides the base class member of the same name; subscribers must
        /// attach through this type to receive the changed-item lists raised by Update.
        /// </summary>
        public new event EventHandler<List<ChangedMediaItem>> CellItemChanged;

        #endregion

        #region Properties

        public string Filter
        {
            get => _Filter;
            set { SetProperty(ref _Filter, value); }
        }

        public string Message
        {
            get => _Message;
            set { SetProperty(ref _Message, value); }
        }

        public int SelectedDateFilterIndex
        {
            get => _SelectedDateFilterIndex;
            set
            {
                // Reloads only when SetProperty reports a change, so reassigning the current index
                // does nothing. The task is discarded, so the setter returns at once and any
                // failure is not observed here.
                if (SetProperty(ref _SelectedDateFilterIndex, value))
                    _ = LoadMedia(_Vehicle);
            }
        }

        public bool IsLoadingMedia
        {
            get => _IsLoadingMedia;
            set { SetProperty(ref _IsLoadingMedia, value); }
        }

        public string PhotoPath
        {
            get => _PhotoPath;
            set { SetProperty(ref _PhotoPath, value); }
        }

        public ObservableRangeCollection<MediaItem> MediaBag
        {
            get => _MediaBag;
            set { SetProperty(ref _MediaBag, value); }
        }

        public ObservableCollection<Models.SegmentItem> PhotoYearBag
        {
            get => _PhotoYearBag;
            set { SetProperty(ref _PhotoYearBag, value); }
        }
        
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set { SetProperty(ref _Vehicle, value); }
        }

        public bool NoRecordsFound
        {
            get => _NoRecordsFound;
            set { SetProperty(ref _NoRecordsFound, value); }
        }

        #endregion
        
#region Constructors

        public VehiclePhotosPageViewModel(IVehicleAgent vehicleAgent, IMediaAgent mediaAgent, VehicleItem vehicle, INavigation navigation)
        {
            // The tracked page name includes the media agent's parent object type, so this view
            // model is reported separately per owner type; the ?. skips tracking when no analytics
            // service is registered.
            DependencyService.Get<IAnalytics>()?.TrackPage($"VehiclePhotosPageViewModel ({mediaAgent.ParentObjectType.ToString()})");

            _VehicleAgent = vehicleAgent;
            _MediaAgent = mediaAgent;

            // Assigned to the field rather than through Vehicle, so no change notification fires
            // during construction.
            _Vehicle = vehicle;
            _Navigation = navigation;
            
            _PHPickerService = DependencyService.Get<IPHPickerService>();

            // Created empty here so bindings and later range updates never meet a null collection.
            MediaBag = new ObservableRangeCollection<MediaItem>();
            PhotoYearBag = new ObservableCollection<Models.SegmentItem>();
        }

        #endregion

        #region ICellUpdatable
        /// <summary>
        /// Called when a video or photo has just been updated, 
        /// such as orientation or caption.
        /// </summary>
        public void Update(List<ChangedMediaItem> ChangedMediaItems)
        {
            CellItemChanged?.Invoke(this, ChangedMediaItems);
        }

        #endregion

    }
}
