/*
 * Declares an error handler class that has only an empty constructor.
 */
using CloudKit;

namespace Jalvelix.iOS.CloudKit
{
    public class ErrorHandler
    {
        public ErrorHandler()
        {
        }
    }
}
