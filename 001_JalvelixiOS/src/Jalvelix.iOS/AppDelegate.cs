/*
 * iOS application delegate for the Xamarin.Forms app, linking notification permission, CloudKit
 * push subscription and sync, home screen shortcuts and the store review prompt.
 * RequestPushPermissionAsync asks for alert, badge and sound permission and, once granted,
 * registers for remote notifications. That registration triggers RegisteredForRemoteNotifications,
 * which saves a CloudKit query subscription on every Vehicle record change as a silent push. Each
 * incoming remote notification then starts App.SyncICloudAsync without waiting for it. A shortcut
 * that launched the app waits in LaunchedShortcutItem until OnActivated; one chosen while the app
 * runs is handled at once.
 */
using System;
using System.Collections.Generic;
using CloudKit;
using FormsToolkit.iOS;
using Foundation;
using RenlaVex.iOS.Services;
using StoreKit;
using UIKit;
using UserNotifications;
using Jalvelix.Constants;
using Jalvelix.DataStores;
using Jalvelix.Enums;
using Jalvelix.IContracts;
using Jalvelix.Models;
using Jalvelix.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.iOS;
using static UIKit.UIApplicationShortcutIcon;

namespace Jalvelix.iOS
{
    // The UIApplicationDelegate for the application. This class is responsible for launching the 
    // User Interface of the application, as well as listening (and optionally responding) to 
    // application events from iOS.
    [Register("AppDelegate")]
    public partial class AppDelegate : FormsApplicationDelegate
    {
        /// <summary>
        /// Backing field for the Window override that the Forms delegate base reads and assigns.
        /// </summary>
        UIWindow window;

        public override UIWindow Window
        {
            get { return window; }
            set { window = value; }
        }

        CKDatabase publicDatabase;
        public CKDatabase PublicDatabase
        {
            set { publicDatabase = value; }
        }

        /// <summary>
        /// Read only inside this class; when still null at push registration time it is filled in
        /// there.
        /// </summary>
        CKDatabase privateDatabase;
        public CKDatabase PrivateDatabase
        {
            set { privateDatabase = value; }
        }

        /// <summary>
        /// Returns at once; the user's answer arrives later in the callback, which may run on any
        /// thread.
        /// </summary>
        protected void RequestPushPermissionAsync()
        {
            var requestOptions = UNAuthorizationOptions.Alert | UNAuthorizationOptions.Badge | UNAuthorizationOptions.Sound;

            // Also tells iOS the app offers its own notification settings screen, so the system
            // settings show a link to it.
            requestOptions |= UNAuthorizationOptions.ProvidesAppNotificationSettings;

            UNUserNotificationCenter.Current.RequestAuthorization(requestOptions, (granted, error) =>
            {
                // On denial or error no device token is requested, so no CloudKit subscription is
                // ever saved.
                if (!granted || error != null)
                {
                    return;
                }
                // RegisterForRemoteNotifications is a UIKit call, so it is sent to the main thread
                // from the callback.
                InvokeOnMainThread(UIApplication.SharedApplication.RegisterForRemoteNotifications);
            });
        }

        /// Ask the StoreKit for a Review, which appears as a dialog, and don't handle errors that might occur.
        private void RequestReview()
        {
            // The review dialog is only requested while the app is active or inactive, never in
            // the background.
            if (UIApplication.SharedApplication.ApplicationState != UIApplicationState.Background)
            {
                var vc = UIApplication.SharedApplication.KeyWindow.RootViewController.NavigationController.VisibleViewController;
                // Needs a visible controller and an app run time above the configured threshold
                // before asking.
                if (vc != null
                &&  (LifeTimeManager.AppRunTime > RateAppSettings.RateAppRunTimeMSeconds ))
                {
                    SKStoreReviewController.RequestReview();
                    // After asking, the mode switches to Settings and the request counter is reset
                    // to 0, so counting starts over.
                    RateAppSettings.Mode = RateAppMode.Settings;
                    ApplicationSettings.Instance.SetCountLocalSetting(ApplicationSettings.REQUEST_COUNT, 0);
                }
            }
        }

