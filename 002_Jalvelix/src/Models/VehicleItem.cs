/*
 * Holds one vehicle for binding and editing, converts it to and from the database's Vehicle
 * entity, and exposes the extra names and fields that the dashboard and expense report read. The
 * Vehicle constructor copies the entity's stored fields in, while Vehicle and ToEF build a new
 * entity from the current values and turn a null year or mileage into 0. Detail properties write
 * through SetProperty from ValidatableBase; the sync fields, image lists and cover values are
 * stored directly. The report members are aliases of Id, Color, LicensePlate, PurchaseDate, Engine
 * and VIN, plus plain auto-properties that the item never fills itself.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Jalvelix.EF.Models;
using Jalvelix.Validation;
using Xamarin.Forms;


namespace Jalvelix.Models
{
    public class VehicleItem : ValidatableBase
    {
        #region Fields

        Guid _Id;
        string _Name;
        /// <summary>
        /// Set independently of Name; nothing here derives it, and it is not stored in the entity.
        /// </summary>
        string _NameCapitalized;
        string _Make;
        string _Model;
        /// <summary>
        /// Nullable, so an unknown year or mileage can be held here; the entity gets 0 in its
        /// place.
        /// </summary>
        int? _Year;
        int? _Mileage;
        string _Color;
        string _TirePressure;
        string _TireMakeSize;
        string _OilType;
        /// <summary>
        /// Text forms kept next to TirePressure and OilType; they are not copied to or from the
        /// entity, and Clear leaves them as they are.
        /// </summary>
        string _TirePressureText;
        string _OilTypeText;
        bool _IsSelected;
        string _Engine;
        string _VIN;
        string _LicensePlate;
        string _Notes;
        /// <summary>
        /// Display lines that are not stored in the entity.
        /// </summary>
        string _VehicleSummary1;
        string _VehicleSummary2;
        /// <summary>
        /// The field is public, so writing it directly does not go through SetProperty, unlike
        /// setting IsPrimaryVehicle.
        /// </summary>
        public bool _IsPrimaryVehicle;
        DateTime _PurchaseDate;
        int _CloudKitTransactionType;
        string _LastUpdatedDate;
        bool _IsDeleted;
        /// <summary>
        /// Images and media are filled separately; the Vehicle constructor does not load them, and
        /// the entity built here does not carry them.
        /// </summary>
        List<VehicleImageItem> _VehicleImages;
        List<MediaItem> _Media;
        /// <summary>
        /// File names only; ProfileImage and CoverImage are not copied to or from the entity, while
        /// CoverPhotoId is.
        /// </summary>
        string _ProfileImage;
        string _CoverImage;
        Guid? _CoverPhotoId;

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
                // Stored directly, not through SetProperty.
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
                if (_IsDeleted != value)
                {
                    _IsDeleted = value;
                }
            }
        }

        #endregion



        #region VehicleImages - Vehicles Images For Display

        /// <summary>
        /// Holds each VehicleImageItem for display in the detail view.
        /// </summary>
        public List<VehicleImageItem> VehicleImages
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleImages;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Compares references, so a list changed in place does not count as a new value;
                // the setter only swaps which list is held.
                if (_VehicleImages != value)
                {
                    _VehicleImages = value;
                }
            }
        }

        #endregion



        #region Media - Vehicles Videos For Display

        /// <summary>
        /// Holds each MediaItem for display in the detail view.
        /// </summary>
        public List<MediaItem> Media
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Media;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Like VehicleImages, it only swaps the held list reference.
                if (_Media != value)
                {
                    _Media = value;
                }
            }
        }

        #endregion



        #region ProfileImage - Holds The File Name Of The Profile Image

        /// <summary>
        /// The profile image displayed at the top of the detail view
        /// and in the list views.
        /// </summary>
        public string ProfileImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ProfileImage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_ProfileImage != value)
                {
                    _ProfileImage = value;
                }
            }
        }

        #endregion



        #region CoverImage - Holds The File Name Of The Cover Image

        /// <summary>
        /// The file name of the cover image.
        /// </summary>
        public string CoverImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CoverImage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (_CoverImage != value)
                {
                    _CoverImage = value;
                }
            }
        }

        #endregion



        #region CoverPhotoId - CloudKit Record Id Of the Cover Photo

        /// <summary>
        /// The record id of the cover photo.
        /// </summary>
        public Guid? CoverPhotoId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CoverPhotoId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Carried both ways through the entity, unlike the image file names.
                if (_CoverPhotoId != value)
                {
                    _CoverPhotoId = value;
                }
            }
        }

        #endregion



        #region Id

        /// <summary>
        /// Leaves Id as Guid.Empty and Year and Mileage null until set; only Clear gives a new
        /// random Id.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleItem()
        {
        }

        /// <summary>
        /// The item of a vehicle as the database holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleItem(Vehicle vehicle)
        {
            // A null vehicle throws NullReferenceException here, before any value is set. Notes,
            // NameCapitalized, the text forms, summaries, images, media, ProfileImage and
            // CoverImage are not read from the entity.
            Id = vehicle.Id;
            Name = vehicle.Name;
            Make = vehicle.Make;
            Model = vehicle.Model;
            // A null year saved through Vehicle is stored as 0, so an item built back from that
            // entity holds Year 0, not null; Mileage behaves the same way.
            Year = vehicle.Year;
            Mileage = vehicle.Mileage;
            Color = vehicle.Color;
            OilType = vehicle.OilType;
            TirePressure = vehicle.TirePressure;
            TireMakeSize = vehicle.TireMakeSize;
            Engine = vehicle.Engine;
            VIN = vehicle.VIN;
            LicensePlate = vehicle.LicensePlate;
            IsPrimaryVehicle = vehicle.IsPrimaryVehicle;
            PurchaseDate = vehicle.PurchaseDate;
            CoverPhotoId = vehicle.CoverPhotoId;
            LastUpdatedDate = vehicle.LastUpdatedDate;
            IsDeleted = vehicle.IsDeleted;
        }

        /// <summary>
        /// The vehicle as the database holds it.
        /// </summary>
        public Vehicle Vehicle => new Vehicle
        {
            Id = Id,
            Name = Name,
            Make = Make,
            Model = Model,
            Year = Year ?? 0,
            Mileage = Mileage ?? 0,
            Color = Color,
            OilType = OilType,
            TirePressure = TirePressure,
            TireMakeSize = TireMakeSize,
            Engine = Engine,
            VIN = VIN,
            LicensePlate = LicensePlate,
            IsPrimaryVehicle = IsPrimaryVehicle,
            PurchaseDate = PurchaseDate,
            CoverPhotoId = CoverPhotoId,
            LastUpdatedDate = LastUpdatedDate,
            IsDeleted = IsDeleted,
        };

        /// <summary>
        /// The vehicle as the database holds it, for the iCloud sync.
        /// </summary>
        public Vehicle ToEF() => Vehicle;

        public Guid Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Id;
            // Id also backs ID and VehicleUid, so changing any of the three changes all of them.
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

        #region NameCapitalized

        public string NameCapitalized
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _NameCapitalized;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _NameCapitalized, value);
        }

        #endregion

        #region Make

        public string Make
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Make;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Make, value);
        }

        #endregion

        #region Model

        public string Model
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Model;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Model, value);
        }

        #endregion

        #region Year

        public int? Year
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Year;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Year, value);
        }

        #endregion

        #region Mileage

        public int? Mileage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Mileage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Mileage, value);
        }

        #endregion

        #region Color

        /// <summary>
        /// ProfileColorUidList repeats this value on both sides of a bar: a Color of Blue gives
        /// Blue|Blue, and a null Color gives just |.
        /// </summary>
        public string Color
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Color;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Color, value);
        }

        #endregion

        #region Engine

        /// <summary>
        /// Read again by the dashboard as EngineNumber.
        /// </summary>
        public string Engine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Engine;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Engine, value);
        }
        #endregion

        #region VIN

        /// <summary>
        /// Read again by the dashboard as SerialNumber.
        /// </summary>
        public string VIN
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VIN;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VIN, value);
        }
        #endregion

        #region LicensePlate

        /// <summary>
        /// Read again by the dashboard as LicensePlat.
        /// </summary>
        public string LicensePlate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _LicensePlate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _LicensePlate, value);
        }
        #endregion

        #region PurchaseDate

        /// <summary>
        /// DateTime.MinValue until set; read again as DatePurchased.
        /// </summary>
        public DateTime PurchaseDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _PurchaseDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _PurchaseDate, value);
        }
        #endregion

        #region Notes

        /// <summary>
        /// Not carried to or from the entity.
        /// </summary>
        public string Notes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Notes;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Notes, value);
        }
        #endregion

        #region OilType

        public string OilType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _OilType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _OilType, value);
        }
        #endregion

        #region OilTypeText

        public string OilTypeText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _OilTypeText;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _OilTypeText, value);
        }
        #endregion

        #region TireMakeSize

        public string TireMakeSize
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _TireMakeSize;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _TireMakeSize, value);
        }
        #endregion

        #region TirePressure

        public string TirePressure
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _TirePressure;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _TirePressure, value);
        }
        #endregion

        #region TirePressureText

        public string TirePressureText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _TirePressureText;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _TirePressureText, value);
        }
        #endregion

        #region VehicleSummary1

        public string VehicleSummary1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleSummary1;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VehicleSummary1, value);
        }
        #endregion

        #region VehicleSummary2

        public string VehicleSummary2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleSummary2;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VehicleSummary2, value);
        }
        #endregion

        #region IsPrimaryVehicle

        /// <summary>
        /// Carried both ways through the entity.
        /// </summary>
        public bool IsPrimaryVehicle
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsPrimaryVehicle;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _IsPrimaryVehicle, value);
        }
        #endregion

        #region IsSelected

        /// <summary>
        /// Selection state for lists only; Clear resets it, and the entity does not hold it.
        /// </summary>
        public bool IsSelected
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsSelected;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _IsSelected, value);
        }
        #endregion

        #region Clear

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            #region Fields

            // Writes a new random Guid straight to the field, bypassing SetProperty, while every
            // other value below goes through its property.
            _Id = Guid.NewGuid();
            Name = null;
            NameCapitalized = null;
            Make = null;
            Model = null;
            // Year and Mileage return to null, so an entity built after Clear holds 0 for both.
            Year = null;
            Mileage = null;
            Color = null;
            TirePressure = null;
            TireMakeSize = null;
            OilType = null;
            Engine = null;
            VIN = null;
            LicensePlate = null;
            Notes = null;
            VehicleSummary1 = null;
            VehicleSummary2 = null;
            IsPrimaryVehicle = false;
            IsSelected = false;
            // new DateTime() is DateTime.MinValue, the value a new item starts with. OilTypeText,
            // TirePressureText, the sync fields, the image lists, media, the image file names and
            // CoverPhotoId are left untouched.
            PurchaseDate = new DateTime();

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

        #region Report

        /// <summary>
        /// The vehicle's Id, as the dashboard reads it, and as text, as the expense report names it.
        /// </summary>
        public Guid ID
        {
            // Setting ID goes through Id and so through SetProperty.
            get => Id;
            set => Id = value;
        }

        public string VehicleUid
        {
            // Formats Id in Guid's default form: 32 hex digits in hyphen-separated groups.
            get => Id.ToString();
            // Guid.Parse throws ArgumentNullException for null and FormatException for text that
            // is not a Guid, and Id is left unchanged in both cases.
            set => Id = Guid.Parse(value);
        }

        /// <summary>
        /// The vehicle's profile colours (light|dark), as the expense report reads them: its colour for both.
        /// </summary>
        public string ProfileColorUidList => Color + "|" + Color;

        /// <summary>
        /// What the expense report shows of the vehicle: its button, badge, odometer, fuel, pictures, units, colour
        /// and tags. This app records no fuel type, pictures as text or tags of a vehicle.
        /// </summary>
        public string ButtonWidth { get; set; }
        /// <summary>
        /// Plain auto-properties with no link to the vehicle's own fields; they stay null until the
        /// report code sets them.
        /// </summary>
        public string NumberBadge { get; set; }
        public string ButtonColor { get; set; }
        public string Odometer { get; set; }
        public string GasType { get; set; }
        public string PhotoBase64String { get; set; }
        public string LogoBase64String { get; set; }
        public string DistanceUnit { get; set; }
        public string VolumeUnit { get; set; }
        public string ProfileColor { get; set; }
        public string VehicleTagList { get; set; }
        /// <summary>
        /// Null until assigned; nothing here creates the list.
        /// </summary>
        public List<string> TagBag { get; set; }
        /// <summary>
        /// False unless set.
        /// </summary>
        public bool TagVisible { get; set; }

        /// <summary>
        /// What the dashboard's card of a day shows of the vehicle: its plate, purchase date, engine and serial
        /// number under the dashboard's names; its odometer reading, receipt, insurance provider and plan, and
        /// owner, which this app records for no vehicle.
        /// </summary>
        public string LicensePlat => LicensePlate;
        /// <summary>
        /// Reads PurchaseDate on every access, so it gives DateTime.MinValue for a vehicle with no
        /// purchase date set.
        /// </summary>
        public DateTime DatePurchased => PurchaseDate;
        public string EngineNumber => Engine;
        public string SerialNumber => VIN;
        /// <summary>
        /// Independent of Mileage; it neither reads nor changes that value.
        /// </summary>
        public string OdometerReading { get; set; }
        public string OfficialReceipt { get; set; }
        public string ProviderName { get; set; }
        public string PlanNumber { get; set; }
        public string RegisteredOwner { get; set; }

        #endregion
    }
}
