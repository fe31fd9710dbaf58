/*
 * Models grouped scheduled service cards for UIKit. Cover items hold one service's display values,
 * collections hold an id, a name and an array of cover items, and the controller exposes an array
 * of collections. Both nested types derive from NSObject, so their instances are Objective-C
 * objects usable by UIKit APIs that require them. The constructor that takes scheduled service
 * items hands them straight to GenerateCollections, while the parameterless constructor does
 * nothing else.
 */
using FormsToolkit;
using System;
using System.Collections.Generic;
using UIKit;
using Jalvelix.Models;

namespace Jalvelix.iOS.ViewControllers
{
    public class ScheduledServiceCollectionController
    {
        /// <summary>
        /// Backing array for Collections; it starts out null, so readers must handle null until it
        /// is assigned.
        /// </summary>
        DossierContainerCollection[] collections;

        /// <summary>
        /// Public read, private write: only code inside this class can replace the array.
        /// </summary>
        public DossierContainerCollection[] Collections
        {
            get => collections;
            private set
            {
                collections = value;
            }
        }

        /// <summary>
        /// Display data for one scheduled service card, used as the element type of a collection's
        /// Containers array.
        /// </summary>
        public class ScheduledServiceCoverItem : Foundation.NSObject
        {
            /// <summary>
            /// Each property is set-only and writes straight to its private field, so values can be
            /// assigned from outside but are read only from inside the class.
            /// </summary>
            public Guid Id { set => id = value; }
            public string CoverIcon { set => coverIcon = value; }
            public string Title { set => title = value; }
            public string VehicleName { set => vehicleName = value; }
            public string ShopName { set => shopName = value; }
            public string ServiceDescription { set => serviceDescription = value; }
            public DateTime ServiceDueDate { set => serviceDueDate = value; }
            public TimeSpan ServiceTime { set => serviceTime = value; }
            public Guid VehicleId { set => vehicleId = value; }
            public Guid ShopId { set => shopId = value; }
            public bool IsPastDue { set => isPastDue = value; }
            public string PastDueMessage { set => pastDueMessage = value; }
            public Xamarin.Forms.ImageSource IsCompletedImage { set => isCompletedImage = value; }
            public string ServiceSummary { set => serviceSummary = value; }
            public string ServiceDateFormatted { set => serviceDateFormatter = value; }
            public string AtServiceTime { set => atServiceTime = value; }
            public int EventAlarmType { set => eventAlarmType = value; }
            public bool IsCompleted { set => isCompleted = value; }
            public string LastUpdatedDate { set => lastUpdatedDate = value; }
            public bool IsDeleted { set => isDeleted = value; }
            public bool InvalidateCache { set => invalidateCache = value; }
            public bool IsSelected { set => isSelected = value; }
            public bool HasSubFolders { set => hasSubFolders = value; }
            public bool IsArchived { set => isArchived = value; }
            public Jalvelix.Enums.ContainerType ContainerType { set => containerType = value; }

            public ScheduledServiceCoverItem()
            {

            }
            public ScheduledServiceCoverItem(
                Guid id,
                string title,
                string vehicleName,
                string shopName,
                string description,
                string serviceDateFormatted,
                TimeSpan serviceTime,
                Guid vehicleId,
                Guid shopId,
                bool isPastDue,
                string pastDueMessage,
                string serviceSummary,
                string atServiceTime,
                int eventAlarmType,
                bool isCompleted,
                string lastUpdateDate,
                bool isDeleted)
            {

            }

            /// <summary>
            /// Unassigned fields keep C# defaults: Guid.Empty for ids, null for strings and the
            /// image source, false for flags, 0 for eventAlarmType, DateTime.MinValue for the due
            /// date and TimeSpan.Zero for the time.
            /// </summary>
            Guid id;
            string coverIcon;
            string title;
            string vehicleName;
            string shopName;
            string serviceDescription;
            string serviceDateFormatter;
            DateTime serviceDueDate;
            TimeSpan serviceTime;
            Guid vehicleId;
            Guid shopId;
            bool isPastDue;
            string pastDueMessage;
            Xamarin.Forms.ImageSource isCompletedImage;
            string serviceSummary;
            string atServiceTime;
            int eventAlarmType;
            bool isCompleted;
            string lastUpdatedDate;
            bool isDeleted;
            bool invalidateCache;
            bool isSelected;
            bool hasSubFolders;
            bool isArchived;
            Jalvelix.Enums.ContainerType containerType;
        }
        /// <summary>
        /// Passes the items to GenerateCollections during construction, so any work it does happens
        /// before the caller gets the object.
        /// </summary>
        public ScheduledServiceCollectionController(IEnumerable<ScheduledServiceItem> containers)
        {
                GenerateCollections(containers);
        }

        /// <summary>
        /// Named group of cover items; Id can be read from outside, while Name and Containers can
        /// only be set.
        /// </summary>
        public class DossierContainerCollection : Foundation.NSObject
        {
            /// <summary>
            /// The private setter means Id can only be assigned within this class.
            /// </summary>
            public string Id { get => id; private set => id = value; }
            public string Name { set => name = value; }
            public ScheduledServiceCoverItem[] Containers { set => containers = value; }

            string id;
            string name;
            ScheduledServiceCoverItem[] containers;

            public DossierContainerCollection()
            {

            }

            public DossierContainerCollection(ScheduledServiceCoverItem[] containers)
            {

            }
        }
        public ScheduledServiceCollectionController()
        {

        }
        /// <summary>
        /// Receives the scheduled service items from the item-taking constructor, and can also be
        /// called directly because it is public.
        /// </summary>
        public void GenerateCollections(IEnumerable<ScheduledServiceItem> containers)
        {
            
        }
    }
}
