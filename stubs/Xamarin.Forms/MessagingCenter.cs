// Stand-in for Xamarin.Forms (not served here): the messaging center delivers a message to those who
// subscribed to it; no file in the build subscribes, so a message sent reaches no one.
namespace Xamarin.Forms
{
    public static class MessagingCenter
    {
        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
        }
    }
}
