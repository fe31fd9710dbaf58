/*
 * Saves an appointment as an iOS reminder through EventKit and records it in the app's private
 * reminder data. Once reminder access is granted, it picks an event source, preferring CalDAV,
 * then Local, then a fallback or the default reminder calendar. It saves the reminder, then
 * fetches all reminders to find the new one's position. That position becomes the Id of a
 * ReminderData entry, which replaces any stored entry with the same Id. Each call creates a new
 * EKEventStore, and GetRemindersAsync reads from that same store.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using EventKit;
using Foundation;
using Jalvelix.IContracts;
using System.Diagnostics;
using Jalvelix.Enums;
using Jalvelix.Services;
using Jalvelix.Statics;
using Jalvelix.ViewModels;
using Jalvelix.Models;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(Jalvelix.iOS.Services.ReminderService))]
namespace Jalvelix.iOS.Services
{
	public class ReminderService : IReminderService
	{
		protected EKEventStore _EventStore;

		public ReminderService()
		{
            
		}

        public async Task<bool> AddAppointment(Appointment appointment)
        {
            this._EventStore = new EKEventStore();
            EKReminder NewRem;

            // Item1 tells whether access was granted and Item2 holds any NSError. Both must show
            // success before anything is saved.
            var access = await _EventStore.RequestAccessAsync(EKEntityType.Reminder);

            if (access.Item1 && access.Item2 == null)
            {
                EKSource source = null;
                EKSource source2 = null;

                // A CalDAV source is taken at once and ends the scan. Otherwise the last Local
                // source seen is kept.
                for (int i = 0; i < this._EventStore.Sources.Length; i++)
                {
                    if (this._EventStore.Sources[i].SourceType.ToString() == EKSourceType.CalDav.ToString())
                    {
                        source = this._EventStore.Sources[i];

                        break;
                    }
                    else if (this._EventStore.Sources[i].SourceType.ToString() == EKSourceType.Local.ToString())
                    {
                        source = this._EventStore.Sources[i];
                    }
                    else
                    {
                        // For any other source type, source2 ends up as the final entry of
                        // Sources, whatever its type. Example: with Sources [Exchange, Local],
                        // source2 becomes Local and source also becomes Local.
                        for (int j = 0; j < this._EventStore.Sources.Length; j++)
                        {
                            source2 = this._EventStore.Sources[j];
                        }
                    }
                }

                NewRem = EKReminder.Create(this._EventStore);

                // Example: a title of "Dentist" and notes of "Bring card" give "Dentist", a
                // newline, then "Bring card", and that text fills both Title and Notes.
                var reminderTitle = appointment.Title + Environment.NewLine + appointment.Notes;

                NewRem.Title = reminderTitle;

                NewRem.Notes = reminderTitle;

                // A source with no reminder calendars is passed over in favor of source2, which
                // may be null.
                var calendar = source != null && source.GetCalendars(EKEntityType.Reminder).Count > 0
                       ? source
                       : source2;

                if (calendar == null)
                {
                    NewRem.Calendar = this._EventStore.DefaultCalendarForNewReminders;
                }
                else
                {
                    // FirstOrDefault can give null, so the store's default reminder calendar backs
                    // it up.
                    NewRem.Calendar = calendar.GetCalendars(EKEntityType.Reminder).FirstOrDefault() ?? this._EventStore.DefaultCalendarForNewReminders;
                    NewRem.Calendar.Title = "Jalvelix";
                }

                NSError Err;

                Debug.WriteLine("At Reminders");

                // Passing true commits the save to the store right away.
                this._EventStore.SaveReminder(NewRem, true, out Err);

                if (Err != null)
                {
                    return false;
                }

                // RemId counts positions in the fetched list, and the new reminder's position
                // becomes the stored Id. Example: if the new reminder is third in the list, its Id
                // is 2.
                var RemId = 0;
                var remindersList = await GetRemindersAsync();

                foreach (var reminders in remindersList)
                {
                    if (reminders.CalendarItemIdentifier != NewRem.CalendarItemIdentifier)
                    {
                        RemId++;
                        continue;
                    }

                    var data = new ReminderData { Id = RemId, Title = reminderTitle, Reminder = NewRem,
                        Name = appointment.Title,
                        Date = appointment.ExpireDate,
                        Note = appointment.Notes
                    };

                    //Add
                    var NewDat = new DataService<ReminderData>(Root: FileSystem.AppDataDirectory, Dir: AccessTypes.private_ + "/" + AccessTypes.reminders_);
                    // Removing by Id before adding leaves a single entry for that Id.
                    await NewDat.RemoveSavedData(Id: data.Id);
                    await NewDat.AddSavedData(dataItem: data);
                    await NewDat.SaveItemsAsync(data);


                    RemId++;
                }

                // Returns true once the save succeeds, even when the new reminder is not found in
                // the fetched list.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// The reminders that the event store holds.
        /// </summary>
        async Task<EKReminder[]> GetRemindersAsync()
        {
            // A null calendar array in the predicate matches reminders in every calendar.
            return await _EventStore.FetchRemindersAsync(_EventStore.PredicateForReminders(null));
        }
    }
}
