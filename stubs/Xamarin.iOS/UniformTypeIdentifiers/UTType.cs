// Stand-in for Xamarin.iOS' UniformTypeIdentifiers (the iOS host, not served here): a type of file.
using Foundation;

namespace UniformTypeIdentifiers
{
    public class UTType : NSObject
    {
        internal UTType(string identifier, params string[] extensions)
        {
            Identifier = identifier;
            Extensions = extensions;
        }

        public string Identifier { get; }

        internal string[] Extensions { get; }
    }
}
