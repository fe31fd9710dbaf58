using MvvmHelpers;

namespace Jalvelix.Models
{
    /// <summary>
    /// A model whose properties raise PropertyChanged as they change.
    /// </summary>
    public class TrackableObject : ObservableObject
    {
    }
}
