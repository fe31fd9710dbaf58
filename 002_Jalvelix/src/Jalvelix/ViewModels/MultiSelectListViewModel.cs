/*
 * Declares what a host of MediaItem list cells must offer: applying a list of changed items, a
 * confirmation prompt built from caller-supplied title, message and button labels, error display,
 * and refreshing one item's snapshot at a given index.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Jalvelix.Models;

namespace Jalvelix.ViewModels;

public interface ICellUpdatable
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update(List<ChangedMediaItem> ChangedMediaItems);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task<bool> Confirm(string title, string message, string accept, string cancel);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task ShowErrorAsync(Exception exception);

    [MethodImpl(MethodImplOptions.NoInlining)]
    Task ShowErrorAsync(string message, Exception exception);

    /// <summary>
    /// Takes a handler for lists of ChangedMediaItem along with the item and its index.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    void UpdateSnapshot(MediaItem media, int index, EventHandler<List<ChangedMediaItem>> cellItemChanged);
}
