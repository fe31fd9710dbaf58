using Jalvelix.EF;
using Jalvelix.Pages;
using Xamarin.Forms;

namespace Jalvelix
{
    public class App : Application
    {
        public App()
        {
            ServiceContainer.Register(() => new DatabaseContext());

            using (var context = ServiceContainer.Resolve<DatabaseContext>())
            {
                context.Database.EnsureCreated();
            }

            MainPage = new NavigationPage(new JalvelixTabbedPage());
        }
    }
}
