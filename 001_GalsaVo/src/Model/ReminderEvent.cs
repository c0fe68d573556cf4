/*
 * Links a calendar event, keyed by IdEvent, to a reminder and calendar in SQLite.
 */
using SQLite;

namespace GalsaVo.Model
{
    public class ReminderEvent
    {
        [PrimaryKey]
        public string IdEvent { get; set; }

        public string IdReminder { get; set; }
        public string IdCalendar { get; set; }
    }
}
