// Stand-in for Xamarin.Forms (not served here): objects that raise PropertyChanged.
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
    public abstract class BindableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
