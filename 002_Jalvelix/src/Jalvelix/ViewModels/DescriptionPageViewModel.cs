/*
 * Lets a page edit the parent view model's Content text in both directions. Setting
 * ParentViewModel copies the parent's Content in and raises a change, and each different value set
 * on Content is written straight back to the parent.
 */
using FormsToolkit;
using Jalvelix.IContracts;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
   public  class DescriptionPageViewModel : ViewModelBase
    {
        INavigation _Navigation;
        ISelectableContentViewModel _ParentViewModel;
        public ISelectableContentViewModel ParentViewModel { get { return _ParentViewModel; } set { _ParentViewModel = value; GetContent(); } }

        string _Content;
        /// <summary>
        /// The text the person types: it goes back to the form that opened the page as it is typed.
        /// </summary>
        public string Content
        {
            get { return _Content; }
            set
            {
                if (_Content == value)
                    return;
                _Content = value;
                _ParentViewModel.Content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        public DescriptionPageViewModel(ISelectableContentViewModel parent, INavigation navigation)
            {
                _Navigation = navigation;
                // Assigning through the property rather than the field runs GetContent, so the
                // page opens showing the parent's current text.
                ParentViewModel = parent;
            }
        private void GetContent()
            { 
                // This writes the field, not the Content setter, so loading the text does not push
                // the same value back to the parent.
                _Content = _ParentViewModel.Content;
                OnPropertyChanged(nameof(Content));
            }
    }
}
