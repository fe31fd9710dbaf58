using Jalvelix.ViewModels;

namespace Jalvelix.Pages
{
    public partial class MenuPage
    {
        /// <summary>
        /// The menu's view model.
        /// </summary>
        MainMenuViewModel VM => (MainMenuViewModel)BindingContext;

        /// <summary>
        /// Shows the menu's elements.
        /// </summary>
        void RenderPage()
        {
            // Called from OnAppearing, so the menu is configured again each time the page shows.
            VM.Configure();
        }
    }
}
