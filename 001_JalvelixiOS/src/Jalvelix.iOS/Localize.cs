/*
 * Registered with the Xamarin.Forms DependencyService as ILocalize. SetLocale changes the UI
 * culture of the calling thread and the default for new threads; GetCurrentCultureInfo returns
 * that default, else the current thread's culture.
 */
using Foundation;
using System.Globalization;
using Jalvelix.IContracts;
using Jalvelix.iOS;
using System.Threading;

[assembly: Xamarin.Forms.Dependency(typeof(Localize))]

namespace Jalvelix.iOS
{
    public class Localize : ILocalize
    {
        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentUICulture = ci;
            // Applies to threads created afterward; other threads already running keep their
            // culture.
            CultureInfo.DefaultThreadCurrentUICulture = ci;
        }

        /// <summary>
        /// The language the app shows: the one set, else the device's.
        /// </summary>
        public CultureInfo GetCurrentCultureInfo()
        {
            return CultureInfo.DefaultThreadCurrentUICulture ?? CultureInfo.CurrentUICulture;
        }
        public Localize() { }
    }
}
