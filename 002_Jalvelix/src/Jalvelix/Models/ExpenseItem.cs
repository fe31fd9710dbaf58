/*
 * Wraps an Expense entity as a bindable, validatable item for the expense and fuel forms and the
 * expense report. The Expense constructor copies the entity's values into properties and builds
 * text mirrors of the amount, the date and the expense type's name. The Expense property and ToEF
 * go the other way and build a new entity from the current values on every read. Clear resets the
 * item to a new entry stamped with the current time of day. Validate adds messages to the Errors
 * list inherited from ValidatableBase.
 */
using System;
using Jalvelix.EF.Models;
using Jalvelix.Enums;
using Xamarin.Forms;
using Jalvelix.Validation;

namespace Jalvelix.Models
{
    public class ExpenseItem : ValidatableBase
    {
        Guid _Id;
        decimal _Amount = 0;
        /// <summary>
        /// The amount as text is kept beside _Amount, and the two are set separately, so code that
        /// changes one has to set the other.
        /// </summary>
        string _AmountText = string.Empty;
        string _Description = string.Empty;
        /// <summary>
        /// DateTime.Today has no time part, so a new item's date is midnight until the constructor
        /// or Clear gives it a time.
        /// </summary>
        DateTime _CreatedDate = DateTime.Today;
        string _CreatedDateText;
        string _ExpenseName = string.Empty;
        string _VehicleName = string.Empty;
        /// <summary>
        /// Holds the numeric value of Enums.ExpenseType, the same int the entity stores.
        /// </summary>
        int _ExpenseType = 0;
        Guid _VehicleId;
        ImageSource _Image;
        /// <summary>
        /// Because this field is public, it can be written without going through IsSystemGenerated,
        /// and then no change notification is raised.
        /// </summary>
        public bool _IsSystemGenerated = false;
        int _CloudKitTransactionType;
        string _LastUpdatedDate;
        bool _IsDeleted;

        public int CloudKitTransactionType { set { } }
        public string LastUpdatedDate { get => _LastUpdatedDate; set { } }
        public bool IsDeleted { get => _IsDeleted; set { } }
        public ExpenseItem() { }

        /// <summary>
        /// The item of an expense as the database holds it.
        /// </summary>
        public ExpenseItem(Expense expense)
        {
            Id = expense.Id;
            Amount = expense.Amount;
            // Decimal.ToString uses the current culture, so 12.5 becomes "12,5" under a culture
            // whose decimal separator is a comma.
            AmountText = expense.Amount.ToString();
            Description = expense.Description;
            CreatedDate = expense.CreatedDate;
            CreatedDateText = expense.CreatedDate.ToString();
            ExpenseType = expense.ExpenseType;
            // Casting the stored int to the enum gives the member's name. A number with no
            // matching member prints as the number itself, so 99 gives "99".
            ExpenseName = ((Enums.ExpenseType)expense.ExpenseType).ToString();
            VehicleId = expense.VehicleId;
            IsSystemGenerated = expense.IsSystemGenerated;
            // These two values are written straight to their fields, so no change notification is
            // raised. The Expense property reads them back out.
            _LastUpdatedDate = expense.LastUpdatedDate;
            _IsDeleted = expense.IsDeleted;
            StationName = expense.StationName;
            VehicleMileage = expense.VehicleMileage;
            FuellingDistanceUnit = expense.FuellingDistanceUnit;
            FuelUnit = expense.FuelUnit;
            FuelConsumptionFigure = expense.FuelConsumptionFigure;
            FuelConsumptionUnit = expense.FuelConsumptionUnit;
            IsTankCompletelyFilled = expense.IsTankCompletelyFilled;
        }

