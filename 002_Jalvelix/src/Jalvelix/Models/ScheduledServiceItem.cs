/*
 * Models a vehicle's scheduled service at a shop for editing, listing and sync. The constructor
 * that takes a ScheduledService row runs Clear, copies the row and derives the display values: the
 * short date text, the parsed time, the alarm text set through EventAlarmType's setter, and the
 * past-due flag. ToEF turns the fields back into a new row, writes the time as text and leaves the
 * display values out. Validate checks the title and description lengths and records each error
 * under its property's name.
 */
using System;
using Jalvelix.EF.Models;
using System.Runtime.InteropServices;
using Xamarin.Forms;
using Jalvelix.Validation;
using Jalvelix.Enums;
using Jalvelix.Services;
using Jalvelix.Pages;
using System.Runtime.CompilerServices;

namespace Jalvelix.Models
{
    public class ScheduledServiceItem : ValidatableBase
    {
        private Guid _Id;
        private string _Title;
        private string _Description;
        private string _ServiceDateFormatted;
        /// <summary>
        /// Clear sets this to the localized at-time-of-service text, and nothing else in this class
        /// changes it.
        /// </summary>
        private string _AtServiceTime;
        private string _VehicleName;
        private string _ShopName;
        /// <summary>
        /// This is the display text for _EventAlarmType. The EventAlarmType setter keeps the two in
        /// step, while Clear and the AlarmType setter write it directly.
        /// </summary>
        private string _AlarmType;
        private string _ServiceSummary;
        private DateTime _ServiceDueDate;
        /// <summary>
        /// A time of day held as a TimeSpan. The database keeps it as text, so it is parsed on load
        /// and turned back into text by ToEF.
        /// </summary>
        private TimeSpan _ServiceTime;
        private Guid _VehicleId;
        private Guid _ShopId;
        private int _EventAlarmType;
        private bool _IsPastDue;
        private string _PastDueMessage;
        private bool _IsCompleted;

        /// <summary>
        /// Neither image is set by Clear or by the constructor from a row, so both stay null unless
        /// assigned.
        /// </summary>
        private ImageSource _Image;
        private ImageSource _PastDueImage;

        private string _ServiceTimeFormatted;
        /// <summary>
        /// Holds a TransactionType value as an int. Clear sets NoChange, and ToEF does not carry
        /// it.
        /// </summary>
        private int _CloudKitTransactionType;
        private string _LastUpdatedDate;
        private bool _IsDeleted;

        #region Properties

