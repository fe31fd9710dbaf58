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

        // The callback runs after each interval (a zero one: each frame, 1/60 s) until it returns false.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var frame = TimeSpan.FromSeconds(1.0 / 60);
            System.Threading.Tasks.Task.Run(async () =>
            {
                do
                    await System.Threading.Tasks.Task.Delay(interval > frame ? interval : frame);
                while (callback());
            });
        }
    }
}
