using Xamarin.Forms;

namespace GalsaVo.Controls.ui.Increased
{
    /// <summary>
    /// The border-less picker that the platform renderer draws.
    /// </summary>
    public class PickerIncreased : Picker
    {
    }
}