        public override void RegisteredForRemoteNotifications(UIApplication application, NSData deviceToken)
        {
            base.RegisteredForRemoteNotifications(application, deviceToken);

            // Falls back to the public cloud database of CloudKitBase.Container when no database
            // was assigned.
            if (privateDatabase == null)
                privateDatabase = CloudKit.CloudKitBase.Container.PublicCloudDatabase;

            // TRUEPREDICATE matches every Vehicle record, so any create, update or delete fires a
            // push.
            var subscription = new CKQuerySubscription(
                    "Vehicle", NSPredicate.FromFormat("TRUEPREDICATE"),
                    CKQuerySubscriptionOptions.FiresOnRecordCreation
                        | CKQuerySubscriptionOptions.FiresOnRecordUpdate
                        | CKQuerySubscriptionOptions.FiresOnRecordDeletion);

            // Content-available makes it a silent push, which reaches DidReceiveRemoteNotification
            // even in the background.
            var notificationInfo = new CKNotificationInfo
            {
                ShouldSendContentAvailable = true
            };
            subscription.NotificationInfo = notificationInfo;

            // The save result is passed back in the callback; on error nothing further happens.
            privateDatabase.SaveSubscription(subscription, (subscription2, error) =>
            {
                if (error != null)
                    return;

                // After a successful save, all subscriptions are fetched and keyed by
                // SubscriptionID; a later entry with the same ID replaces an earlier one.
                privateDatabase.FetchAllSubscriptions((subscriptions, error2) =>
                {
                    if (subscriptions == null)
                        return;
                    Dictionary<string, CKSubscription> subscriptionsDictionary = new Dictionary<string, CKSubscription>();
                    foreach (var subscription3 in subscriptions)
                    {
                        subscriptionsDictionary[subscription3.SubscriptionID] = subscription3;
                    }
                });
            });
        }

        public override void FailedToRegisterForRemoteNotifications(UIApplication application, NSError error)
        {
            base.FailedToRegisterForRemoteNotifications(application, error);
        }

        public override void ReceivedRemoteNotification(UIApplication application, NSDictionary userInfo)
        {
            base.ReceivedRemoteNotification(application, userInfo);

            HandleNotification(CKNotification.FromRemoteNotificationDictionary(userInfo));
        }

        public override void WillEnterForeground(UIApplication application)
        {
        }

        /// <summary>
        /// Background push path: sync is started, then NoData is reported straight away and the
        /// badge is cleared.
        /// </summary>
        public override void DidReceiveRemoteNotification(UIApplication application, NSDictionary userInfo, Action<UIBackgroundFetchResult> completionHandler)
        {
            base.DidReceiveRemoteNotification(application, userInfo, completionHandler);

            HandleNotification(CKNotification.FromRemoteNotificationDictionary(userInfo));

            // Called right after starting the sync, not after it ends, so iOS is told there was no
            // new data.
            completionHandler(UIBackgroundFetchResult.NoData);

            application.ApplicationIconBadgeNumber = 0;
        }

        /// <summary>
        /// The notification's content is not read; any CloudKit push starts a full sync, and the
        /// returned task is discarded so this returns before syncing ends.
        /// </summary>
        void HandleNotification(CKNotification notification)
        {
            _ = App.SyncICloudAsync();
        }

        /// <summary>
        /// Holds a shortcut that launched the app until OnActivated can handle it.
        /// </summary>
        public UIApplicationShortcutItem LaunchedShortcutItem { get; set; }

        /// <summary>
        /// Handles the stored shortcut once, then clears it so later activations don't repeat it.
        /// </summary>
        public override void OnActivated(UIApplication application)
        {
            if (LaunchedShortcutItem == null)
                return;
            HandleShortcut(LaunchedShortcutItem);
            LaunchedShortcutItem = null;
        }

        public override void PerformActionForShortcutItem(UIApplication application, UIApplicationShortcutItem shortcutItem, UIOperationHandler completionHandler)
        {
            // Null or non-shortcut items return without calling completionHandler.
            if (shortcutItem == null|| !shortcutItem.IsKindOfClass(new ObjCRuntime.Class(typeof(UIApplicationShortcutItem))))
                return;
            HandleShortcut(shortcutItem);
            completionHandler(true);
        }

        void ContinueNavigation(AppPage page, string id = null)
        {
        }
    }
}
