/*
 * Wraps an InsuranceCompany entity as a bindable, validatable item for the insurance company form.
 * The InsuranceCompany property is the single mapping point: setting it fills the item's
 * properties, and reading it builds a new entity from them, which ToEF returns for sync. A few
 * read-only aliases expose the same values under other names. Clear resets the form's fields, and
 * Validate adds messages to the inherited Errors list when the name is missing or longer than 200
 * characters.
 */
using System;
using Jalvelix.EF.Models;
using Jalvelix.Validation;
using Xamarin.Forms;

namespace Jalvelix.Models
{
    public class InsuranceCompanyItem : ValidatableBase
    {
        Guid _Id;
        string _Name = string.Empty;
        /// <summary>
        /// NameCap lives only on the item. The entity mapping neither reads nor writes it, and
        /// Clear is the only code here that sets it.
        /// </summary>
        string _NameCap = string.Empty;
        string _PolicyNumber = string.Empty;
        string _Phone = string.Empty;
        string _Website = string.Empty;
        string _Address = string.Empty;
        string _Notes = string.Empty;
        string _Email = string.Empty;
        int _CloudKitTransactionType;
        /// <summary>
        /// The sync values are carried only through the InsuranceCompany mapping, which writes
        /// these fields directly.
        /// </summary>
        string _LastUpdatedDate;
        bool _IsDeleted;

        public int CloudKitTransactionType { set { } }
        public string LastUpdatedDate { set { } }
        public bool IsDeleted { set { } }
        public InsuranceCompanyItem() { }

        /// <summary>
        /// The item of an insurance company as the database holds it.
        /// </summary>
        public InsuranceCompanyItem(InsuranceCompany insuranceCompany)
        {
            // Goes through the InsuranceCompany setter, so the entity must not be null.
            InsuranceCompany = insuranceCompany;
        }

        /// <summary>
        /// The insurance company as the database holds it, for the iCloud sync.
        /// </summary>
        public InsuranceCompany ToEF() => InsuranceCompany;

        /// <summary>
        /// The insurance company as the database holds it; setting it fills the item.
        /// </summary>
        public InsuranceCompany InsuranceCompany
        {
            // A new entity is built on each read, so changes made to the returned object do not
            // flow back into this item. NameCap is not part of it.
            get => new InsuranceCompany
            {
                Id = Id,
                Name = Name,
                PolicyNumber = PolicyNumber,
                Phone = Phone,
                Website = Website,
                Address = Address,
                Notes = Notes,
                Email = Email,
                LastUpdatedDate = _LastUpdatedDate,
                IsDeleted = _IsDeleted,
            };
            // Reading value.Id first means a null value throws a NullReferenceException before any
            // property changes.
            set
            {
                Id = value.Id;
                Name = value.Name;
                PolicyNumber = value.PolicyNumber;
                Phone = value.Phone;
                Website = value.Website;
                Address = value.Address;
                Notes = value.Notes;
                Email = value.Email;
                // These values are written straight to their fields, so bindings get no
                // notification for them.
                _LastUpdatedDate = value.LastUpdatedDate;
                _IsDeleted = value.IsDeleted;
            }
        }

        /// <summary>
        /// This is a read-only alias that always returns Id; it has no setter of its own.
        /// </summary>
        public Guid InsuranceCompanyId => Id;

        /// <summary>
        /// This is a read-only alias that returns Phone.
        /// </summary>
        public string InsuranceCompanyPhone => Phone;

        /// <summary>
        /// This is a read-only alias that returns Website.
        /// </summary>
        public string Url => Website;

        /// <summary>
        /// This is a read-only alias that returns Notes.
        /// </summary>
        public string Note => Notes;

        public Guid Id
        {
            get
            {
                return _Id;
            }
            set
            {
                // An equal value returns early, so no change notification is raised. Every setter
                // in this class follows this pattern.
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
                // String == compares by value and ordinally, so a name that differs only in case
                // counts as a change.
                if (_Name == value)
                {
                    return;
                }

                _Name = value;
                OnPropertyChanged();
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

                _NameCap = value;
                OnPropertyChanged();
            }
        }

        public string PolicyNumber
        {
            get
            {
                return _PolicyNumber;
            }
            set
            {
                if (_PolicyNumber == value)
                {
                    return;
                }

                _PolicyNumber = value;
                OnPropertyChanged();
            }
        }

        public string Phone
        {
            get
            {
                return _Phone;
            }
            set
            {
                if (_Phone == value)
                {
                    return;
                }

                _Phone = value;
                OnPropertyChanged();
            }
        }

        public string Website
        {
            get
            {
                return _Website;
            }
            set
            {
                if (_Website == value)
                {
                    return;
                }

                _Website = value;
                OnPropertyChanged();
            }
        }

        public string Address
        {
            get
            {
                return _Address;
            }
            set
            {
                if (_Address == value)
                {
                    return;
                }

                _Address = value;
                OnPropertyChanged();
            }
        }

        public string Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                if (_Notes == value)
                {
                    return;
                }

                _Notes = value;
                OnPropertyChanged();
            }
        }

        public string Email
        {
            get
            {
                return _Email;
            }
            set
            {
                if (_Email == value)
                {
                    return;
                }

                _Email = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The sync fields are not reset here, so an item cleared after a load keeps the loaded
        /// LastUpdatedDate and IsDeleted until the mapping is set again.
        /// </summary>
        public void Clear()
        {
            Id = Guid.Empty;
            Name = string.Empty;
            NameCap = string.Empty;
            PolicyNumber = string.Empty;
            Phone = string.Empty;
            Website = string.Empty;
            Address = string.Empty;
            Notes = string.Empty;
            Email = string.Empty;
        }

        public override void Validate()
        {
            // Both null and "" count as missing.
            if (string.IsNullOrEmpty(Name))
            {
                Errors.Add(Resources.AppResources.ValidationInsuranceCompanyName);
            }

            // The length check only runs on a non-empty name, so the two messages never appear
            // together. A 200-character name passes, and a 201-character name adds the count
            // message.
            if (!string.IsNullOrEmpty(Name) && Name.Length > 200)
            {
                Errors.Add(Resources.AppResources.ValidationInsuranceCompanyCharacterCount);
            }
        }
    }
}
