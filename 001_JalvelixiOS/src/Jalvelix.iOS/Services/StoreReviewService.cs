/*
 * Asks StoreKit to show the App Store rating prompt, and the system decides whether the prompt
 * actually appears.
 */
using StoreKit;
using Jalvelix.IContracts;
using Jalvelix.iOS.Services;
using Xamarin.Forms;

[assembly: Dependency(typeof(StoreReviewService))]

namespace Jalvelix.iOS.Services
{
    public class StoreReviewService : IStoreReviewService
    {
        public void RequestReview()
        {
            SKStoreReviewController.RequestReview();
        }
    }
}