        public string ServiceTimeFormatted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ServiceTimeFormatted;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _ServiceTimeFormatted = value; }
        }

        public int CloudKitTransactionType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _CloudKitTransactionType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _CloudKitTransactionType = value; }
        }

        public string LastUpdatedDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _LastUpdatedDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set { _LastUpdatedDate = value; }
        }

        public bool IsDeleted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsDeleted;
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

        public ImageSource Image
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Image;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Image = value; }
        }

        public ImageSource PastDueImage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _PastDueImage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _PastDueImage = value; }
        }

        public string Title
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Title;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Title = value; }
        }

        public string Description
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _Description;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _Description = value; }
        }

        public string ServiceDateFormatted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ServiceDateFormatted;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _ServiceDateFormatted = value; }
        }

        public string AtServiceTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _AtServiceTime;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _AtServiceTime = value; }
        }

        public string VehicleName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VehicleName = value; }
        }

        public string ShopName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ShopName;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _ShopName = value; }
        }

        public DateTime ServiceDueDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ServiceDueDate;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _ServiceDueDate = value; }
        }

        public TimeSpan ServiceTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ServiceTime;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ServiceTime = value;
            }
        }

        public Guid VehicleId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _VehicleId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _VehicleId = value; }
        }

        public Guid ShopId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ShopId;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _ShopId = value; }
        }

        public int EventAlarmType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _EventAlarmType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _EventAlarmType = value;
                // The negative check comes first: a negative value shows the localized none text,
                // AtTimeOfEvent shows the days-before text, and any other value shows the miles
                // text. For example, -1 gives the none text.
                _AlarmType = _EventAlarmType < 0 ?
                    AppLanguageResources.LocaleNone : _EventAlarmType == (int)Enums.EventAlarmType.AtTimeOfEvent ?
                    AppLanguageResources.LocaleDaysBefore :
                    AppLanguageResources.LocaleMiles;
            }
        }

        public string AlarmType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _AlarmType;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _AlarmType = value; }
        }

        public string ServiceSummary
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _ServiceSummary;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _ServiceSummary = value; }
        }

        public bool IsPastDue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsPastDue;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsPastDue = value; }
        }

        public string PastDueMessage
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _PastDueMessage;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _PastDueMessage = value; }
        }

        public bool IsCompleted
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => _IsCompleted;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            { _IsCompleted = value; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// A new item starts from Clear's defaults.
        /// </summary>
        public ScheduledServiceItem()
        {
            Clear();
        }

        /// <summary>
        /// The item of a scheduled service as the database holds it: past due when its date has gone by and it is not completed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ScheduledServiceItem(ScheduledService scheduledService)
        {
            // Clear runs first, so AtServiceTime, ServiceSummary and PastDueMessage keep their
            // defaults, because the row does not supply them.
            Clear();
            Id = scheduledService.Id;
            Title = scheduledService.Title;
            // A null description becomes empty, so the Length check in Validate always has a
            // string to measure.
            Description = scheduledService.Description ?? string.Empty;
            ServiceDueDate = scheduledService.ServiceDueDate;
            // "d" is the current culture's short date pattern. The text is fixed at load and does
            // not follow a later change to ServiceDueDate.
            ServiceDateFormatted = scheduledService.ServiceDueDate.ToString("d");
            // A null or unparsable stored time falls back to zero instead of throwing. For
            // example, "09:30" parses to nine hours thirty minutes, and an empty value gives
            // 00:00:00.
            ServiceTime = TimeSpan.TryParse(scheduledService.ServiceTime, out var serviceTime) ? serviceTime : new TimeSpan();
            // Set through the property so that the setter also fills AlarmType.
            EventAlarmType = scheduledService.EventAlarmType;
            VehicleId = scheduledService.VehicleId;
            // Vehicle and Shop may not be loaded with the row, and their names then fall back to
            // empty strings.
            VehicleName = scheduledService.Vehicle?.Name ?? string.Empty;
            ShopId = scheduledService.ShopId;
            ShopName = scheduledService.Shop?.Name ?? string.Empty;
            IsCompleted = scheduledService.IsCompleted;
            // A service is past due only when it is not completed and its due date is strictly
            // before today's midnight. A service due today is not past due, but one due yesterday
            // and still open is. The flag is computed once here and is not refreshed as days pass.
            IsPastDue = !scheduledService.IsCompleted && scheduledService.ServiceDueDate < DateTime.Today;
            LastUpdatedDate = scheduledService.LastUpdatedDate;
            IsDeleted = scheduledService.IsDeleted;
        }

        /// <summary>
        /// The scheduled service as the database holds it.
        /// </summary>
        public ScheduledService ToEF()
        {
            // ServiceTime goes back as TimeSpan.ToString(), which gives hh:mm:ss such as 09:30:00,
            // a form the constructor's TryParse reads again. The names, formatted texts, images
            // and past-due values are not written to the row.
            return new ScheduledService
            {
                Id = _Id,
                Title = _Title,
                Description = _Description,
                ServiceDueDate = _ServiceDueDate,
                ServiceTime = _ServiceTime.ToString(),
                EventAlarmType = _EventAlarmType,
                VehicleId = _VehicleId,
                ShopId = _ShopId,
                IsCompleted = _IsCompleted,
                LastUpdatedDate = _LastUpdatedDate,
                IsDeleted = _IsDeleted,
            };
        }

        /// <summary>
        /// The name of the scheduled service's record in iCloud: its Id.
        /// </summary>
        public Guid CloudKitID => Id;

        /// <summary>
        /// The strings become empty, the dates and ids take the defaults from Constants, and the
        /// alarm pair is set to AtTimeOfEvent. LastUpdatedDate and IsDeleted are not reset.
        /// </summary>
        public void Clear()
        {
            Id = Constants.GuidDefault;
            _Title = string.Empty;
            _Description = string.Empty;
            _ServiceDateFormatted = string.Empty;

            AtServiceTime = AppLanguageResources.LocaleAtTimeOfService;
            _VehicleName = string.Empty;
            _ShopName = string.Empty;
            _ServiceDueDate = Constants.DefaultDate;
            _ServiceTime = new TimeSpan();
            _VehicleId = Constants.GuidDefault;
            _ShopId = Constants.GuidDefault;
            // Both halves of the alarm are written through their fields rather than the
            // EventAlarmType setter. If the default here changes, the matching text on the next
            // line must change too.
            _EventAlarmType = (int)Enums.EventAlarmType.AtTimeOfEvent;
            _AlarmType = AppLanguageResources.LocaleDaysBefore;
            _ServiceSummary = string.Empty;
            _IsPastDue = false;
            _PastDueMessage = string.Empty;
            _IsCompleted = false;
            CloudKitTransactionType = (int)TransactionType.NoChange;
        }

        /// <summary>
        /// Errors are rebuilt on each call: all are cleared first and then one is added for each
        /// broken rule, so a fixed field loses its old error.
        /// </summary>
        public override void Validate()
        {
            ClearErrors();

            // An empty title and an over-long title are separate errors, and only one of them can
            // apply. A 20-character title passes and a 21-character one fails.
            if (_Title == string.Empty)
            {
                AddError("Title", AppLanguageResources.ValidationErrorScheduledServiceTitleEmpty);
            }
            else if (_Title.Length > 20)
            {
                AddError("Title", AppLanguageResources.ValidationErrorScheduledServiceTitleTooBig);
            }

            // Checked separately from the title, so one call can record errors for both. A
            // 250-character description passes and a 251-character one fails.
            if (_Description.Length > 250)
            {
                AddError("Description", AppLanguageResources.ValidationErrorScheduledServiceDescriptionTooBig);
            }

            // Raised once under IsValid after all the rules have run, not once per error.
            RaiseErrorsChanged("IsValid");
        }

        #endregion
    }
}
