// Stand-in for Xamarin.Forms' MessagingCenter (not served here): a message sent reaches every callback that
// subscribed to it for senders of that type (and for that sender only, where the subscription names its source);
// a subscriber that unsubscribes from a message no longer gets it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        /// <summary>
        /// Subscribers are held by strong references here, so each one stays alive until it
        /// unsubscribes, whereas Xamarin.Forms holds them weakly.
        /// </summary>
        static readonly List<(object Subscriber, string Message, Type Sender, Type Args, object Source, Action<object, object> Callback)> _Subscriptions
            = new List<(object, string, Type, Type, object, Action<object, object>)>();

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback) where TSender : class
        {
            _Subscriptions.Add((subscriber, message, typeof(TSender), null, null, (sender, args) => callback((TSender)sender)));
        }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
        {
            _Subscriptions.Add((subscriber, message, typeof(TSender), typeof(TArgs), source, (sender, args) => callback((TSender)sender, (TArgs)args)));
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            _Subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == typeof(TSender) && s.Args == null);
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            _Subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == typeof(TSender) && s.Args == typeof(TArgs));
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            Deliver(sender, message, null, null);
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            Deliver(sender, message, typeof(TArgs), args);
        }

        static void Deliver(object sender, string message, Type argsType, object args)
        {
            foreach (var subscription in _Subscriptions.Where(s => s.Message == message && s.Sender.IsInstanceOfType(sender) && s.Args == argsType
                && (s.Source == null || ReferenceEquals(s.Source, sender))).ToList())
                subscription.Callback(sender, args);
        }
    }
}
