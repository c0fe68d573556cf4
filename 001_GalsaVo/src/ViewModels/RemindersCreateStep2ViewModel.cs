using System.Collections.Generic;
using System.Linq;
using GalsaVo.Model;
using GalsaVo.Model.Transport;
using GalsaVo.Util;

namespace GalsaVo.ViewModels
{
    /// <summary>
    /// Step 2 of a reminder: first take, frequency, duration and dose of the chosen product. The
    /// page saves the reminder through IReminderService.
    /// </summary>
    public class RemindersCreateStep2ViewModel : BaseViewModel
    {
        private static readonly int[] FrequencyHours = { 4, 6, 8, 12, 24 };
        private static readonly int[] DurationDays = { 1, 3, 5, 7, 10, 14, 21, 30 };
        private static readonly int[] Doses = { 1, 2, 3, 4, 5 };

        public Product Product { get; }

        public Reminder Reminder { get; }

        /// <summary>
        /// A saved reminder carries its product's bar code (the page copies it in when saving);
        /// step 1 makes new ones without it, so it tells an edit from a new reminder.
        /// </summary>
        public bool IsEdit { get; }

        public List<PickerValue> FrequencySource { get; }
        public List<PickerValue> DurationSource { get; }
        public List<PickerValue> DoseSource { get; }

        public RemindersCreateStep2ViewModel(Product product, Reminder reminder)
        {
            Reminder = reminder;
            IsEdit = !string.IsNullOrEmpty(reminder.ProductBarCode);

            // An edited reminder whose product the search no longer finds keeps the product data
            // it was saved with.
            Product = product ?? new Product
            {
                BarCode = reminder.ProductBarCode,
                Description = reminder.ProductName,
                LongDescription = reminder.ProductDescription,
                Image = reminder.ProductImage
            };

            FrequencySource = FrequencyHours.Select(h => new PickerValue(h, Format("ReminderEveryHours", h))).ToList();
            DurationSource = DurationDays.Select(d => new PickerValue(d, Format("ReminderDays", d))).ToList();
            DoseSource = Doses.Select(d => new PickerValue(d, d.ToString())).ToList();
        }

        /// <summary>
        /// The translated text with the number in it, or the bare number when the key has no text.
        /// </summary>
        private static string Format(string key, int value)
        {
            var text = LocalizationResourceManager.Instance[key];
            return string.IsNullOrEmpty(text) ? value.ToString() : string.Format(text, value);
        }
    }
}
