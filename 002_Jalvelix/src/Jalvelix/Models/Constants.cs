using System;
using Xamarin.Essentials;

namespace Jalvelix.Models
{
    public static class Constants
    {
        public static readonly DateTime DefaultDate = DateTime.MinValue;

        public static readonly Guid GuidDefault = Guid.Empty;

        /// <summary>
        /// The major version of the iOS that the app runs on.
        /// </summary>
        public static int iOSVersionNo => DeviceInfo.Version.Major;
    }
}
