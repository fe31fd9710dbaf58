/*
 * Declares a single method that posts a notification, given a vehicle name string.
 */
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts
{
    public interface INSNotificationManager
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Post(string vehicleName);
    }
}
