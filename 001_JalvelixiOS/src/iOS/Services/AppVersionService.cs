/*
 * Registers AppVersionService, which declares no members, with the Xamarin.Forms
 * DependencyService.
 */
using Xamarin.Forms;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;
using Foundation;

[assembly: Dependency(typeof(AppVersionService))]
namespace Jalvelix.iOS.Services
{
    public class AppVersionService : IAppVersion
    {
    }
}
