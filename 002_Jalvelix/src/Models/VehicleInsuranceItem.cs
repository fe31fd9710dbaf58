/*
 * Holds one insurance policy of a vehicle for display and editing, and converts it to and from the
 * database's VehicleInsurance entity. Reading VehicleInsurance or ToEF builds a new entity from
 * the ids, dates, numbers, notes and sync fields. Setting it, directly or through the entity
 * constructor, copies those values back and also takes the vehicle and company names from the
 * entity's navigation objects. The date display strings are separate properties, and Clear resets
 * every value to its default, including an empty Id.
 */
using System;
using System.Runtime.CompilerServices;
using Jalvelix.EF.Models;
using Jalvelix.Validation;


namespace Jalvelix.Models
{
    public class VehicleInsuranceItem : ValidatableBase
    {
        #region Fields

        Guid _Id;
        DateTime _EffectiveDate;
        DateTime _ExpirationDate;
        /// <summary>
        /// Text forms of the two dates; only Clear and their own setters write them, and changing
        /// EffectiveDate or ExpirationDate does not update them.
        /// </summary>
        string _EffectiveDateDisplay;
        string _ExpirationDateDisplay;
        Guid _InsuranceCompanyId;
        Guid _VehicleId;
        string _Notes;
        /// <summary>
        /// Filled from the entity's navigation objects when VehicleInsurance is set, but never
        /// written back into an entity.
        /// </summary>
        string _VehicleName;
        string _InsuranceCompanyName;
        string _PolicyNumber;
        string _CustomerNumber;
        /// <summary>
        /// Not copied to or from the entity; only Clear and direct sets change it.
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
                    // Carried both ways through the entity as text.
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
                // Carried both ways through the entity; nothing here acts on it beyond holding it.
                if (_IsDeleted != value)
                {
                    _IsDeleted = value;
                }
            }
        }

        #endregion


        #region VehicleInsuranceItem

        /// <summary>
        /// Leaves the ids at Guid.Empty and both dates at DateTime.MinValue until set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleInsuranceItem()
        {
        }
        #endregion

        #region VehicleInsurance

        /// <summary>
        /// The item of a vehicle insurance as the database holds it.
        /// </summary>
        public VehicleInsuranceItem(VehicleInsurance insurance)
        {
            // Runs the VehicleInsurance setter, so a null insurance throws NullReferenceException
            // on its first member before any value changes.
            VehicleInsurance = insurance;
        }

        /// <summary>
        /// The vehicle insurance as the database holds it, for the iCloud sync.
        /// </summary>
        public VehicleInsurance ToEF() => VehicleInsurance;

        /// <summary>
        /// The vehicle insurance as the database holds it; setting it fills the item, with the names of
        /// its vehicle and company where they come with it.
        /// </summary>
        public VehicleInsurance VehicleInsurance
        {
            // Builds a new entity on every read, with no Vehicle or InsuranceCompany objects and
            // without the names, date strings or transaction type.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => new VehicleInsurance
            {
                Id = Id,
                EffectiveDate = EffectiveDate,
                ExpirationDate = ExpirationDate,
                InsuranceCompanyId = InsuranceCompanyId,
                VehicleId = VehicleId,
                PolicyNumber = PolicyNumber,
                CustomerNumber = CustomerNumber,
                Notes = Notes,
                LastUpdatedDate = LastUpdatedDate,
                IsDeleted = IsDeleted,
            };
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Each value goes through this item's own property, so every one of them follows
                // the SetProperty path.
                Id = value.Id;
                EffectiveDate = value.EffectiveDate;
                ExpirationDate = value.ExpirationDate;
                InsuranceCompanyId = value.InsuranceCompanyId;
                VehicleId = value.VehicleId;
                PolicyNumber = value.PolicyNumber;
                CustomerNumber = value.CustomerNumber;
                Notes = value.Notes;
                // The null-conditional operator yields null when the entity was loaded without its
                // Vehicle, so VehicleName becomes null instead of keeping an earlier name; the
                // company name works the same way.
                VehicleName = value.Vehicle?.Name;
                InsuranceCompanyName = value.InsuranceCompany?.Name;
                LastUpdatedDate = value.LastUpdatedDate;
                IsDeleted = value.IsDeleted;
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

        #region EffectiveDate

        /// <summary>
        /// Nothing in this class compares it with ExpirationDate.
        /// </summary>
        public DateTime EffectiveDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _EffectiveDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _EffectiveDate, value);
        }
        #endregion

        #region ExpirationDate

        public DateTime ExpirationDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ExpirationDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ExpirationDate, value);
        }
        #endregion

        #region EffectiveDateDisplay

        public string EffectiveDateDisplay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _EffectiveDateDisplay;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _EffectiveDateDisplay, value);
        }
        #endregion

        #region ExpirationDateDisplay

        public string ExpirationDateDisplay
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ExpirationDateDisplay;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ExpirationDateDisplay, value);
        }
        #endregion

        #region InsuranceCompanyId

        /// <summary>
        /// Links the policy to its insurance company by Id; InsuranceCompanyName is only a display
        /// copy.
        /// </summary>
        public Guid InsuranceCompanyId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _InsuranceCompanyId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _InsuranceCompanyId, value);
        }
        #endregion

        #region VehicleId

        /// <summary>
        /// Links the policy to its vehicle; VehicleName is not looked up from it.
        /// </summary>
        public Guid VehicleId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VehicleId, value);
        }
        #endregion

        #region Notes

        public string Notes
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Notes;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _Notes, value);
        }
        #endregion

        #region VehicleName

        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VehicleName, value);
        }

        #endregion

        #region InsuranceCompanyName

        public string InsuranceCompanyName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _InsuranceCompanyName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _InsuranceCompanyName, value);
        }
        #endregion

        #region PolicyNumber

        public string PolicyNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _PolicyNumber;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _PolicyNumber, value);
        }
        #endregion

        #region CustomerNumber

        public string CustomerNumber
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CustomerNumber;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _CustomerNumber, value);
        }
        #endregion

        #region Clear

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear()
        {
            #region Fields

            // Unlike the Clear methods of ShopItem and VehicleItem, this one sets an empty Id
            // rather than a new random one, so a cleared item holds Guid.Empty until an Id is
            // assigned.
            _Id = Guid.Empty;
            // new DateTime() is DateTime.MinValue, the same value a freshly constructed item
            // holds.
            _EffectiveDate = new DateTime();
            _ExpirationDate = new DateTime();
            // The detail fields are assigned directly, so these resets skip SetProperty.
            _EffectiveDateDisplay = null;
            _ExpirationDateDisplay = null;
            _InsuranceCompanyId = Guid.Empty;
            _VehicleId = Guid.Empty;
            _Notes = null;
            _VehicleName = null;
            _InsuranceCompanyName = null;
            _PolicyNumber = null;
            _CustomerNumber = null;

            #endregion

            #region Base

            // The sync values are reset through their properties, whose setters write the fields
            // directly.
            CloudKitTransactionType = 0;
            LastUpdatedDate = null;
            IsDeleted = false;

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
