// Stand-in for the memo modal (not served here): the modal dialogs of the device.
namespace Jalvelix.IViews
{
    public static class CrossLocalModal
    {
        public static LocalModalImplementation Current { get; } = new LocalModalImplementation();
    }
}
