/*
 * Holds a photo's date, caption, description and blacked-out flag in private fields; Caption is
 * the only one that can be read back.
 */
namespace Jalvelix.iOS.Models
{
    public class PhotoInfo
    {
        string _DateTaken;
        public string DateTaken { set { _DateTaken = value; } }

        string _Caption;
        public string Caption { get { return _Caption; } set { _Caption = value; } }

        string _Description;
        public string Description { set { _Description = value; } }

        bool _IsBlackedOut;
        public bool IsBlackedOut { set { _IsBlackedOut = value; } }
    }
}
