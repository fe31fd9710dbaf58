using FormsToolkit;
using Jalvelix.Interfaces;
using Jalvelix.IContracts;
using Xamarin.Forms;

namespace Jalvelix.ViewModels
{
   public  class DescriptionPageViewModel : ViewModelBase
    {
        INavigation _Navigation;
        ISelectableContentViewModel _ParentViewModel;
        public ISelectableContentViewModel ParentViewModel { set{ } }

        string _Content;
        public string Content { set{ } }

        public DescriptionPageViewModel(ISelectableContentViewModel parent, INavigation navigation)
            {
            }
        private void GetContent()
            { 
            }
    }
}
