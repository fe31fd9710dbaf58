// Stand-in for Xamarin.Essentials' phone dialer (not served here): no call is placed; the numbers that it was
// asked to dial are kept, as the phone app would show them.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        internal static readonly List<string> Dialed = new List<string>();

        /// <summary>
        /// Keeps null or blank numbers, which Xamarin.Essentials rejects with
        /// ArgumentNullException.
        /// </summary>
        public static void Open(string number)
        {
            Dialed.Add(number);
        }
    }
}
