/*
 * Models one trip's mileage record for editing and display. The constructor that takes a Mileage
 * row runs Clear and then copies the row's fields over those defaults. ToEF builds a new Mileage
 * row from the backing fields and leaves out display values such as the vehicle name, the cost
 * text, the summary and the trip's end points. Stamp is the first day of the trip's month at
 * midnight, so every trip in the same calendar month shares one Stamp, for example a trip on the
 * 17th at 14:30. Validate sets no rules of its own.
 */
using System;
using Jalvelix.EF.Models;
using Jalvelix.Validation;
using Jalvelix.Services;
using Jalvelix.Enums;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class MileageItem : ValidatableBase
    {
        private Guid _Id;
        private decimal _RouteValue;
        private string _Description;
        private decimal _CostPerMile;
        /// <summary>
        /// Stored as given. Nothing in this class computes it from RouteValue and CostPerMile.
        /// </summary>
        private decimal _TripCost;
        private string _TripCostText;
        private DateTime _CreatedDate;
        private string _CreatedDateText;
        private string _VehicleName;
        private Guid _VehicleId;
        private string _Summary;
        private bool _IsReimbursed;
        /// <summary>
        /// Write-only here and carried by neither the row nor ToEF. Clear sets it to NoChange.
        /// </summary>
        private int _CloudKitTransactionType;
        /// <summary>
        /// The last-updated date is kept as a string and copied between the row and ToEF without
        /// parsing.
        /// </summary>
        private string _LastUpdatedDate;
        private bool _IsDeleted;
        private string _From;
        private string _To;

        #region Properties

        public int CloudKitTransactionType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CloudKitTransactionType = value; }
        }

        public string LastUpdatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _LastUpdatedDate = value; }
        }

        public bool IsDeleted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _IsDeleted = value; }
        }

        public Guid Id
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Id;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Id = value; }
        }

        public decimal RouteValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _RouteValue;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _RouteValue = value; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Description = value; }
        }

        public decimal CostPerMile
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CostPerMile;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _CostPerMile = value; }
        }

        public decimal TripCost
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _TripCost;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _TripCost = value; }
        }

        public string TripCostText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _TripCostText = value; }
        }

        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VehicleName = value; }
        }

        public DateTime CreatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CreatedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _CreatedDate = value; }
        }

        public string CreatedDateText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _CreatedDateText = value; }
        }

        public Guid VehicleId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VehicleId = value; }
        }

        public string Summary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Summary = value; }
        }

        public bool IsReimbursed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsReimbursed = value; }
        }

        /// <summary>
        /// Where the trip started and where it ended.
        /// </summary>
        public string From
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _From = value; }
        }

        public string To
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _To = value; }
        }

        /// <summary>
        /// The month of the trip.
        /// </summary>
        public DateTime Stamp => new DateTime(_CreatedDate.Year, _CreatedDate.Month, 1);

        #endregion

        #region Public Methods

        /// <summary>
        /// A new item starts from Clear's defaults.
        /// </summary>
        public MileageItem()
        {
            Clear();
        }

        /// <summary>
        /// The item of a trip as the database holds it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MileageItem(Mileage mileage)
        {
            // Clear runs first, so the fields the row does not carry, such as TripCostText,
            // Summary and CloudKitTransactionType, keep their defaults.
            Clear();
            Id = mileage.Id;
            RouteValue = mileage.RouteValue;
            Description = mileage.Description;
            CostPerMile = mileage.CostPerMile;
            TripCost = mileage.TripCost;
            CreatedDate = mileage.CreatedDate;
            VehicleId = mileage.VehicleId;
            // The Vehicle navigation property may be null if the row was loaded without it. The
            // name then falls back to an empty string instead of throwing.
            VehicleName = mileage.Vehicle?.Name ?? string.Empty;
            IsReimbursed = mileage.IsReimbursed;
            LastUpdatedDate = mileage.LastUpdatedDate;
            IsDeleted = mileage.IsDeleted;
        }

        /// <summary>
        /// The trip as the database holds it.
        /// </summary>
        public Mileage ToEF()
        {
            // Each call returns a new row, so later changes to the row do not flow back into this
            // item. VehicleName, TripCostText, Summary, From and To are not written to it.
            return new Mileage
            {
                Id = _Id,
                RouteValue = _RouteValue,
                Description = _Description,
                CostPerMile = _CostPerMile,
                TripCost = _TripCost,
                IsReimbursed = _IsReimbursed,
                CreatedDate = _CreatedDate,
                VehicleId = _VehicleId,
                LastUpdatedDate = _LastUpdatedDate,
                IsDeleted = _IsDeleted,
            };
        }

        public void Clear()
        {
            Id = Constants.GuidDefault;
            _RouteValue = 0;
            _Description = string.Empty;
            _CostPerMile = 0;
            _TripCost = 0;
            // The default cost text is the zero amount in parentheses, matching the zero TripCost
            // above. Setting TripCost later does not rewrite this text.
            _TripCostText = "(0.00)";
            CreatedDate = Constants.DefaultDate;
            _VehicleName = string.Empty;
            _VehicleId = Constants.GuidDefault;
            _Summary = string.Empty;
            _IsReimbursed = false;
            // Stored as the enum's int value, so a cleared item counts as unchanged.
            CloudKitTransactionType = (int)TransactionType.NoChange;
        }

        public override void Validate()
        {
            // Errors are cleared and none are added, so after Validate the item carries no errors.
            ClearErrors();

            // Raised under the name IsValid rather than under a field's name.
            RaiseErrorsChanged("IsValid");
        }

        #endregion
    }
}
