using System;
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts
{
    /// <summary>
    /// The string passed to ShowPopupAction is the only input the contract defines for showing a
    /// popup.
    /// </summary>
    public interface IPopupContainerPage
    {
        //will show any popup
        Action<string> ShowPopupAction { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        //will hide any active popups
        Action HidePopupAction { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
