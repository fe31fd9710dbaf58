// Stand-in for Xamarin.Forms (not served here): the application, its main page, its resources and the
// modal pages shown over the main page.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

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

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        internal readonly List<Page> ModalStack = new List<Page>();

        Page TopPage => ModalStack.Count > 0 ? ModalStack[ModalStack.Count - 1] : MainPage;

        internal Task PushModalAsync(Page page)
        {
            TopPage?.SendDisappearing();
            page.Parent = this;
            ModalStack.Add(page);
            page.SendAppearing();
            return Task.CompletedTask;
        }

        internal Task<Page> PopModalAsync()
        {
            if (ModalStack.Count == 0)
                return Task.FromResult<Page>(null);
            var page = ModalStack[ModalStack.Count - 1];
            ModalStack.RemoveAt(ModalStack.Count - 1);
            page.SendDisappearing();
            TopPage?.SendAppearing();
            return Task.FromResult(page);
        }

        // Whether the app has been launched: from then on, a new main page appears in place of the old one.
        internal bool IsLaunched;

        public Page MainPage
        {
            get => _MainPage;
            set
            {
                var old = _MainPage;
                _MainPage = value;
                if (value != null)
                    value.Parent = this;
                if (IsLaunched)
                {
                    old?.SendDisappearing();
                    value?.SendAppearing();
                }
            }
        }
    }

    public class ResourceDictionary : Dictionary<string, object>
    {
    }

    public static class Device
    {
        public const string iOS = "iOS";

        public const string Android = "Android";

        // The host is an iPhone.
        public static string RuntimePlatform => iOS;

        // Plain host: there is one thread of interest, so the action runs at once.
        public static void BeginInvokeOnMainThread(Action action) => action();

        public static System.Threading.Tasks.Task InvokeOnMainThreadAsync(Func<System.Threading.Tasks.Task> funcTask) => funcTask();

        /// <summary>
        /// An exception of the action is thrown here at once. Xamarin.Forms gives it through the
        /// returned task.
        /// </summary>
        public static System.Threading.Tasks.Task InvokeOnMainThreadAsync(Action action)
        {
            action();
            return System.Threading.Tasks.Task.CompletedTask;
        }

        // The callback runs after each interval (a zero one: each frame, 1/60 s) until it returns false.
        public static void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            var frame = TimeSpan.FromSeconds(1.0 / 60);
            // The callback runs on a pool thread here. Xamarin.Forms calls it on the main thread.
            System.Threading.Tasks.Task.Run(async () =>
            {
                do
                    await System.Threading.Tasks.Task.Delay(interval > frame ? interval : frame);
                while (callback());
            });
        }
    }
}
