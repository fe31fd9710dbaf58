using Xamarin.Forms;

namespace Jalvelix.Models
{
    public class InAppProduct
    {
        string _Name = string.Empty;
        string _Description = string.Empty;
        long _Price = 0;
        string _FormattedPrice = string.Empty;
        string _SKU = string.Empty;
        string _ProductIdentifier = string.Empty;
        int _Sequence;
        bool _NeedsPreview;
        int _ItemType;
        Color _TextColor;
        Color _SymbolForeground;

        public string Name { set { } }
        public string Description { set { } }
        public long Price { set { } }
        public string FormattedPrice { set { } }
        public string SKU { set { } }
        public string ProductIdentifier { set { } }
        public Color SymbolForeground { set { } }
        public Color TextColor { set { } }
        public int Sequence { set { } }
        public int ItemType { set { } }
        public bool NeedsPreview { set { } }

        public InAppProduct() { }
    }
}
