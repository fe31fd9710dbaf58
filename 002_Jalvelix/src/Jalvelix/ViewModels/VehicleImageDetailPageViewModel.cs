/*
 * Edits one vehicle image. UpdateCommand reloads the stored image for the same vehicle, copies the
 * description and profile flag from the edited item onto it, saves it through the vehicle agent
 * and goes back one page.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
    public class VehicleImageDetailPageViewModel : ViewModelBase
    {
        private INavigation _Navigation;
        private IVehicleAgent _VehicleAgent;
        private VehicleImageItem _VehicleImage;
        private string _PageHeaderInfo;
        private IiOSSound _SoundPlayer;
        private ICommand updateCommand;

        public IiOSSound SoundPlayer { get => _SoundPlayer; set => _SoundPlayer = value; }
        public VehicleImageItem VehicleImage {
            get => _VehicleImage;
            set { _VehicleImage = value; } }

        public string PageHeaderInfo { get => _PageHeaderInfo; set => _PageHeaderInfo = value; }

        public VehicleImageDetailPageViewModel(INavigation Navigation, IVehicleAgent VehicleAgent, VehicleImageItem vehicleImage
        )
        {
            _Navigation = Navigation;
            _VehicleAgent = VehicleAgent;
            _VehicleImage = vehicleImage;
        }

        /// <summary>
        /// A new Command is built every time this property is read.
        /// </summary>
        public ICommand UpdateCommand => new Command(async () =>
        {
            // Single throws when no stored image, or more than one, has the edited Id, and in that
            // case nothing is saved and the page stays open.
            var stored = (await _VehicleAgent.GetVehicleImagesAsync(_VehicleImage.VehicleId)).Single(i => i.Id == _VehicleImage.Id);
            // Only these two fields are copied to the stored image; any other edit to VehicleImage
            // is not saved.
            stored.ImageDescription = _VehicleImage.ImageDescription;
            stored.IsProfileImage = _VehicleImage.IsProfileImage;
            await _VehicleAgent.UpdateVehicleImageAsync(stored);

            await _Navigation.PopAsync();
        });
    }
}
