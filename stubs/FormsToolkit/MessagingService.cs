// Stand-in for FormsToolkit (not served here): MessagingService keeps each subscription to a message.
using System;
using System.Collections.Generic;

namespace FormsToolkit
{
    public interface IMessagingService
    {
        void Subscribe<TArgs>(string message, Action<IMessagingService, TArgs> callback);
    }

    public class MessagingService : IMessagingService
    {
        readonly List<(string Message, Delegate Callback)> _Subscriptions = new List<(string, Delegate)>();

        public static IMessagingService Current { get; } = new MessagingService();

        /// <summary>
        /// Callbacks are only stored here. Nothing in this stub ever invokes them.
        /// </summary>
        public void Subscribe<TArgs>(string message, Action<IMessagingService, TArgs> callback)
            => _Subscriptions.Add((message, callback));
    }
}
