/*
 * Stores a medication reminder as a SQLite row keyed by the string IdReminder, with product
 * details, first take date and hour, frequency in hours, duration in days, and dose.
 */
using SQLite;
using System;

namespace GalsaVo.Model
{
    public class Reminder
    {
        [PrimaryKey]
        public string IdReminder { get; set; }

        public int IdUser { get; set; }
        public string ProductBarCode { get; set; }
        public string ProductName { get; set; }
        public string ProductDescription { get; set; }
        public string ProductImage { get; set; }
        public DateTime FirstTakeDate { get; set; }
        public TimeSpan FirstTakeHour { get; set; }
        public int FrequencyHours { get; set; }
        public int DurationDays { get; set; }
        public int Dose { get; set; }
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// Not stored as a column. Adds the hour to today's date only to format it as a 12-hour
        /// time, so 14:30 shows as 02:30 with the PM designator.
        /// </summary>
        [Ignore]
        public string FirstTakeHourFormat
        {
            get
            {
                DateTime aux = DateTime.Today.Add(FirstTakeHour);
                return aux.ToString("hh:mm tt");
            }
        }
    }
}
