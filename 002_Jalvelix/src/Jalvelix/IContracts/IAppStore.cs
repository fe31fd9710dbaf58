/*
 * Platform hooks that open store pages: an app's review page, its listing, or the developer's
 * page.
 */
namespace Jalvelix.IContracts
{
    public interface IAppStore
    {
        void OpenStoreReviewPage(string appId);

        void OpenDeveloperPage();

        void OpenAppPage(string appId);
    }
}
