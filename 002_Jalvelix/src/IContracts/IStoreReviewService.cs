/*
 * Contract with one parameterless call, RequestReview, that returns nothing.
 */
namespace Jalvelix.IContracts
{
    public interface IStoreReviewService
    {
        void RequestReview();
    }
}
