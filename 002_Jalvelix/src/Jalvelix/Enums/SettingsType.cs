/*
 * Entries on the settings screen coded 0 to 19, from theme and notifications through sync,
 * purchases and app info.
 */
namespace Jalvelix.Enums
{
    public enum SettingsType
    {
        AppTheme = 0,
        AppNotifications = 1,
        Preferences = 2,
        RestorePurchases = 3,
        AppVersion = 4,
        TellYourFriends = 5,
        TermsOfUse = 6,
        Help = 7,
        SupportApp = 8,
        /// <summary>
        /// Codes 9 to 11 group the CloudKit settings, sync and reset entries.
        /// </summary>
        CloudkitSettings = 9,
        CloudkitSync = 10,
        CloudkitReset = 11,
        Maintenance = 12,
        WhatsNew = 13,
        Attribution = 14,
        DeveloperApps = 15,
        Language = 16,
        IAP = 17,
        PrimaryVehicle = 18,
        Rate = 19
    }
}
