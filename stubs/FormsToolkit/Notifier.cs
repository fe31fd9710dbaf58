// Stand-in for FormsToolkit's Notifier (not served here): a short notice, which the plain host does not draw.
namespace FormsToolkit
{
    public static class Notifier
    {
        public static void NotifyShort(string title, string message)
        {
        }
    }
}
