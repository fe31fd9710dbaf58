/*
 * Holds a language's display name and short name, each set through a setter with no getter.
 */
namespace Jalvelix.Models
{
    public class Language
    {
        string _DisplayName = string.Empty;
        string _ShortName = string.Empty;

        public string DisplayName { set { } }
        public string ShortName { set { } }
        public Language() { }
    }
}
