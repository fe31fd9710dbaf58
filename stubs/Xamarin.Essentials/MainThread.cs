// Stand-in for Xamarin.Essentials (not served here): the plain host has one thread of interest, so work
// for the main thread runs at once.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static Task InvokeOnMainThreadAsync(Func<Task> funcTask) => funcTask();
        public static void BeginInvokeOnMainThread(Action action) => action();
    }
}
