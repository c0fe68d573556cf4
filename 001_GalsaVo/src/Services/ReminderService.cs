/*
 * Keeps medication reminders in a local repository and mirrors each dose as an event in a device
 * calendar named "Health Calendar". Creating or updating a reminder expands it into dose times,
 * from the first take through its duration in steps of FrequencyHours. CreateEvent adds each dose
 * to the calendar and returns a ReminderEvent linking the calendar and event IDs to the reminder.
 * The repository stores these links so later updates and deletes can find the calendar events
 * again. Deletion removes calendar events before repository rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalsaVo.DataAccess.Abstraction;
using GalsaVo.Model;
using GalsaVo.Services.Abstraction;
using Plugin.Calendars;
using Plugin.Calendars.Abstractions;
using Calendar = Plugin.Calendars.Abstractions.Calendar;
using Xamarin.Forms;

namespace GalsaVo.Services
{
    public class ReminderService : BaseService, IReminderService
    {
        private const string CALENDAR_NAME = "Health Calendar";
        private readonly IReminderRepository _reminderRepository = DependencyService.Get<IReminderRepository>();

        public ReminderService() : base()
        {

        }

        /// <summary>
        /// Looks the calendar up by name and creates it only when absent, so repeated calls reuse
        /// the same calendar.
        /// </summary>
        private async Task<Calendar> GetCalendar()
        {
            var calendars = await CrossCalendars.Current.GetCalendarsAsync();
            var calendar = calendars.FirstOrDefault(c => c.Name == CALENDAR_NAME);
            if (calendar == null)
            {
                calendar = new Calendar
                {
                    Name = CALENDAR_NAME,
                    Color = "#11377E"
                };
                await CrossCalendars.Current.AddOrUpdateCalendarAsync(calendar);
            }
            return calendar;          
        }

        public async Task<List<Reminder>> GetReminders()
        {
            var idUser = await GetUserId();
            return _reminderRepository.GetReminders(idUser);
        }

        /// <summary>
        /// The reminder is stored first, then its events are calculated. Each event record carries
        /// reminder.IdReminder.
        /// </summary>
        public async Task CreateReminder(Reminder reminder)
        {         
            var idUser = await GetUserId();
            reminder.IdUser = idUser;
            _reminderRepository.CreateReminder(reminder);

            var reminderEvents = await CalculateReminderEvents(reminder);
            _reminderRepository.CreateReminderEvents(reminder.IdReminder, reminderEvents);
        }

        private async Task<List<ReminderEvent>> CalculateReminderEvents(Reminder reminder)
        {            
            var reminderEvents = new List<ReminderEvent>();
            var calendar = await GetCalendar();
            // Combines the date part of FirstTakeDate with the hour and minute of FirstTakeHour,
            // with seconds set to zero.
            var firstTakeDate = new DateTime(reminder.FirstTakeDate.Year, reminder.FirstTakeDate.Month, reminder.FirstTakeDate.Day,
                reminder.FirstTakeHour.Hours, reminder.FirstTakeHour.Minutes, 0);
            var nextDate = firstTakeDate.AddHours(reminder.FrequencyHours);

            //Se agrega el evento de la primera toma
            var firstReminderEvent = await CreateEvent(calendar, reminder, firstTakeDate);            
            reminderEvents.Add(firstReminderEvent);

            //Se agregan los eventos consecutivos
            while ((nextDate - firstTakeDate).TotalDays < reminder.DurationDays)
            {
                var reminderEvent = await CreateEvent(calendar, reminder, nextDate);
                reminderEvents.Add(reminderEvent);
                nextDate = nextDate.AddHours(reminder.FrequencyHours);
            }
            return reminderEvents;
        }

        private async Task<ReminderEvent> CreateEvent(Calendar calendar, Reminder reminder, DateTime start)
        {
            var description = $"Tomar: {reminder.ProductName}, Dosis: {reminder.Dose}";
            // Each event lasts 15 minutes and has two reminders: one set one minute before the
            // start, and one left at its default settings.
            var newEvent = new CalendarEvent
            {
                Name = reminder.ProductName,
                Description = description,
                Start = start,
                End = start.AddMinutes(15),
                Reminders = new List<CalendarEventReminder>
                {
                    new CalendarEventReminder
                    {
                       TimeBefore = TimeSpan.FromMinutes(1)
                    },
                    new CalendarEventReminder()
                }
            };
            await CrossCalendars.Current.AddOrUpdateEventAsync(calendar, newEvent);
            // ExternalID values are read after AddOrUpdateEventAsync has run, so the stored links
            // carry the IDs of the added event.
            return new ReminderEvent
            {
                IdCalendar = calendar.ExternalID,
                IdEvent = newEvent.ExternalID,
                IdReminder = reminder.IdReminder
            };
        }

        /// <summary>
        /// Removes the old calendar events, then regenerates them from the updated reminder data.
        /// </summary>
        public async Task UpdateReminder(Reminder reminder)
        {
            _reminderRepository.UpdateReminder(reminder);
            await DeleteAllReminderEvents(reminder.IdReminder);
            var reminderEvents = await CalculateReminderEvents(reminder);
            _reminderRepository.CreateReminderEvents(reminder.IdReminder, reminderEvents);
        }

        public async Task<ServiceResult> DeleteReminder(string idReminder)
        {
            var result = await DeleteAllReminderEvents(idReminder);
            // If any calendar deletion fails, the method returns before the repository is touched,
            // so the reminder and its link rows are kept.
            if (!result.Success)
            {
                return result;
            }

            await Task.Factory.StartNew(() =>
            {
                // Link rows are deleted before the reminder itself, on a task started through
                // Task.Factory.StartNew.
                _reminderRepository.DeleteReminderEvents(idReminder);
                _reminderRepository.DeleteReminder(idReminder);
            });           
            return ServiceResult.GetSuccess(null);
        }

        private async Task<ServiceResult> DeleteAllReminderEvents(string idReminder)
        {
            var calendar = await GetCalendar();
            var reminderEvents = _reminderRepository.GetReminderEvents(idReminder);

            // Stops at the first failed deletion. Events deleted before that failure stay removed
            // from the calendar.
            foreach (var reminderEvent in reminderEvents)
            {
                var calendarEvent = await CrossCalendars.Current.GetEventByIdAsync(reminderEvent.IdEvent);
                var result = await CrossCalendars.Current.DeleteEventAsync(calendar, calendarEvent);
                if (!result)
                {
                    return ServiceResult.GetErrorResult(new string[] { "No fue posible borrar el recordatorio" });
                }
            }
            return ServiceResult.GetSuccess(null);
        }
    }
}
