// Stand-in for FormsToolkit's iOS part (not served here): nothing to set up on the plain host.
namespace FormsToolkit.iOS
{
    public static class Toolkit
    {
        public static void Init()
        {
        }
    }
}
