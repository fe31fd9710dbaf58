/*
 * Holds one shop's details for binding and converts them to and from the database's Shop entity.
 * Most properties write through SetProperty from ValidatableBase, while the three sync fields and
 * the two image-file fields are stored directly. An item built from a Shop is filled through the
 * Shop setter. Reading Shop or ToEF builds a new Shop from the current values, so edits to a
 * returned Shop never reach the item. Clear resets the item for reuse under a new random Id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Jalvelix.EF.Models;
using Jalvelix.Validation;
using Xamarin.Forms;


namespace Jalvelix.Models
{
    public class ShopItem : ValidatableBase
    {
        #region Fields
        Guid _Id;
        string _Name;
        string _NameCap;
        string _Website;
        string _Address;
        string _FormattedAddress;
        string _City;
        string _State;
        string _ZipCode;
        string _Country;
        string _Phone;
        string _Fax;
        string _ShopSummary;
        bool _IsPrimaryShop;
        bool _IsSelected;
        ImageSource _Image;
        ICommand _Command;
        /// <summary>
        /// _ImagesFolderName and _FirstImageFileName have no public property; they only pass
        /// between the item and its Shop entity through the Shop getter and setter.
        /// </summary>
        string _ImagesFolderName;
        string _FirstImageFileName;
        string _Notes;
        /// <summary>
        /// Stays 0 after construction and is put back to 0 by Clear; it is not carried to or from
        /// the Shop entity.
        /// </summary>
        int _CloudKitTransactionType;
        string _LastUpdatedDate;
        bool _IsDeleted;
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
                // Assigns the field directly rather than through SetProperty, unlike the shop's
                // detail properties.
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
                if (_LastUpdatedDate != value)
                {
                    // Stored as text; LastUpdateDate parses it with the invariant culture, and a
                    // null or unparsable value reads as the current local time, so that result
                    // changes on every read.
                    _LastUpdatedDate = value;
                }
            }
        }

        #endregion



        #region IsDeleted - The Recode Has Been Deleted Flag

        /// <summary>
        /// Here it is used to hold whether or not the CloudKit record is marked as deleted.
        /// </summary>
        public bool IsDeleted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsDeleted;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Carried to and from the Shop entity, unlike the transaction type.
                if (_IsDeleted != value)
                {
                    _IsDeleted = value;
                }
            }
        }

        #endregion



        #region Id

        /// <summary>
        /// Leaves Id as Guid.Empty and every other field at its default until set; only Clear gives
        /// a new random Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ShopItem()
        {
        }

        public Guid Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Id;
            // Id also feeds CloudKitId and Identifier, so changing it moves both, unless
            // CloudKitId has been set explicitly.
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

        #region NameCap

        /// <summary>
        /// Set independently of Name; nothing here derives it, and the Shop getter does not carry
        /// it.
        /// </summary>
        public string NameCap
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _NameCap;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _NameCap, value);
        }

        #endregion

        #region Address

        public string Address
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Address;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Address, value);
        }
        #endregion

        #region FormattedAddress

        /// <summary>
        /// Separate from Address and not carried to the Shop entity; only Address round-trips.
        /// </summary>
        public string FormattedAddress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _FormattedAddress;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _FormattedAddress, value);
        }
        #endregion

        #region City

        public string City
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _City;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _City, value);
        }

        #endregion

        #region State

        public string State
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _State;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _State, value);
        }

        #endregion

        #region ZipCode

        public string ZipCode
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ZipCode;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ZipCode, value);
        }
        #endregion

        #region Country

        public string Country
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Country;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Country, value);
        }

        #endregion

        #region Website

        public string Website
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Website;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Website, value);
        }

        #endregion

        #region Phone

        public string Phone
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Phone;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Phone, value);
        }

        #endregion

        #region Fax

        public string Fax
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Fax;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Fax, value);
        }
        #endregion

        #region Notes

        /// <summary>
        /// Not copied by the Shop getter or setter, so notes do not reach the database entity
        /// through this item.
        /// </summary>
        public string Notes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Notes;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Notes, value);
        }
        #endregion

        #region ShopSummary

        /// <summary>
        /// Display text only; it is not part of the Shop built by the getter.
        /// </summary>
        public string ShopSummary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ShopSummary;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ShopSummary, value);
        }
        #endregion

        #region IsPrimaryShop

        /// <summary>
        /// Carried both ways through the Shop entity.
        /// </summary>
        public bool IsPrimaryShop
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsPrimaryShop;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _IsPrimaryShop, value);
        }
        #endregion

        #region Image

        /// <summary>
        /// A Xamarin.Forms ImageSource for display; it is not carried to Shop, which takes only the
        /// folder and first file name.
        /// </summary>
        public ImageSource Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Image;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Image, value);
        }
        #endregion

        #region IsSelected

        /// <summary>
        /// UI selection state only; Clear resets it to false, and the Shop entity does not hold it.
        /// </summary>
        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _IsSelected, value);
        }
        #endregion

        #region Command

        /// <summary>
        /// What a tap on the shop's row does.
        /// </summary>
        public ICommand Command
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Command;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Command, value);
        }
        #endregion

        #region Shop

        /// <summary>
        /// The item of a shop as the database holds it.
        /// </summary>
        public ShopItem(Shop shop)
        {
            // Runs the Shop setter, which reads every member of shop, so a null shop throws
            // NullReferenceException.
            Shop = shop;
        }

        /// <summary>
        /// The shop as the database holds it, for the iCloud sync.
        /// </summary>
        public Shop ToEF() => Shop;

        /// <summary>
        /// Null until CloudKitId is assigned; while it is null, CloudKitId follows Id.
        /// </summary>
        Guid? _CloudKitId;

        /// <summary>
        /// The name of the shop's record in iCloud: the shop's Id unless set.
        /// </summary>
        public Guid CloudKitId
        {
            // Falls back to Id while no explicit value is stored: for an item with Id A it reads
            // A, and after Id becomes B it reads B; once set to C it stays C whatever Id does, and
            // Clear does not reset it.
            get => _CloudKitId ?? Id;
            set => _CloudKitId = value;
        }

        /// <summary>
        /// The shop's Id, as iCloud's record names it.
        /// </summary>
        public Guid Identifier => Id;

        /// <summary>
        /// When the shop last changed (its LastUpdatedDate), as a moment.
        /// </summary>
        public DateTime LastUpdateDate => DateTime.TryParse(LastUpdatedDate, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var date) ? date : DateTime.Now;

        /// <summary>
        /// The shop as the database holds it.
        /// </summary>
        public Shop Shop
        {
            // Builds a new Shop on every read, so two reads give two separate objects; NameCap,
            // FormattedAddress, ShopSummary, Notes, IsSelected, Image, Command and
            // CloudKitTransactionType are not carried.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new Shop
            {
                Id = Id,
                Name = Name,
                Website = Website,
                Address = Address,
                City = City,
                State = State,
                ZipCode = ZipCode,
                Country = Country,
                Phone = Phone,
                Fax = Fax,
                IsPrimaryShop = IsPrimaryShop,
                LastUpdatedDate = LastUpdatedDate,
                IsDeleted = IsDeleted,
                ImagesFolderName = _ImagesFolderName,
                FirstImageFileName = _FirstImageFileName,
            };
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Each value goes through the item's own property. A null value throws on this
                // first member before anything changes.
                Id = value.Id;
                Name = value.Name;
                Website = value.Website;
                Address = value.Address;
                City = value.City;
                State = value.State;
                ZipCode = value.ZipCode;
                Country = value.Country;
                Phone = value.Phone;
                Fax = value.Fax;
                IsPrimaryShop = value.IsPrimaryShop;
                LastUpdatedDate = value.LastUpdatedDate;
                IsDeleted = value.IsDeleted;
                // The two image-file fields are written directly because they have no properties;
                // Notes, NameCap and the other display-only fields keep their previous values.
                _ImagesFolderName = value.ImagesFolderName;
                _FirstImageFileName = value.FirstImageFileName;
            }
        }
        #endregion

        #region Clear

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            #region Fields

            // Gives a fresh random Id rather than Guid.Empty, so the cleared item and any Shop
            // built from it carry a new identity.
            _Id = Guid.NewGuid();
            // Every field is assigned directly, so none of these resets goes through SetProperty.
            _Name = null;
            _NameCap = null;
            _Website = null;
            _Address = null;
            _FormattedAddress = null;
            _City = null;
            _State = null;
            _ZipCode = null;
            _Country = null;
            _Phone = null;
            _Fax = null;
            _ShopSummary = null;
            _IsPrimaryShop = false;
            _IsSelected = false;
            _Image = null;
            _ImagesFolderName = null;
            _FirstImageFileName = null;
            _Notes = null;

            #endregion

            #region Base

            // Sync state returns to the values a new item has: transaction type 0, no last-updated
            // text and not deleted; _Command and _CloudKitId are left as they were.
            _CloudKitTransactionType = 0;
            _LastUpdatedDate = null;
            _IsDeleted = false;

            #endregion
        }
        #endregion

        #region Validate

        /// <summary>
        /// Adds no validation rules of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Validate()
        {
        }
        #endregion
    }
}
