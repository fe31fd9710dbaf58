/*
 * Declares two conversions of a DateTime to a string: GetLocaleDate, which takes a needsTime flag,
 * and GetLocaleYear.
 */
using System;
namespace Jalvelix.IContracts
{
    public interface ILocalDateFormatter
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetLocaleDate(DateTime date, bool needsTime);
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        string GetLocaleYear(DateTime date);
    }
}
