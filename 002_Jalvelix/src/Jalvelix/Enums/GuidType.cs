/*
 * Two Guid kinds, Company and Recruiter, with Company as the zero default.
 */
namespace Jalvelix.Enums
{
    public enum GuidType
    {
        Company = 0,
        Recruiter = 1
    }
}
