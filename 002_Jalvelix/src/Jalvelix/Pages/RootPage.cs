/*
 * Lists the four directions a menu orientation can take.
 */
using System;

namespace Jalvelix.Pages;

[Flags]
public enum MenuOrientation
{
    TopToBottom = 0,
    BottomToTop = 1,
    LeftToRight = 2,
    RightToLeft = 3
}
