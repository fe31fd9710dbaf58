/*
 * Registers DeviceSysInfo, which declares no members, with the Xamarin.Forms DependencyService.
 */
using UIKit;
using Xamarin.Forms;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;

[assembly: Xamarin.Forms.Dependency(typeof(DeviceSysInfo))]

namespace Jalvelix.iOS.Services
{
	public class DeviceSysInfo:IDeviceSysInfo
    {

    }
}
