using Xamarin.Forms;
using System.Runtime.CompilerServices;
using System.ComponentModel;

namespace Jalvelix.Models
{
    public class MenuElement : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Public Properties

        private string _Title;
        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Title = value; }
        }

        private string _Description;
        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Description = value; }
        }

        public Image Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { }
        }

        private int _Size;
        public int Size
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Size = value; }
        }

        public int _ViewType = 0;
        public int ViewType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ViewType = value; }
        }

        #endregion
    }
}
