/*
 * Reads and writes reminders and their events through the shared DatabaseContext, keyed by
 * reminder id and filtered by user.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaVo.DataAccess.Abstraction;
using GalsaVo.Model;
namespace GalsaVo.DataAccess
{
    public class ReminderRepository : BaseRepository, IReminderRepository
    {
        
         public ReminderRepository()
        {
        
        }

        /// <summary>
        /// Overwrites any id and creation date on the passed object with a new GUID string and the
        /// local time before inserting, so callers read the id from the object afterwards.
        /// </summary>
        public void CreateReminder(Reminder reminder)
        {
            reminder.IdReminder = Guid.NewGuid().ToString();
            reminder.CreateDate = DateTime.Now;
            DatabaseContext.Insert(reminder);
        }

        /// <summary>
        /// Replaces rather than appends: existing events for idReminder are deleted first.
        /// IdReminder is not set on the new events here, so each must already carry idReminder to
        /// be found by GetReminderEvents.
        /// </summary>
        public void CreateReminderEvents(string idReminder, List<ReminderEvent> reminderEvents)
        {
            DeleteReminderEvents(idReminder);
            DatabaseContext.InsertAll(reminderEvents, true);
        }

        public void DeleteReminderEvents(string idReminder)
        {
            DatabaseContext.Table<ReminderEvent>()
                .Delete(c => c.IdReminder == idReminder);
        }

        public List<ReminderEvent> GetReminderEvents(string idReminder)
        {
            return DatabaseContext.Table<ReminderEvent>()
               .Where(s => s.IdReminder == idReminder)
               .ToList();
        }

        public void UpdateReminder(Reminder reminder)
        {
            DatabaseContext.Update(reminder);
        }

        public void DeleteReminder(string idReminder)
        {
            DatabaseContext.Delete<Reminder>(idReminder);
        }



        public List<Reminder> GetReminders(int idUser)
        {
            return DatabaseContext.Table<Reminder>()
              .Where(s => s.IdUser == idUser)
              .ToList();
        }


    }
}
