/*
 * Holds the parent selectable view model and the navigation for a content page, storing the parent
 * both in a private field and in the read-only Parent property.
 */
using Jalvelix.IContracts;
using Xamarin.Forms;
using Jalvelix.ViewModels;
using Jalvelix.Helpers;
namespace Jalvelix.ViewModels
{
    public class ContentViewModel : ViewModelBase
    {
        INavigation _Navigation;
        private readonly ISelectableContentViewModel _ParentViewModel;

        public ISelectableContentViewModel Parent { get; }
        public ContentViewModel(ISelectableContentViewModel parent, INavigation navigation) 
            {
                _Navigation = navigation;
                _ParentViewModel = parent;
                Parent = parent;
            }
  }

}
