// Stand-in for Plugin.Calendars (not served here): a real in-memory calendar store. Adding a calendar or an event
// assigns its ExternalID when it has none; events are kept, updated by ExternalID, found and deleted. The store
// lives as long as the process.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.Calendars.Abstractions;

namespace Plugin.Calendars
{
    public static class CrossCalendars
    {
        public static ICalendars Current { get; } = new CalendarsImplementation();
    }

    public class CalendarsImplementation : ICalendars
    {
        readonly object gate = new object();
        readonly List<Calendar> calendars = new List<Calendar>();
        // Event ExternalID -> (calendar ExternalID, event).
        readonly Dictionary<string, KeyValuePair<string, CalendarEvent>> events =
            new Dictionary<string, KeyValuePair<string, CalendarEvent>>();

        /// <summary>The events stored in a calendar (by its ExternalID).</summary>
        public IList<CalendarEvent> GetEvents(string calendarExternalId)
        {
            lock (gate)
                return events.Values.Where(e => e.Key == calendarExternalId).Select(e => e.Value).ToList();
        }

        public Task<IList<Calendar>> GetCalendarsAsync()
        {
            lock (gate)
                return Task.FromResult<IList<Calendar>>(calendars.ToList());
        }

        public Task AddOrUpdateCalendarAsync(Calendar calendar)
        {
            lock (gate)
                StoreCalendar(calendar);
            return Task.CompletedTask;
        }

        public Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (gate)
            {
                StoreCalendar(calendar);
                if (string.IsNullOrEmpty(calendarEvent.ExternalID))
                    calendarEvent.ExternalID = NewId("event");
                events[calendarEvent.ExternalID] = new KeyValuePair<string, CalendarEvent>(calendar.ExternalID, calendarEvent);
            }
            return Task.CompletedTask;
        }

        public Task<CalendarEvent> GetEventByIdAsync(string externalId)
        {
            lock (gate)
            {
                KeyValuePair<string, CalendarEvent> entry = default;
                if (externalId != null)
                    events.TryGetValue(externalId, out entry);
                return Task.FromResult(entry.Value);
            }
        }

        /// <summary>True when the event was stored in that calendar and is now removed; otherwise false.</summary>
        public Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent)
        {
            lock (gate)
            {
                KeyValuePair<string, CalendarEvent> entry = default;
                var found = calendar != null && calendarEvent?.ExternalID != null
                    && events.TryGetValue(calendarEvent.ExternalID, out entry)
                    && entry.Key == calendar.ExternalID;
                if (found)
                    events.Remove(calendarEvent.ExternalID);
                return Task.FromResult(found);
            }
        }

        // Gives the calendar an ExternalID if it has none, and keeps it (replacing a stored one with the same id).
        void StoreCalendar(Calendar calendar)
        {
            if (string.IsNullOrEmpty(calendar.ExternalID))
                calendar.ExternalID = NewId("calendar");
            var index = calendars.FindIndex(c => c.ExternalID == calendar.ExternalID);
            if (index < 0)
                calendars.Add(calendar);
            else
                calendars[index] = calendar;
        }

        // GUID-based, so ids stored by an earlier run (the app keeps them in SQLite) never name a new item.
        static string NewId(string kind)
        {
            return kind + "-" + Guid.NewGuid().ToString("N");
        }
    }
}

namespace Plugin.Calendars.Abstractions
{
    public interface ICalendars
    {
        Task<IList<Calendar>> GetCalendarsAsync();
        Task AddOrUpdateCalendarAsync(Calendar calendar);
        Task AddOrUpdateEventAsync(Calendar calendar, CalendarEvent calendarEvent);
        Task<CalendarEvent> GetEventByIdAsync(string externalId);
        Task<bool> DeleteEventAsync(Calendar calendar, CalendarEvent calendarEvent);
    }

    public class Calendar
    {
        public string Name { get; set; }
        public string Color { get; set; }
        public string ExternalID { get; set; }
    }

    public class CalendarEvent
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public IList<CalendarEventReminder> Reminders { get; set; }
        public string ExternalID { get; set; }
    }

    public class CalendarEventReminder
    {
        public TimeSpan TimeBefore { get; set; }
    }
}
