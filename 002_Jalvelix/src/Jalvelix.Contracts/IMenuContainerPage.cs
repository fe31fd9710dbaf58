/*
 * Lets a page expose two settable callbacks, one to show its menu and one to hide it. Other code
 * can invoke them without knowing the page type.
 */
using System;
using System.Runtime.CompilerServices;

namespace Jalvelix.IContracts
{
    public interface IMenuContainerPage
    {
        /// <summary>
        /// The callbacks are plain Action delegates. They can be null until a setter assigns them,
        /// so callers should check before invoking.
        /// </summary>
        Action ShowMenuAction { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
        Action HideMenuAction { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
