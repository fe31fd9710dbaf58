// Stand-in for Xamarin.iOS' StoreKit (billing, not served here): the review prompt shows nothing.
namespace StoreKit
{
    public static class SKStoreReviewController
    {
        public static void RequestReview()
        {
        }
    }
}
