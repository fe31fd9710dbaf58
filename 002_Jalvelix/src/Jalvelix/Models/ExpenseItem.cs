using System;
using Jalvelix.Enums;
using Xamarin.Forms;
using Jalvelix.Validation;

namespace Jalvelix.Models
{
    public class ExpenseItem : ValidatableBase
    {
        Guid _Id;
        decimal _Amount = 0;
        string _AmountText = string.Empty;
        string _Description = string.Empty;
        DateTime _CreatedDate = DateTime.Today;
        string _CreatedDateText;
        string _ExpenseName = string.Empty;
        string _VehicleName = string.Empty;
        int _ExpenseType = 0;
        Guid _VehicleId;
        ImageSource _Image;
        public bool _IsSystemGenerated = false;
        int _CloudKitTransactionType;
        string _LastUpdatedDate;
        bool _IsDeleted;

        public int CloudKitTransactionType { set { } }
        public string LastUpdatedDate { set { } }
        public bool IsDeleted { set { } }
        public ExpenseItem() { }

        public Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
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
            Id = Guid.Empty;
            Description = string.Empty;
            VehicleName = string.Empty;
            Amount = 0;
            AmountText = "0";
            ExpenseName = string.Empty;
            ExpenseType = (int)Enums.ExpenseType.Other;
            VehicleId = Guid.Empty;
            IsSystemGenerated = false;

            // By default, forms will always set the date to 12:00 am.
            CreatedDateText = DateTime.Today.AddHours(DateTime.Now.Hour).AddMinutes(DateTime.Now.Minute).AddSeconds(DateTime.Now.Second).ToString();
            CreatedDate = DateTime.Parse(CreatedDateText);
        }

        public override void Validate()
        {
            if (string.IsNullOrEmpty(ExpenseName))
            {
                Errors.Add(Resources.AppResources.ValidationExpenseName);
            }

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
