// Stand-in for Xamarin.Essentials (not served here): the main thread. The plain host has one thread of interest,
// so the action runs at once.
using System;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
