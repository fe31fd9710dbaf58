using Jalvelix.Enums;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    /// <summary>
    /// A name to show for an option and the number it stands for.
    /// </summary>
    public class OptionItem
    {
        private string _Name;
        private int _Value;

        #region Properties

        public string Name
        {
            get => _Name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        public int Value
        {
            get => _Value;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Value = value; }
        }

        #endregion
    }

    /// <summary>
    /// Like OptionItem, with the page, image, price and chosen flag of an option. Its number is
    /// held once, in the Value field.
    /// </summary>
    public class OptionItemType
    {
        private string _Name;
        private int _Value;

        #region Properties

        public string Name
        {
            get => _Name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Name = value; }
        }

        public int Value
        {
            get => _Value;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Value = value; }
        }

        /// <summary>
        /// The page that adds an expense of this kind.
        /// </summary>
        public System.Type PageName { get; set; }

        public string Image { get; set; }

        public string Price { get; set; }

        /// <summary>
        /// Whether the option is the one chosen, and its number, as the expense report reads them: its Value.
        /// </summary>
        public bool Status { get; set; }

        /// <summary>
        /// Another name for Value. Both read and write the same field, so setting one changes the
        /// other.
        /// </summary>
        public int EnumValue
        {
            get => Value;
            set => Value = value;
        }

        #endregion
    }
}
