using MvvmHelpers;

namespace Jalvelix.ViewModels
{
    /// <summary>
    /// The base of the app's view models: a title, a busy flag, PropertyChanged, and the count of
    /// the items that the page lists.
    /// </summary>
    public class ViewModelBase : BaseViewModel
    {
        int _BagCount;

        public int BagCount
        {
            get => _BagCount;
            set => SetProperty(ref _BagCount, value);
        }
    }
}
