using Foundation;
using Jalvelix.iOS.Services;
using Jalvelix.IContracts;
using Xamarin.Forms;
using Jalvelix.ViewModels;

[assembly: Dependency(typeof(LocalDateFormatter))]

namespace Jalvelix.iOS.Services
{
    public class LocalDateFormatter : ILocalDateFormatter
    {
    }
}
