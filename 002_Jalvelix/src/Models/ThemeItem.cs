/*
 * Holds one theme's name, colours and flags for binding. It derives from TrackableObject and
 * writes most values through its SetProperty, while the transaction type and last-updated text are
 * stored directly. ThemeId is only another name for Id, so the two always read the same value. The
 * theme carries no deleted flag and no conversion to a database entity.
 */
using System;
using System.Runtime.CompilerServices;
using Jalvelix.ViewModels;
using Xamarin.Forms;


namespace Jalvelix.Models
{
    public partial class ThemeItem : TrackableObject
    {
        #region Fields

        Guid _Id;
        string _Name;
        bool _IsCurrent;
        /// <summary>
        /// Stays 0 unless set; this class has no Clear to reset it.
        /// </summary>
        int _CloudKitTransactionType;
        string _LastUpdatedDate;
        /// <summary>
        /// Xamarin.Forms Color is a struct, so an unset colour holds the struct's default value and
        /// is never null.
        /// </summary>
        Color _BackgroundColor;
        Color _ForegroundColor;
        Color _CurrentThemeFillColor;

        #endregion


        #region CloudKitTransactionType - CloudKit Record Transaction Type

        /// <summary>
        /// Indicates whether or not this instance is a newly inserted record, a record
        /// updated, or one deleted.
        /// </summary>
        public int CloudKitTransactionType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CloudKitTransactionType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Writes the field directly rather than through SetProperty, as Name and the
                // colours do.
                if (_CloudKitTransactionType != value)
                {
                    _CloudKitTransactionType = value;
                }
            }
        }

        #endregion



        #region LastUpdatedDate - The Last Modified Date Of This Record

        /// <summary>
        /// When using CloudKit we update this property.
        /// </summary>
        public string LastUpdatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _LastUpdatedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Kept as free text; nothing here parses it.
                if (_LastUpdatedDate != value)
                {
                    _LastUpdatedDate = value;
                }
            }
        }

        #endregion



        #region Id

        public Guid Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Id, value);
        }

        #endregion

        #region Name

        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Name;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Name, value);
        }

        #endregion

        #region BackgroundColor

        public Color BackgroundColor
        {
            get => _BackgroundColor;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _BackgroundColor, value);
        }

        #endregion

        #region ForegroundColor

        public Color ForegroundColor
        {
            get => _ForegroundColor;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ForegroundColor, value);
        }

        #endregion

        #region CurrentThemeFillColor

        public Color CurrentThemeFillColor
        {
            get => _CurrentThemeFillColor;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _CurrentThemeFillColor, value);
        }

        #endregion

        #region IsCurrent

        /// <summary>
        /// Set per item; this class does not touch IsCurrent on any other theme item.
        /// </summary>
        public bool IsCurrent
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsCurrent;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _IsCurrent, value);
        }

        #endregion

        #region ThemeId

        /// <summary>
        /// The Id of the theme in the database: the item's Id.
        /// </summary>
        public Guid ThemeId
        {
            // Reads and writes Id, so setting ThemeId to X is the same as setting Id to X and goes
            // through SetProperty.
            get => Id;
            set => Id = value;
        }

        #endregion

        #region IsPremium

        /// <summary>
        /// False unless set; no other member reads it.
        /// </summary>
        bool _IsPremium;

        public bool IsPremium
        {
            get => _IsPremium;
            set => SetProperty(ref _IsPremium, value);
        }

        #endregion

        #region ThemeItem

        /// <summary>
        /// Leaves Id at Guid.Empty, Name null and the colours at their default until they are set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ThemeItem()
        {
        }

        #endregion
    }
}
