/*
 * Defines local storage for reminders and their events. Events are linked to a reminder by its
 * string id, while reminders are fetched by numeric user id.
 */
using GalsaVo.Model;
using System.Collections.Generic;

namespace GalsaVo.DataAccess.Abstraction
{
    public interface IReminderRepository
    {               
        void CreateReminder(Reminder reminder);

        void CreateReminderEvents(string idReminder, List<ReminderEvent> reminderEvents);

        void UpdateReminder(Reminder reminder);

        List<Reminder> GetReminders(int idUser);

        void DeleteReminder(string idReminder);

        void DeleteReminderEvents(string idReminder);

        List<ReminderEvent> GetReminderEvents(string idReminder);
    }
}
