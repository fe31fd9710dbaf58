/*
 * Describes an in-app product by name, description, price, SKU, identifier, order and colours.
 * Only Name and Description can be read back, and the constructor that takes an IAPProductType
 * fills both from the type.
 */
using Jalvelix.Enums;
using Jalvelix.Resources;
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

        public string Name { get => _Name; set { _Name = value; } }
        public string Description { get => _Description; set { _Description = value; } }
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

        /// <summary>
        /// The product of this app that the type names, with its description.
        /// </summary>
        public InAppProduct(IAPProductType productType)
        {
            // The product's name is the enum member's name, so ThemePack gives "ThemePack".
            _Name = productType.ToString();
            // ThemePack gets the text saying it must be bought; every other product type gets the
            // general detail description from the app's resources.
            _Description = productType == IAPProductType.ThemePack ? AppResources.ThemePackNeedsPurchase : AppResources.IAPDetailDescription;
        }
    }
}
