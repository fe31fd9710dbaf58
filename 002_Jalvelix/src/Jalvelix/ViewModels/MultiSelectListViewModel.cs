using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Jalvelix.Models;

namespace Jalvelix.ViewModels;

public interface ICellUpdatable
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update(List<ChangedMediaItem> ChangedMediaItems);
}
