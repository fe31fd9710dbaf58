/*
 * Wraps a Maintenance entity as a bindable, validatable item for the maintenance and service
 * forms. The Maintenance property maps between the two. Setting it fills the item, derives text
 * for the cost and date, and pulls the vehicle and shop names and whether documents exist from the
 * entity's navigation values. Reading it builds a new entity in which several form values change
 * name: Cost becomes Amount, Milage and OilKm become text odometer readings, and the two nullable
 * dates become MaintenanceDate and ReplacementReminderDate. Aliases such as Service and Price let
 * the form bind to the same values under other names. Clear prepares a new entry, and Validate
 * adds messages to the inherited Errors list.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Jalvelix.EF;
using Jalvelix.EF.Models;
using Jalvelix.Validation;

namespace Jalvelix.Models
{
    public class MaintenanceItem : ValidatableBase
    {
        Guid _Id;
        string _Name = string.Empty;
        string _NameCap = string.Empty;
        string _Description = string.Empty;
        string _ServiceAdvisor = string.Empty;
        decimal _Cost;
        /// <summary>
        /// Holds the cost formatted for display, which the mapping fills with the "N" format; Cost
        /// holds the number.
        /// </summary>
        string _CostText;
        string _MaintenanceSummary;
        DateTime _ServiceDate = DateTime.Today;
        /// <summary>
        /// Holds the service date as current-culture text; it is set beside _ServiceDate by the
        /// mapping and by Clear.
        /// </summary>
        string _ServiceDateText;
        /// <summary>
        /// Starts at today's midnight, and Clear moves it to one year from today.
        /// </summary>
        DateTime _WarrantyExpirationDate = DateTime.Today;
        Guid _VehicleId;
        Guid _ShopId;
        /// <summary>
        /// Links the maintenance to an expense by id; the mapping copies it both ways unchanged.
        /// </summary>
        Guid _ExpenseId;
        /// <summary>
        /// These two are public fields, so writing them directly bypasses HasWarranty and
        /// HasSealImage and raises no change notification.
        /// </summary>
        public bool _HasWarranty;
        public bool _HasSealImage;
        bool _HasSupportingDocuments;
        string _VehicleName;
        /// <summary>
        /// The vehicle and shop names are display values; the mapping setter loads them from the
        /// entity's Vehicle and Shop, and the getter does not write them back.
        /// </summary>
        string _ShopName;
        int _CloudKitTransactionType;
        string _LastUpdatedDate;
        string _ShopPhone;
        bool _IsDeleted;

        public int CloudKitTransactionType { set { } }
        public string LastUpdatedDate { set { } }
        public string ShopPhone { set { } }
        public bool IsDeleted { set { } }
        public MaintenanceItem() { }

        /// <summary>
        /// The item of a maintenance as the database holds it.
        /// </summary>
        public MaintenanceItem(Maintenance maintenance)
        {
            // Goes through the Maintenance setter, so the entity must not be null.
            Maintenance = maintenance;
        }

        /// <summary>
        /// The maintenance as the database holds it; set, the item takes its values (and its vehicle's and shop's names).
        /// </summary>
        public Maintenance Maintenance
        {
            // A new entity is built on each read. VehicleName, ShopName, CostText,
            // ServiceDateText, MaintenanceSummary, HasSealImage, NameCap and Vehicle are not
            // copied into it.
            get => new Maintenance
            {
                Id = Id,
                Name = Name,
                Description = Description,
                ServiceAdvisor = ServiceAdvisor,
                ServiceDate = ServiceDate,
                WarrantyExpirationDate = WarrantyExpirationDate,
                HasWarranty = HasWarranty,
                VehicleId = VehicleId,
                ShopId = ShopId,
                ExpenseId = ExpenseId,
                Amount = Cost,
                OdometerReading = ((double?)Milage).ToNullableString(),
                OdometerReadingToNotifyAt = ((double?)OilKm).ToNullableString(),
                MaintenanceDate = ScheduledForServiceDate,
                ReplacementReminderDate = OilDate,
                LastUpdatedDate = _LastUpdatedDate,
                IsDeleted = _IsDeleted,
            };
            set
            {
                // Reading value.Id first means a null value throws a NullReferenceException before
                // any property changes.
                Id = value.Id;
                Name = value.Name;
                Description = value.Description;
                ServiceAdvisor = value.ServiceAdvisor;
                ServiceDate = value.ServiceDate;
                ServiceDateText = value.ServiceDate.ToString();
                WarrantyExpirationDate = value.WarrantyExpirationDate;
                HasWarranty = value.HasWarranty;
                // HasSealImage is loaded from the entity's HasWarranty, so the two start out equal
                // after a load.
                HasSealImage = value.HasWarranty;
                VehicleId = value.VehicleId;
                ShopId = value.ShopId;
                ExpenseId = value.ExpenseId;
                Cost = value.Amount;
                // The "N" format adds group separators and two decimals in the current culture, so
                // 1234.5 shows as "1,234.50" under US English.
                CostText = value.Amount.ToString("N", CultureInfo.CurrentCulture);
                // The odometer readings are stored as text. A reading that converts to null loads
                // as 0, so an empty reading and a zero reading look the same here.
                Milage = value.OdometerReading.ToNullableDouble() ?? 0;
                OilKm = value.OdometerReadingToNotifyAt.ToNullableDouble() ?? 0;
                ScheduledForServiceDate = value.MaintenanceDate;
                OilDate = value.ReplacementReminderDate;
                // A missing Vehicle or Shop navigation gives a null name instead of throwing.
                VehicleName = value.Vehicle?.Name;
                ShopName = value.Shop?.Name;
                // The lifted comparison with a null count is false, so both a null collection and
                // an empty one give false.
                HasSupportingDocuments = value.SuppotingDocuments?.Count > 0;
                _LastUpdatedDate = value.LastUpdatedDate;
                // These values are written straight to their fields with no notification, and the
                // getter sends them back unchanged.
                _IsDeleted = value.IsDeleted;
            }
        }

        /// <summary>
        /// The maintenance as the database holds it, for the iCloud sync.
        /// </summary>
        public Maintenance ToEF() => Maintenance;

        #region The form's fields

        /// <summary>
        /// These fields back the form's values; the mapping turns them into the entity's odometer
        /// and reminder-date columns.
        /// </summary>
        VehicleItem _Vehicle;
        double _Milage;
        DateTime? _ScheduledForServiceDate;
        double _OilKm;
        DateTime? _OilDate;

        /// <summary>
        /// The vehicle the maintenance is for.
        /// </summary>
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            // The selected vehicle object is kept apart from VehicleId, and neither setter updates
            // the other.
            set => SetProperty(ref _Vehicle, value);
        }

        /// <summary>
        /// The odometer reading at the service.
        /// </summary>
        public double Milage
        {
            get => _Milage;
            // The value is cast to double? on the way out and is never null there, so an unset
            // reading is passed on as 0.
            set => SetProperty(ref _Milage, value);
        }

        /// <summary>
        /// The day the service is due.
        /// </summary>
        public DateTime? ScheduledForServiceDate
        {
            // Null means no service date is scheduled; the value maps to the entity's
            // MaintenanceDate.
            get => _ScheduledForServiceDate;
            set => SetProperty(ref _ScheduledForServiceDate, value);
        }

        /// <summary>
        /// The service done: the maintenance's name.
        /// </summary>
        public string Service
        {
            get => Name;
            // Writing Service goes through Name's setter, so its equality check and notification
            // apply.
            set => Name = value;
        }

        /// <summary>
        /// The odometer reading at which the oil is due.
        /// </summary>
        public double OilKm
        {
            get => _OilKm;
            // The value maps to the entity's OdometerReadingToNotifyAt as text.
            set => SetProperty(ref _OilKm, value);
        }

        /// <summary>
        /// The day the oil is due.
        /// </summary>
        public DateTime? OilDate
        {
            get => _OilDate;
            // The value maps to the entity's ReplacementReminderDate; null means no reminder date
            // is set.
            set => SetProperty(ref _OilDate, value);
        }

        /// <summary>
        /// What the maintenance cost: its Cost.
        /// </summary>
        public decimal Price
        {
            get => Cost;
            // Writing Price changes Cost only; CostText is not reformatted.
            set => Cost = value;
        }

        #endregion

        public Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // An equal value returns early, so no change notification is raised; the other
                // setters below follow the same check.
                if (_Id == value)
                {
                    return;
                }

                _Id = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                if (_Name == value)
                {
                    return;
                }
                else
                {
                    _Name = value;
                    OnPropertyChanged();
                }
            }
        }

        public string NameCap
        {
            get
            {
                return _NameCap;
            }
            set
            {
                if (_NameCap == value)
                {
                    return;
                }
                else
                {
                    _NameCap = value;
                    OnPropertyChanged();
                }
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (_Description == value)
                {
                    return;
                }
                else
                {
                    _Description = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool HasWarranty
        {
            get
            {
                return _HasWarranty;
            }
            set
            {
                if (_HasWarranty == value)
                {
                    return;
                }

                _HasWarranty = value;
                OnPropertyChanged();
            }
        }

        public bool HasSealImage
        {
            get
            {
                return _HasSealImage;
            }
            set
            {
                // Set by the mapping and by Clear, and always with HasWarranty's value in those
                // two places.
                if (_HasSealImage == value)
                {
                    return;
                }

                _HasSealImage = value;
                OnPropertyChanged();
            }
        }

        public Image Image { set { } }

        public string ServiceAdvisor
        {
            get
            {
                return _ServiceAdvisor;
            }
            set
            {
                if (_ServiceAdvisor == value)
                {
                    return;
                }

                _ServiceAdvisor = value;
                OnPropertyChanged();
            }
        }

        public DateTime ServiceDate
        {
            get
            {
                return _ServiceDate;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind is
                // ignored.
                if (_ServiceDate == value)
                {
                    return;
                }

                _ServiceDate = value;
                OnPropertyChanged();
            }
        }

        public string ServiceDateText
        {
            get
            {
                return _ServiceDateText;
            }
            set
            {
                if (_ServiceDateText == value)
                {
                    return;
                }

                _ServiceDateText = value;
                OnPropertyChanged();
            }
        }

        public DateTime WarrantyExpirationDate
        {
            get
            {
                return _WarrantyExpirationDate;
            }
            set
            {
                if (_WarrantyExpirationDate == value)
                {
                    return;
                }

                _WarrantyExpirationDate = value;
                OnPropertyChanged();
            }
        }

        public decimal Cost
        {
            get
            {
                return _Cost;
            }
            set
            {
                // Decimal equality ignores trailing zeros, so 10.0 over 10 counts as no change.
                if (_Cost == value)
                {
                    return;
                }

                _Cost = value;
                OnPropertyChanged();
            }
        }

        public string CostText
        {
            get
            {
                return _CostText;
            }
            set
            {
                if (_CostText == value)
                {
                    return;
                }

                _CostText = value;
                OnPropertyChanged();
            }
        }

        public Guid VehicleId
        {
            get
            {
                return _VehicleId;
            }
            set
            {
                if (_VehicleId == value)
                {
                    return;
                }

                _VehicleId = value;
                OnPropertyChanged();
            }
        }

        public Guid ShopId
        {
            get
            {
                return _ShopId;
            }
            set
            {
                if (_ShopId == value)
                {
                    return;
                }

                _ShopId = value;
                OnPropertyChanged();
            }
        }

        public Guid ExpenseId
        {
            get
            {
                return _ExpenseId;
            }
            set
            {
                if (_ExpenseId == value)
                {
                    return;
                }

                _ExpenseId = value;
                OnPropertyChanged();
            }
        }

        public string MaintenanceSummary
        {
            get
            {
                return _MaintenanceSummary;
            }
            set
            {
                if (_MaintenanceSummary == value)
                {
                    return;
                }

                _MaintenanceSummary = value;
                OnPropertyChanged();
            }
        }

        public string VehicleName
        {
            get
            {
                return _VehicleName;
            }
            set
            {
                if (_VehicleName == value)
                {
                    return;
                }
                else
                {
                    _VehicleName = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ShopName
        {
            get { return _ShopName; }
            set
            {
                if (_ShopName == value)
                {
                    return;
                }
                else
                {
                    _ShopName = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool HasSupportingDocuments
        {
            get { return _HasSupportingDocuments; }
            set
            {
                if (_HasSupportingDocuments == value)
                {
                    return;
                }
                else
                {
                    _HasSupportingDocuments = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// NameCap, Vehicle, Milage, OilKm, the two nullable dates, HasSupportingDocuments and the
        /// sync fields are not reset here.
        /// </summary>
        public void Clear()
        {
            Id = Guid.Empty;
            Name = string.Empty;
            Description = string.Empty;
            VehicleName = string.Empty;
            ShopName = string.Empty;
            VehicleId = Guid.Empty;
            ExpenseId = Guid.Empty;
            ShopId = Guid.Empty;
            Cost = 0;
            // The text is set to "0" rather than left empty, so the cost field shows a zero after
            // a reset.
            CostText = "0";
            ServiceAdvisor = string.Empty;
            HasWarranty = false;
            HasSealImage = false;
            MaintenanceSummary = string.Empty;

            // Today's midnight plus the current hour, minute and second gives the time of day
            // without fractions. Cleared at 09:30:15, the text reads today at 09:30:15.
            ServiceDateText = DateTime.Today.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute).AddSeconds(DateTime.Now.Second).ToString();
            // Parsing the text back keeps ServiceDate equal to the date its text shows.
            ServiceDate = ServiceDate = DateTime.Parse(ServiceDateText);

            // Counts one year from today's midnight; AddYears maps a leap day to the 28th of
            // February.
            WarrantyExpirationDate = DateTime.Today.AddYears(1);
        }

        public override void Validate()
        {
            // Unlike an expense, a maintenance always needs a vehicle.
            if (VehicleId == Guid.Empty)
            {
                Errors.Add(Resources.AppResources.ValidationVehicleRequired);
            }

            // Both null and "" count as a missing name.
            if (string.IsNullOrEmpty(Name))
            {
                Errors.Add(Resources.AppResources.maintenanceName);
            }
        }
    }
}
