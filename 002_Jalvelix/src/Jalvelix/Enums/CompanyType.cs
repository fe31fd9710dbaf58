/*
 * Classifies a company as Recruiting or Client; Recruiting is the zero default.
 */
namespace Jalvelix.Enums
{
    public enum CompanyType
    {
        Recruiting = 0,
        Client = 1
    }
}
