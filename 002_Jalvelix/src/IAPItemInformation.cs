/*
 * A class with no state or behaviour beyond its empty public constructor.
 */
using System.Runtime.CompilerServices;

namespace Jalvelix.IAP
{
    public class IAPItemInformation
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAPItemInformation()
        {
        }
    }
}
