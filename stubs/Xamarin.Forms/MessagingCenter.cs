// Stand-in for Xamarin.Forms' MessagingCenter (not served here): a message sent reaches every callback that
// subscribed to it for senders of that type (and, for a message with an argument, of that argument's type);
// a subscriber that unsubscribes from a message no longer gets it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        static readonly List<(object Subscriber, string Message, Type Sender, Type Args, Action<object, object> Callback)> _Subscriptions = new List<(object, string, Type, Type, Action<object, object>)>();

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback) where TSender : class
        {
            lock (_Subscriptions)
                _Subscriptions.Add((subscriber, message, typeof(TSender), null, (sender, args) => callback((TSender)sender)));
        }

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback) where TSender : class
        {
            lock (_Subscriptions)
                _Subscriptions.Add((subscriber, message, typeof(TSender), typeof(TArgs), (sender, args) => callback((TSender)sender, (TArgs)args)));
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            lock (_Subscriptions)
                _Subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == typeof(TSender) && s.Args == null);
        }

        public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class
        {
            lock (_Subscriptions)
                _Subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == typeof(TSender) && s.Args == typeof(TArgs));
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            foreach (var subscription in Find(sender, message, null))
                subscription(sender, null);
        }

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            foreach (var subscription in Find(sender, message, typeof(TArgs)))
                subscription(sender, args);
        }

        static List<Action<object, object>> Find(object sender, string message, Type args)
        {
            lock (_Subscriptions)
                return _Subscriptions.Where(s => s.Message == message && s.Sender.IsInstanceOfType(sender) && s.Args == args).Select(s => s.Callback).ToList();
        }
    }
}
