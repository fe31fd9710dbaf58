/*
 * Declares a model of a game item's detail that implements IItemDetail. It holds the item's id,
 * name, description, parent, title, icon, background, image source and game type in private
 * fields, and each of its properties has a setter and no getter.
 */
using Jalvelix.IContracts;
using Jalvelix.Enums;
using Jalvelix.Services;
using Jalvelix.Resx;
using Jalvelix.Themes;
using Jalvelix.Helpers;

namespace Jalvelix.Models
{
    public class GameItemDetail : IItemDetail
    {
        int _GameItemId;
        string _GameItemName;
        string _GameItemDescription;
        string _ParentId;
        string _GameTitle;
        string _GameItemIcon;
        string _GameItemBackground;
        bool _IsSymbolIcon;
        string _ImageSource;
        int _GameType;

        public int GameItemId { set { } }
        public string GameItemName { set { } }
        public string GameItemDescription { set { } }
        public string ParentId { set { } }
        public string GameTitle { set { } }
        public string GameItemIcon { set { } }
        public string GameItemBackground { set { } }
        public bool IsSymbolIcon { set { } }
        public string ImageSource { set { } }
        public int GameType { set { } }

        public GameItemDetail() { }
    }
}
