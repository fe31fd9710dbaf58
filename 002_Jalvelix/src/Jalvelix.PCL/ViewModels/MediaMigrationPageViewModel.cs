/*
 * Holds no state or behaviour; the class has only an empty constructor.
 */
using Jalvelix.IContracts;
using FormsToolkit;
using Xamarin.Forms;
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
