/*
 * Declares two synchronous methods that each take a uri string and return a bool, one named Rate
 * and one named FollowMe.
 */
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts
{
    public interface IPhoneFeatureService
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        bool Rate(string appUri);

        [MethodImpl(MethodImplOptions.NoInlining)]
        bool FollowMe(string twitterUri);
    }
}
