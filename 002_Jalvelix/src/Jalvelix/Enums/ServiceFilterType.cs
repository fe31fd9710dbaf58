/*
 * Sequential filter codes, not flags: PastDue 1 OR Upcoming 2 gives 3, which is Completed, so the
 * combination has its own code 4.
 */
namespace Jalvelix.Enums
{
    public enum ServiceFilterType
    {
        All = 0,
        PastDue = 1,
        Upcoming = 2,
        Completed = 3,
        PastDueAndUpcoming = 4

    }
}
