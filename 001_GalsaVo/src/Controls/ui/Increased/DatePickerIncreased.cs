using Xamarin.Forms;

namespace GalsaVo.Controls.ui.Increased
{
    /// <summary>
    /// The border-less date picker that the platform renderer draws.
    /// </summary>
    public class DatePickerIncreased : DatePicker
    {
    }
}