        /// <summary>
        /// The expense as the database holds it.
        /// </summary>
        public Expense Expense => new Expense
        {
            Id = Id,
            Amount = Amount,
            Description = Description,
            CreatedDate = CreatedDate,
            ExpenseType = ExpenseType,
            VehicleId = VehicleId,
            IsSystemGenerated = IsSystemGenerated,
            LastUpdatedDate = _LastUpdatedDate,
            IsDeleted = _IsDeleted,
            StationName = StationName,
            VehicleMileage = VehicleMileage,
            FuellingDistanceUnit = FuellingDistanceUnit,
            FuelUnit = FuelUnit,
            FuelConsumptionFigure = FuelConsumptionFigure,
            FuelConsumptionUnit = FuelConsumptionUnit,
            IsTankCompletelyFilled = IsTankCompletelyFilled,
        };

        /// <summary>
        /// The expense as the database holds it, for the iCloud sync.
        /// </summary>
        public Expense ToEF() => Expense;

        #region Fuel

        string _StationName;
        double _VehicleMileage;
        string _FuellingDistanceUnit;
        string _FuelUnit;
        double _FuelConsumptionFigure;
        string _FuelConsumptionUnit;
        bool _IsTankCompletelyFilled;
        /// <summary>
        /// The selected vehicle object is kept apart from _VehicleId, and neither setter updates
        /// the other.
        /// </summary>
        VehicleItem _Vehicle;

        public string StationName
        {
            get => _StationName;
            set => SetProperty(ref _StationName, value);
        }

        public double VehicleMileage
        {
            get => _VehicleMileage;
            set => SetProperty(ref _VehicleMileage, value);
        }

        public string FuellingDistanceUnit
        {
            get => _FuellingDistanceUnit;
            set => SetProperty(ref _FuellingDistanceUnit, value);
        }

        public string FuelUnit
        {
            get => _FuelUnit;
            set => SetProperty(ref _FuelUnit, value);
        }

        public double FuelConsumptionFigure
        {
            get => _FuelConsumptionFigure;
            set => SetProperty(ref _FuelConsumptionFigure, value);
        }

        public string FuelConsumptionUnit
        {
            get => _FuelConsumptionUnit;
            set => SetProperty(ref _FuelConsumptionUnit, value);
        }

        public bool IsTankCompletelyFilled
        {
            get => _IsTankCompletelyFilled;
            set => SetProperty(ref _IsTankCompletelyFilled, value);
        }

        /// <summary>
        /// The vehicle the expense is for.
        /// </summary>
        public VehicleItem Vehicle
        {
            get => _Vehicle;
            set => SetProperty(ref _Vehicle, value);
        }

        /// <summary>
        /// The day of the expense: its CreatedDate.
        /// </summary>
        public DateTime Date
        {
            // Setting Date goes through CreatedDate's setter, so that setter's equality check and
            // notification apply, and CreatedDateText is not updated.
            get => CreatedDate;
            set => CreatedDate = value;
        }

        #endregion

        #region Report

        string _Describe;
        /// <summary>
        /// Money and MoneyString are set separately; nothing here keeps the text in step with the
        /// sum.
        /// </summary>
        decimal _Money;
        string _MoneyString;

        /// <summary>
        /// A row of the expense report: the day's label, its sum and the sum as text; the odometer is the
        /// vehicle's mileage.
        /// </summary>
        public string Describe
        {
            get => _Describe;
            set => SetProperty(ref _Describe, value);
        }

        public decimal Money
        {
            get => _Money;
            set => SetProperty(ref _Money, value);
        }

        public string MoneyString
        {
            get => _MoneyString;
            set => SetProperty(ref _MoneyString, value);
        }

        public double Odometer
        {
            // Odometer is another name for VehicleMileage, so writing it changes the value the
            // Expense property sends to the entity as VehicleMileage.
            get => VehicleMileage;
            set => VehicleMileage = value;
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
                // Returning early on an equal value means a form that writes back the same value
                // raises no change notification. Every hand-written setter in this class follows
                // this pattern.
                if (_Id == value)
                {
                    return;
                }
                else
                {
                    _Id = value;
                    OnPropertyChanged();
                }
            }
        }

        public decimal Amount
        {
            get
            {
                return _Amount;
            }
            set
            {
                // Decimal equality ignores trailing zeros, so setting 1.50 over 1.5 counts as no
                // change and the stored value keeps its scale of 1.5.
                if (_Amount == value)
                {
                    return;
                }
                else
                {
                    _Amount = value;
                    OnPropertyChanged();
                }
            }
        }

