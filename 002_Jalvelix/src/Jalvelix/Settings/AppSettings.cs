/*
 * Holds application-wide values as static read-only fields. There are strings whose names denote
 * themes, content categories, folders and canceled actions, and integers whose names denote a
 * photo selection limit, sync retry count and delay, and an icon size. Being readonly, each field
 * can be assigned only during type initialization, so the rest of the app can read these values
 * but not change them.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;

namespace Jalvelix.Helpers
{
    public static class AppSettings
    {
        public static readonly string CurrentTheme;
        public static readonly string NoTheme;
        public static readonly string DARK;
        public static readonly string PLATINUM;
        public static readonly string PINKCADILLAC;
        public static readonly string EGGPLANT;
        public static readonly string SAHARADESERT;
        public static readonly string MILITARYGREEN;
        public static readonly string DARKSOPHISTICATED;
        public static readonly string SKYE;
        public static readonly string Vehicles;
        public static readonly string Photos;
        public static readonly string Videos;
        public static readonly string Insurance;
        public static readonly string Registration;
        public static readonly string Title;
        public static readonly int PhotoSelectionLimit;
        public static readonly string TempFolder;
        public static readonly string UserActionCanceled;
        public static readonly string Maintenance;
        public static readonly string MaintenanceTemp;
        public static readonly int CloudkitSyncRetryCount;
        public static readonly int CloudkitSyncRetryDelay;
        public static readonly int ContainerCoverIconSize;
    }
}
