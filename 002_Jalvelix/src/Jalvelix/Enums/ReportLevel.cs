/*
 * Report severities rising from Informational at zero to level two.
 */
namespace Jalvelix.Enums
{
    public enum ReportLevel
    {
        Informational = 0,
        Warning = 1,
        Attension = 2
    }
}
