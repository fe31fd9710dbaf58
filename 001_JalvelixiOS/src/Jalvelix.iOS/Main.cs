using UIKit;

namespace Jalvelix.iOS {
    /// <summary>
    /// Holds the process entry point. UIApplication.Main runs the app's main loop and does not
    /// return.
    /// </summary>
    public class Application {
        // The Forms application, for the iOS classes that name it as Application.Current from this namespace.
        public static Xamarin.Forms.Application Current => Xamarin.Forms.Application.Current;

        // This is the main entry point of the application.
        static void Main (string [] args)
        {
            // if you want to use a different Application Delegate class from "AppDelegate"
            // you can specify it here.
            UIApplication.Main (args, null, "AppDelegate");
        }
    }
}
