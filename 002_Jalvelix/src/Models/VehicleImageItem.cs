/*
 * Describes one image of a vehicle for display: which vehicle it belongs to, its relative and full
 * paths, its caption, and whether it is the vehicle's profile picture. The detail properties write
 * through SetProperty from ValidatableBase, while the three sync fields are stored directly. It
 * has no conversion to a database entity and no Clear method, so starting over means making a new
 * instance.
 */
using System;
using System.Runtime.CompilerServices;
using Jalvelix.Validation;


namespace Jalvelix.Models
{
    public class VehicleImageItem : ValidatableBase
    {
        #region Fields

        Guid _Id;
        /// <summary>
        /// Links the image to a vehicle by its Id; VehicleName is a separate copy of the name and
        /// is not looked up from that Id.
        /// </summary>
        Guid _VehicleId;
        string _ImagePath;
        string _ImageFullPath;
        string _ImageDescription;
        string _VehicleName;
        bool _IsProfileImage;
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
                // Free text kept as given; nothing here parses it.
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
                // Only flags the record; nothing in this class removes or hides the image when it
                // is set.
                if (_IsDeleted != value)
                {
                    _IsDeleted = value;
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

        #region VehicleId

        public Guid VehicleId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VehicleId, value);
        }
        #endregion

        #region ImagePath

        /// <summary>
        /// ImagePath and ImageFullPath are set independently; nothing here builds one from the
        /// other.
        /// </summary>
        public string ImagePath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ImagePath;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ImagePath, value);
        }
        #endregion

        #region ImageFullPath

        public string ImageFullPath
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ImageFullPath;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ImageFullPath, value);
        }
        #endregion

        #region ImageDescription

        public string ImageDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ImageDescription;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _ImageDescription, value);
        }
        #endregion

        #region IsProfileImage

        /// <summary>
        /// Set per image; nothing in this class unsets it on the vehicle's other images.
        /// </summary>
        public bool IsProfileImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsProfileImage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _IsProfileImage, value);
        }
        #endregion

        #region VehicleName

        /// <summary>
        /// A display copy that is not kept in step with VehicleId.
        /// </summary>
        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => SetProperty(ref _VehicleName, value);
        }

        #endregion

        #region VehicleImageItem

        /// <summary>
        /// Leaves Id and VehicleId as Guid.Empty, the text fields null and the flags false until
        /// set.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public VehicleImageItem()
        {
        }

        #endregion
    }
}
