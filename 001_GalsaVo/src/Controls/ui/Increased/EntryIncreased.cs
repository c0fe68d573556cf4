/*
 * Hooks TextChanged so that, while ForceNumeric is on, any text holding a non-digit is replaced by
 * its digits alone. For example, "12a3" becomes "123".
 */
using System.Linq;
using Xamarin.Forms;

namespace GalsaVo.Controls.ui.Increased
{
    /// <summary>
    /// The border-less entry that the platform renderer draws; with ForceNumeric it keeps only
    /// digits.
    /// </summary>
    public class EntryIncreased : Entry
    {
        public static readonly BindableProperty ForceNumericProperty =
            BindableProperty.Create(nameof(ForceNumeric), typeof(bool), typeof(EntryIncreased), false);

        public bool ForceNumeric
        {
            get => (bool)GetValue(ForceNumericProperty);
            set => SetValue(ForceNumericProperty, value);
        }

        public EntryIncreased()
        {
            TextChanged += (sender, e) =>
            {
                // Setting Text raises TextChanged again, but the new text is all digits, so the
                // second pass changes nothing and the loop stops.
                if (ForceNumeric && !string.IsNullOrEmpty(e.NewTextValue) && !e.NewTextValue.All(char.IsDigit))
                    Text = new string(e.NewTextValue.Where(char.IsDigit).ToArray());
            };
        }
    }
}
