using Jalvelix.IContracts;
using FormsToolkit;
using Xamarin.Forms;
using Jalvelix.Util;
using Jalvelix.Models;

namespace Jalvelix.ViewModels
{
    public class MediaMigrationPageViewModel
    {
        public MediaMigrationPageViewModel()
        {
        }
    }
}
