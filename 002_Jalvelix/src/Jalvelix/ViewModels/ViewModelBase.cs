using System.Runtime.CompilerServices;
using System.Threading.Tasks;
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

        /// <summary>
        /// Sets the field to the value and tells the page; whether the field then holds a value.
        /// </summary>
        protected bool SetPropertyAndReturnHasChangedValue<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "")
        {
            SetProperty(ref backingStore, value, propertyName);
            return backingStore != null;
        }

        /// <summary>
        /// Shows the page busy while the view model works.
        /// </summary>
        protected Task ShowProgress()
        {
            IsBusy = true;
            return Task.CompletedTask;
        }

        protected Task HideProgress()
        {
            IsBusy = false;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Tells the page that the property changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
