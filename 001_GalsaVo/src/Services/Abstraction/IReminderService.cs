/*
 * Defines reminder operations; only deletion reports a ServiceResult, while create and update
 * return a bare Task.
 */
using GalsaVo.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalsaVo.Services.Abstraction
{
    public interface IReminderService
    {
        Task<List<Reminder>> GetReminders();

        Task CreateReminder(Reminder reminder);

        Task UpdateReminder(Reminder reminder);

        Task<ServiceResult> DeleteReminder(string idReminder);
    }
}
