/*
 * Drives the walkthrough screen: on construction it loads walkthrough entries for the current
 * device into a bound collection, and it exposes commands to close the screen or turn on iCloud
 * sync. Closing either replaces the app's main page with the tabbed page and records that the
 * new-user walkthrough was shown, or just pops the modal, depending on the flag passed in. Every
 * async step catches its own exceptions and reports them through Logger.
 */
using Jalvelix.EF.Models;
using Jalvelix.Helpers;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Pages;
using Jalvelix.Resources;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Linq;
using System.Windows.Input;

namespace Jalvelix.ViewModels
{
    public class WalkthruViewModel : ViewModelBase
    {

#region Private Variables

        private ObservableRangeCollection<Walkthru> _WalkThruBag;
        private string _Message;
        private string _GetStarted;
        private bool _IsSetMainPage;
        private bool _IsCloudKitSyncDisabled;

        private INavigation _Navigation;

        private IPreferenceAgent _PreferenceAgent;

        /// <summary>
        /// Set only through the write-only SoundPlayer property. Close calls PlaySound on it, so it
        /// must be assigned before the close command runs; otherwise the call throws, the catch
        /// reports it and no navigation happens.
        /// </summary>
        IiOSSound _SoundPlayer;
#endregion

#region Properties

        public IiOSSound SoundPlayer
        {
            set { SetProperty(ref _SoundPlayer, value); }
        }

        public string GetStarted
        {
            get => _GetStarted;
            set { SetProperty(ref _GetStarted, value); }
        }

        public string Message
        {
            get => _Message;
            set { SetProperty(ref _Message, value); }
        }

        public bool IsSetMainPage
        {
            get => _IsSetMainPage;
            set { SetProperty(ref _IsSetMainPage, value); }
        }

        /// <summary>
        /// Write-only; the stored value is not read anywhere in this class.
        /// </summary>
        public bool IsCloudKitSyncDisabled
        {
            set { SetProperty(ref _IsCloudKitSyncDisabled, value); }
        }

        public ObservableRangeCollection<Walkthru> WalkThruBag
        {
            get => _WalkThruBag;
            set { SetProperty(ref _WalkThruBag, value); }
        }

#endregion

#region Constructors

        public WalkthruViewModel(IPreferenceAgent PreferenceAgent, INavigation Navigation, bool isSetMainPage)
        {
            DependencyService.Get<IAnalytics>()?.TrackPage($"WalkthruViewModel");

            _IsSetMainPage = isSetMainPage;
            _PreferenceAgent = PreferenceAgent;
            _Navigation = Navigation;

            WalkThruBag = new ObservableRangeCollection<Walkthru>();

            // The lambdas await the task-returning methods, and those methods catch their own
            // exceptions, so nothing propagates out of the commands.
            closeCommand =
              new Command(async
               () => await Close());

            cloudKitCommand =
              new Command(async
               () => await EnableCloudKit());

            // Not awaited: the constructor returns before the walkthrus arrive, and WalkThruBag
            // fills later through its change notifications.
            LoadWalkthru();
        }

#endregion

#region Commands

        ICommand closeCommand, cloudKitCommand;
        public ICommand CloseCommand => closeCommand;
        public ICommand EnableCloudKitCommand => cloudKitCommand;

#endregion

#region Methods

        /// <summary>
        /// Sets up main menu and LibraryPage as the first page.
        /// </summary>
        private async void SetUpFirstDefaultPage()
        {
            // The modal is popped only after MainPage has been replaced with a NavigationPage
            // around the tabbed page. Because this method is async void, callers cannot await that
            // sequence.
            MessagingCenter.Send(this, "menuDidChange", 0);
            JalvelixTabbedPage libraryPage = new JalvelixTabbedPage();

            Application.Current.MainPage = new NavigationPage(libraryPage);
            await _Navigation.PopModalAsync();
        }
        private async void LoadWalkthru()
        {
            try
            {
                Message = WalkthruResources.Message;
                GetStarted = WalkthruResources.GetStarted;

                // Walkthrus are looked up by a key made of the device model and platform joined by
                // a space, so different devices can get different sets.
                IList<Walkthru> walkthrus = await _PreferenceAgent.GetWalkthrusBydeviceIdIncludingRelatedLinks(DeviceInfo.Model + " " + DeviceInfo.Platform);
                // An empty result clears the bag instead of calling ReplaceRange with nothing.
                if (walkthrus.Count() > 0)
                {
                    WalkThruBag.ReplaceRange(walkthrus);
                }
                else
                {
                    WalkThruBag.Clear();
                }
            }
            catch (Exception exc)
            {
                Logger.Report(exc, "Method", "WalkthruViewModel.LoadWalkthru");
            }
        }

        private async Task EnableCloudKit()
        {
            try
            {
                // The preference is saved before syncing; if saving throws, the sync is skipped
                // and the error is reported.
                int rowsAffected = await _PreferenceAgent.EnableUseCloudKit();
                await App.SyncICloudAsync();
            }
            catch (Exception exc)
            {
                Logger.Report(exc, "Method", "WalkthruViewModel.EnableCloudKit");
            }
        }

        private async Task Close()
        {
            try
            {
                _SoundPlayer.PlaySound();

                if (_IsSetMainPage)
                {
                    // Not awaited, so the preference save below starts once this method reaches
                    // its first await, alongside the modal pop.
                    SetUpFirstDefaultPage();
                    await _PreferenceAgent.SaveShowNewUserWalkthru(false);
                    IsBusy = false;
                }
                else
                {
                    await _Navigation.PopModalAsync();
                }

            }
            catch (Exception exc)
            {
                Logger.Report(exc, "Method", "WalkthruViewModel.Close");
            }
        }
#endregion
    }


}
