namespace Jalvelix.Messages
{
    /// <summary>
    /// The messages that the iOS list renderers send through MessagingCenter.
    /// </summary>
    public static class EventMessage
    {
        public const string OnListPerformClickNotification = nameof(OnListPerformClickNotification);
    }
}
