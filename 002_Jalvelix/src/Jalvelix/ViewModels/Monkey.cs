/*
 * Holds a name, location, details and image URL as four strings that can each be set but not read
 * back.
 */
namespace Jalvelix.ViewModels
{
    public class Monkey
    {
        string _name;
        string _location;
        string _details;
        string _imageUrl;

        public string Name { set { _name = value; } }
        public string Location { set { _location = value; } }
        public string Details { set { _details = value; } }
        public string ImageUrl { set { _imageUrl = value; } }
    }
}
