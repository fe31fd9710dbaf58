// Stand-in for Xamarin.Forms' MessagingCenter (not served here): a message sent reaches every callback that
// subscribed to it for senders of that type.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        static readonly List<(string Message, Type Sender, Action<object> Callback)> _Subscriptions = new List<(string, Type, Action<object>)>();

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback) where TSender : class
        {
            _Subscriptions.Add((message, typeof(TSender), sender => callback((TSender)sender)));
        }

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            foreach (var subscription in _Subscriptions.Where(s => s.Message == message && s.Sender.IsInstanceOfType(sender)).ToList())
                subscription.Callback(sender);
        }

        // No file in the build subscribes to a message with an argument, so such a message reaches no one.
        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
        }
    }
}
