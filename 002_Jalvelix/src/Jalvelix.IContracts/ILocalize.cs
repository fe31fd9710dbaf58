/*
 * Declares a getter for the current CultureInfo and a setter that takes a CultureInfo to change
 * the locale.
 */
using System.Globalization;

namespace Jalvelix.IContracts
{
    public interface ILocalize
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        CultureInfo GetCurrentCultureInfo();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void SetLocale(CultureInfo ci);
    }
}
