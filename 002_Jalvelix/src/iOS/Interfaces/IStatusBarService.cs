/*
 * Declares calls that hide and show the status bar, returning nothing.
 */
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts.iOS;

public interface IStatusBarService
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void HideStatusBar();

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ShowStatusBar();
}
