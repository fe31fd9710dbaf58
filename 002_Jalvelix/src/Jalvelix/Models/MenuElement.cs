/*
 * Describes one entry of a menu: its tag, its parent's tag, an icon, a title and the page it
 * opens. Callers raise the change notice through OnPropertyChanged, because no setter here raises
 * it.
 */
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System;

namespace Jalvelix.Models
{
    public class MenuElement : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The null-conditional call skips raising when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Constructors

        /// <summary>
        /// An element of the menu: its tag and its parent's, its icon's file and its title.
        /// </summary>
        public MenuElement(uint tag, uint parent, string image, string title)
        {
            // The tag and parent tag are only kept in private fields, and no member here exposes
            // them.
            _Tag = tag;
            _ParentTag = parent;
            // The file name is wrapped in a new Image view through ImageSource.FromFile, so each
            // element owns its own Image rather than sharing one.
            Image = new Image { Source = ImageSource.FromFile(image) };
            Title = title;
        }

        #endregion

        #region Public Properties

        private uint _Tag;
        private uint _ParentTag;

        private string _Title;
        public string Title
        {
            get => _Title;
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

        private Image _Image;
        public Image Image
        {
            get => _Image;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _Image = value; }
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

        /// <summary>
        /// Whether a tap on the element opens its page.
        /// </summary>
        public bool IsNavigationNeeded { get; set; }

        /// <summary>
        /// The page the element leads to, as the ViewModelLocator gives it.
        /// </summary>
        public Func<Page> PageName { get; set; }

        #endregion
    }
}
