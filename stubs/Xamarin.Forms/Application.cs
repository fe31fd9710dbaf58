// Stand-in for Xamarin.Forms (not served here): the application and its main page.
using System;

namespace Xamarin.Forms
{
    public class Application : Element
    {
        Page _MainPage;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public Page MainPage
        {
            get => _MainPage;
            set
            {
                _MainPage = value;
                if (value != null)
                    value.Parent = this;
            }
        }
    }

    public static class Device
    {
        public const string iOS = "iOS";

        // The host is an iPhone.
        public static string RuntimePlatform => iOS;

        // Plain host: there is one thread of interest, so the action runs at once.
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
