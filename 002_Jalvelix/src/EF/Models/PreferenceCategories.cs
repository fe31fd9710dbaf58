/*
 * Preference categories; only General, with value 0, is defined.
 */
namespace Jalvelix.EF.Models
{
    public enum PreferenceCategories
    {
        General = 0
    }
}