        public string AmountText
        {
            get
            {
                return _AmountText;
            }
            set
            {
                if (_AmountText == value)
                {
                    return;
                }
                else
                {
                    _AmountText = value;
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

        /// <summary>
        /// The vehicle's name is for display only. Neither the constructor nor the Expense property
        /// sets or copies it.
        /// </summary>
        public string VehicleName
        {
            get { return _VehicleName; }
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

        public DateTime CreatedDate
        {
            get
            {
                return _CreatedDate;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs only in Kind
                // counts as equal and is not stored.
                if (_CreatedDate == value)
                {
                    return;
                }
                else
                {
                    _CreatedDate = value;
                    OnPropertyChanged();
                }
            }
        }

        public string CreatedDateText
        {
            get
            {
                return _CreatedDateText;
            }
            set
            {
                if (_CreatedDateText == value)
                {
                    return;
                }
                else
                {
                    _CreatedDateText = value;
                    OnPropertyChanged();
                }
            }
        }

        public int ExpenseType
        {
            get
            {
                return _ExpenseType;
            }
            set
            {
                if (_ExpenseType == value)
                {
                    return;
                }
                else
                {
                    _ExpenseType = value;
                    OnPropertyChanged();
                }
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
                else
                {
                    _VehicleId = value;
                    OnPropertyChanged();
                }
            }
        }

        public string ExpenseName
        {
            get
            {
                return _ExpenseName;
            }
            set
            {
                if (_ExpenseName == value)
                {
                    return;
                }
                else
                {
                    _ExpenseName = value;
                    OnPropertyChanged();
                }
            }
        }

        public ImageSource Image
        {
            get
            {
                return _Image;
            }
            set
            {
                if (_Image == value)
                {
                    return;
                }
                else
                {
                    _Image = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Validate reads this flag to waive the vehicle requirement.
        /// </summary>
        public bool IsSystemGenerated
        {
            get { return _IsSystemGenerated; }
            set
            {
                if (_IsSystemGenerated == value)
                {
                    return;
                }
                else
                {
                    _IsSystemGenerated = value;
                    OnPropertyChanged();
                }
            }
        }

        public void Clear()
        {
            // Only the listed values are reset. The fuel values, Vehicle, Image, the report values
            // and the stored LastUpdatedDate and IsDeleted keep what they held.
            Id = Guid.Empty;
            Description = string.Empty;
            VehicleName = string.Empty;
            Amount = 0;
            // The text is set to "0" rather than left empty, so the amount field shows a zero
            // after a reset.
            AmountText = "0";
            ExpenseName = string.Empty;
            // A cleared item takes the Other type while ExpenseName is emptied, so Validate
            // reports a missing name until one is chosen.
            ExpenseType = (int)Enums.ExpenseType.Other;
            VehicleId = Guid.Empty;
            IsSystemGenerated = false;

            // By default, forms will always set the date to 12:00 am.
            CreatedDateText = DateTime.Today.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute).AddSeconds(DateTime.Now.Second).ToString();
            // Parsing the text back keeps the date and its text in step. Cleared at 14:05:09, both
            // hold today at 14:05:09.
            CreatedDate = DateTime.Parse(CreatedDateText);
        }

        public override void Validate()
        {
            // Messages are only added here and Errors is not emptied first, so callers that
            // validate twice need to clear it themselves.
            if (string.IsNullOrEmpty(ExpenseName))
            {
                Errors.Add(Resources.AppResources.ValidationExpenseName);
            }

            // A missing vehicle is accepted only on a system-generated expense, so a user entry
            // with an empty VehicleId fails.
            if (VehicleId == Guid.Empty && !IsSystemGenerated)
            {
                Errors.Add(Resources.AppResources.ValidationVehicleRequired);
            }

            if (string.IsNullOrEmpty(ExpenseType.ToString()))
            {
                Errors.Add(Resources.AppResources.ValidationExpenseType);
            }
        }
    }
}
